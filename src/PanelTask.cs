/*
 * Shows one live task's enemy progress as a count, an enemy sprite and an in-process or done
 * background. SetData stores the task and refreshes the view, and Blink and Finish play scale
 * pulses on the content; all three read dataLiveTask, so it must be set before Blink or Finish.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PanelTask : MonoBehaviour {
	public Image Image_Enemy;
	public Text Text_ReviveCoins;
	public GameObject GO_BackInProcess;
	public GameObject GO_BackInDone;
	public RectTransform GO_Content;

	public bool active;
	public CanvasGroup canvasGroup;

	public DataTaskLive dataLiveTask;
	
	public void Blink()
	{
		var sequence = DOTween.Sequence();
		sequence.Append(GO_Content.DOScale(1.13f, 0.2f));
		sequence.AppendInterval(0.1f);
		sequence.Append(GO_Content.DOScale(1.0f, 0.1f));

		UpdateContent();
	}

	public void Finish()
	{
		var sequence = DOTween.Sequence();
		sequence.Append(GO_Content.DOScale(1.14f, 0.2f));
		sequence.AppendInterval(0.2f);
		// The refresh runs 0.4 s in, at the peak of the enlargement, so the new state appears
		// while the content is scaled up.
		sequence.AppendCallback(() => UpdateContent());
		sequence.AppendInterval(0.1f);
		sequence.Append(GO_Content.DOScale(1.0f, 0.1f));

	}

	public void Show() {
		this.gameObject.SetActive(true);
	}

	public void Hide() {
		this.gameObject.SetActive(false);
	}

	public void SetData(DataTaskLive dataLiveTask)
	{
		Show();

		this.dataLiveTask = dataLiveTask;
		UpdateContent();
	}

	public void UpdateContent()
	{
		// NONE and PASSIVE hide the content and skip every other update.
		if(dataLiveTask.State == TaskState.NONE || dataLiveTask.State == TaskState.PASSIVE) {
			GO_Content.gameObject.SetActive(false);
			return;
		}
		
		GO_Content.gameObject.SetActive(true);

		Text_ReviveCoins.text = dataLiveTask.EnemyCount + " / " + dataLiveTask.EnemyTotalCount;
		Image_Enemy.sprite = ManagerResources.Instance.GetSprite_Char(dataLiveTask.EnemyID);
		Image_Enemy.SetNativeSize();
		// The sprite is shown at half its native size, so a 128x96 sprite appears at 64x48.
		Image_Enemy.rectTransform.localScale = Vector3.one * 0.5f;

		if(dataLiveTask.State == TaskState.FINISHED) {
			GO_Content.gameObject.SetActive(true);
			GO_BackInProcess.SetActive(false);
			GO_BackInDone.SetActive(true);
		}
		else if(dataLiveTask.State == TaskState.IDLE || dataLiveTask.State == TaskState.ACTIVE) {
			GO_Content.gameObject.SetActive(true);
			GO_BackInProcess.SetActive(true);
			GO_BackInDone.SetActive(false);
		}
	}

}
