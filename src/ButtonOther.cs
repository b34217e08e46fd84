/*
 * Shows or hides an alert marker by scaling it, starting from a state saved in PlayerPrefs; a
 * click hides it and stores that choice.
 */
using UnityEngine;

public class ButtonOther : MonoBehaviour
{
	public float fadeSpeed;
	public Transform GO_Alert;

	void Awake()
	{
		// A missing key reads as 0, so the alert starts hidden until state 1 is saved.
		int state = PlayerPrefs.GetInt("othersState");
		SetState(state);
	}

	public void Button_Click()
	{
		SetState(0);
		PlayerPrefs.SetInt("othersState", 0);
	}

	public void SetState(int state)
	{
		// States 0 and 2 hide the alert and 1 shows it; any other value leaves the scale
		// unchanged.
		if (state == 0)
		{
			GO_Alert.localScale = new Vector3(0, 0, 0);
		}
		else if (state == 1)
		{
			GO_Alert.localScale = new Vector3(1, 1, 1);
		}
		else if (state == 2)
		{
			GO_Alert.localScale = new Vector3(0, 0, 0);
		}
	}

	public void TweenedSomeValue(float val)
	{
		GO_Alert.localScale = new Vector3(val, val, val);
	}
}
