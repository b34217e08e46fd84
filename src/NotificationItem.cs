/*
 * Shows a count as badge text and hides the badge when the count is zero or negative. The text is
 * still updated when the badge is hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class NotificationItem : MonoBehaviour
{
	public Text Text_Value;

	public void SetValue(int value)
	{
		this.Text_Value.text = value.ToString();
		if (0 < value)
		{
			base.gameObject.SetActive(true);
		}
		else
		{
			base.gameObject.SetActive(false);
		}
	}
}
