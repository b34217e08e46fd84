using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Level progress line with the level's chests on it. SceneGame feeds it the elapsed share of the
/// level time every frame through SetToLine and acts on the returned step for the current chest:
/// 0 = the line has reached the chest (claim it), 1 = the claimed chest is travelling in the
/// scene, 2 = it has arrived (award it, then NextChest), -1 = nothing to do. Chests already taken
/// (DataLineChest.ChestTaken) are skipped.
/// </summary>
public class PanelLevel : MonoBehaviour
{
	public Transform TR_Content;
	public Text Text_Level;
	public RectTransform RT_Progress;
	public RectTransform RT_Line;
	public ItemChestOnLine prefabChest;

	public RectTransform Place_Game;
	public RectTransform Place_Finish;

	// Time the claimed chest travels in the scene before it is awarded.
	public float chestMoveTime = 2f;

	public DataLevel dataLevel;
	public int CurrentChestIndex;

	private List<ItemChestOnLine> _arrayChests = new List<ItemChestOnLine>();
	// 0 waiting for the line, 1 chest travelling, 2 award sent.
	private int _chestStep;
	private float _chestTime;

	public void SetData(DataLevel dataLevel)
	{
		this.dataLevel = dataLevel;
		Show();
		SetToGameState();

		Text_Level.text = dataLevel.Level.ToString();
		SetProgress(0);

		for (int i = 0; i < _arrayChests.Count; i++)
		{
			Destroy(_arrayChests[i].gameObject);
		}
		_arrayChests.Clear();

		float width = RT_Line.rect.width;
		for (int i = 0; i < dataLevel.ArrayDataChest.Count; i++)
		{
			DataLineChest dataChest = dataLevel.ArrayDataChest[i];
			ItemChestOnLine item = Instantiate(prefabChest, RT_Line);
			item.SetChest(dataChest.ChestID);
			item.GetComponent<RectTransform>().anchoredPosition = new Vector2(width * dataChest.Percent, 0);
			if (dataChest.ChestTaken)
			{
				item.canvasGroup.alpha = 0.4f;
			}
			_arrayChests.Add(item);
		}

		CurrentChestIndex = FindChest(0);
		_chestStep = 0;
	}

	public void LevelUp(DataLevel dataLevel)
	{
		SetData(dataLevel);

		Text_Level.transform.DOKill(true);
		Sequence s = DOTween.Sequence();
		s.Append(Text_Level.transform.DOScale(1.5f, 0.2f));
		s.Append(Text_Level.transform.DOScale(1f, 0.2f));
	}

	public int SetToLine(float lineScale)
	{
		SetProgress(lineScale);

		if (dataLevel == null || CurrentChestIndex >= dataLevel.ArrayDataChest.Count)
		{
			return -1;
		}

		if (_chestStep == 0)
		{
			if (lineScale < dataLevel.ArrayDataChest[CurrentChestIndex].Percent)
			{
				return -1;
			}
			_chestStep = 1;
			_chestTime = 0;
			_arrayChests[CurrentChestIndex].TakeAnimation();
			return 0;
		}

		if (_chestStep == 1)
		{
			_chestTime += Time.deltaTime;
			if (_chestTime < chestMoveTime)
			{
				return 1;
			}
			_chestStep = 2;
			return 2;
		}

		return -1;
	}

	public void NextChest()
	{
		CurrentChestIndex = FindChest(CurrentChestIndex + 1);
		_chestStep = 0;
	}

	private int FindChest(int from)
	{
		int i = from;
		while (i < dataLevel.ArrayDataChest.Count && dataLevel.ArrayDataChest[i].ChestTaken)
		{
			i++;
		}
		return i;
	}

	private void SetProgress(float lineScale)
	{
		RT_Progress.localScale = new Vector3(Mathf.Clamp(lineScale, 0f, 1f), 1, 1);
	}

	/// <summary>
	/// Pulses the panel count times (3 at the start of a run, 2 at game over).
	/// </summary>
	public void Animate(int count)
	{
		TR_Content.DOKill(false);
		TR_Content.localScale = Vector3.one;
		TR_Content.DOScale(1.1f, 0.15f).SetLoops(count * 2, LoopType.Yoyo);
	}

	public void SetToGameState()
	{
		MoveTo(Place_Game);
	}

	public void SetToFinishState()
	{
		MoveTo(Place_Finish);
	}

	private void MoveTo(RectTransform place)
	{
		RectTransform rt = GetComponent<RectTransform>();
		rt.DOKill(false);
		rt.DOAnchorPos(place.anchoredPosition, 0.3f).SetEase(Ease.OutSine);
	}

	public void Show()
	{
		gameObject.SetActive(true);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}
}
