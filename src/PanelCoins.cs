using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// In-game coin counter; its position is the target of the coin flights.
/// </summary>
public class PanelCoins : MonoBehaviour
{
	private static PanelCoins _instance;
	public static PanelCoins Instance { get { return _instance; } }

	public Text Text_Value;

	private void Awake()
	{
		_instance = this;
	}

	private void Start()
	{
		UpdateContent(false);
	}

	public void UpdateContent(bool animate = true)
	{
		Text_Value.text = ManagerGame.Instance.Player.Coins.ToString();

		if (animate)
		{
			Text_Value.transform.DOKill(true);
			Sequence s = DOTween.Sequence();
			s.Append(Text_Value.transform.DOScale(1.2f, 0.1f));
			s.Append(Text_Value.transform.DOScale(1f, 0.1f));
		}
	}
}
