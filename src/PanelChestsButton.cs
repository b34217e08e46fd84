using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Held-chest counter, following every removal. In the game GO_Icon is where won chests fly to,
/// and it sits at one place during play and at another on the finish screen.
/// </summary>
public class PanelChestsButton : MonoBehaviour
{
	private static PanelChestsButton _instance;
	public static PanelChestsButton Instance { get { return _instance; } }

	public GameObject GO_Icon;
	public GameObject GO_Count;
	public Text Text_Count;

	public RectTransform Place_Game;
	public RectTransform Place_Finish;

	private void Awake()
	{
		_instance = this;
		ManagerGame.CallBackUpdateChestCount += UpdateChestCount;
	}

	private void Start()
	{
		UpdateChestCount();
	}

	private void OnDestroy()
	{
		ManagerGame.CallBackUpdateChestCount -= UpdateChestCount;
	}

	public void UpdateChestCount()
	{
		int count = ManagerGame.Instance.Player.GetWonChestsCount();
		Text_Count.text = count.ToString();
		GO_Count.SetActive(count > 0);
	}

	public void ToGame()
	{
		MoveTo(Place_Game);
	}

	public void ToFinish()
	{
		MoveTo(Place_Finish);
	}

	private void MoveTo(RectTransform place)
	{
		RectTransform rt = GetComponent<RectTransform>();
		rt.DOKill(false);
		rt.DOAnchorPos(place.anchoredPosition, 0.3f).SetEase(Ease.OutSine);
	}
}
