/*
 * Fills a spell scroll item with its spell sprite before the shared setup; the product must be a
 * DataSpell.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ScrollItemSpellNew : ScrollItemBase, IPointerClickHandler
{
	public override void SetData(DataProduct dataProduct)
	{
		DataSpell spell = (DataSpell) dataProduct;
		IMG_Item.sprite = ManagerResources.Instance.GetSprite_Spell(spell.SpellID);
		
		base.SetData(dataProduct);
	}
}
