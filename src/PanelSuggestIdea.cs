/*
 * Collects a free-text idea from the player and posts it as a form to a feedback endpoint.
 * Enabling the panel resets it to an empty form. Sending hides the form and shows a sending text.
 * The reply then leads either to a thanks text and the panel closing itself, or to an error text
 * and the form coming back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

public class PanelSuggestIdea : MonoBehaviour
{
    public Text Text_Message;
    public GameObject Text_Thanks;
    public GameObject Text_Sending;
    public GameObject Text_Error;
    public GameObject Content;

	void Start ()
	{
		
	}

    private void OnEnable()
    {
        Text_Thanks.gameObject.SetActive(false);
        Text_Sending.gameObject.SetActive(false);
        Text_Error.gameObject.SetActive(false);
        Content.SetActive(true);

        Text_Message.text = string.Empty;
    }

    public void Trigger_ButtonClick_Send()
    {
        // An empty message is not sent, and nothing on screen changes.
        if (Text_Message.text.Length == 0)
        {
            return;
        }

        Text_Sending.gameObject.SetActive(true);
        Content.SetActive(false);

        StartCoroutine(Request());
    }

    IEnumerator Request()
    {
        WWWForm form = new WWWForm();
        form.AddField("id", "Magic_Hero_2");

        // The operating system, device model and device name come first, each separated by a bar,
        // followed by the player's text.
        var message = "| " + SystemInfo.operatingSystem + " | " + SystemInfo.deviceModel + " | " + SystemInfo.deviceName + " | " + Text_Message.text;

        form.AddField("message", message);

        UnityWebRequest www = UnityWebRequest.Post("http://www.studio.example/api/feedback", form);
        // The coroutine waits here until the request completes or fails.
        yield return www.Send();

        Text_Thanks.gameObject.SetActive(false);
        Text_Sending.gameObject.SetActive(false);
        Text_Error.gameObject.SetActive(false);

        // A network error or an HTTP error status shows the error text and brings back the form
        // after 0.8 s; any other reply counts as sent, and the panel closes after 0.9 s.
        if (www.isNetworkError || www.responseCode >= 400)
        {
            Text_Error.gameObject.SetActive(true);
            ManagerTime.Instance.Delay(0.8f, () => { Content.SetActive(true); });
        }
        else
        {
            Text_Thanks.gameObject.SetActive(true);
            ManagerTime.Instance.Delay(0.9f, () => { gameObject.SetActive(false); });
        }
        www.Dispose();
    }
}
