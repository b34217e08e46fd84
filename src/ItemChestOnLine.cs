/*
 * Shows a chest icon on the level line at ManagerParams.ChestScaleOnLevelLine. SetChest loads the
 * sprite for the chest's index, and TakeAnimation plays a pop, then shrink-and-fade.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ItemChestOnLine : MonoBehaviour {

	public Image Image_Chest;
	public CanvasGroup canvasGroup;

	public void SetChest(Chests chestID) {
		gameObject.SetActive(true);
		Image_Chest.sprite = ManagerResources.Instance.GetSprite_Chest("chest_" + ManagerGame.Instance.ChestIDToIndex(chestID));
		canvasGroup.alpha = 1;
		transform.localScale = Vector3.one * ManagerParams.ChestScaleOnLevelLine;
	}

	public void TakeAnimation() {
		canvasGroup.alpha = 1;

		// Kills any running scale tween and resets the scale, so a repeat take starts from base
		// size.
		transform.DOKill();
		transform.localScale = Vector3.one * ManagerParams.ChestScaleOnLevelLine;
		transform.DOScale(ManagerParams.ChestScaleOnLevelLine * 2,0.2f).SetEase(Ease.InBounce).OnComplete(()=>{
			canvasGroup.alpha = 1;
			Sequence seq = DOTween.Sequence();
			// Both tweens are inserted at 0.2 s, so after a 0.2 s pause they fade to 0.4 and
			// shrink back together over 0.15 s.
			seq.Insert(0.2f, canvasGroup.DOFade(0.4f, 0.15f));
			seq.Insert(0.2f, transform.DOScale(ManagerParams.ChestScaleOnLevelLine, 0.15f));
		});
	}

}
