using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a won chest. In the menu, closing it returns to the screen shown before.
/// </summary>
public class PanelOpenChest : MonoBehaviour
{
	public Image Image_Chest;
	public Transform TR_Chest;

	private DataWonChest _chest;

	public void Activate(DataWonChest chest)
	{
		_chest = chest;
		gameObject.SetActive(true);

		Image_Chest.sprite = ManagerResources.Instance.GetSprite_Chest("chest_" + ManagerGame.Instance.ChestIDToIndex(chest.ChestID));

		TR_Chest.DOKill(false);
		TR_Chest.localScale = Vector3.zero;
		TR_Chest.DOScale(1f, 0.4f).SetEase(Ease.OutBack);

		ManagerSounds.PlayEffect("fx_popupin");
	}

	public void Trigger_ButtonClick_Close()
	{
		gameObject.SetActive(false);
		ManagerSounds.PlayEffect("fx_popupout");

		if (PanelsManager.Instance != null)
		{
			PanelsManager.Instance.OnChestPriceReceived();
		}
	}
}
