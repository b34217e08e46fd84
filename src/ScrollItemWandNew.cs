/*
 * Fills a wand scroll item with its wand sprite before the shared setup; the product must be a
 * DataWand.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ScrollItemWandNew : ScrollItemBase, IPointerClickHandler
{
	public override void SetData(DataProduct dataProduct)
	{
		DataWand wand = (DataWand) dataProduct;
		IMG_Item.sprite = ManagerResources.Instance.GetSprite_Wand(wand.WandID);

		base.SetData(dataProduct);
	}
}
