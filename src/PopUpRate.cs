/*
 * A rate prompt. Closing hides it. Rating also hides it, records the current time in timeStamp and
 * opens the url of the rate reward.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PopUpRate : MonoBehaviour
{
    [SerializeField]
    Image Image_Background;
    [SerializeField]
    Animator AnimatorPopUp;

    public int timeStamp;

	void Start ()
    {
		
	}

    public void Trigger_ButtonClick_Close()
    {
        gameObject.SetActive(false);
    }

    public void Trigger_ButtonClick_Rate()
    {
        Trigger_ButtonClick_Close();

        timeStamp = Common.TimeCurrent();
        var dataReward = PanelRewards.dataRewards.GetDataReward(RewardType.RATE);
        Application.OpenURL(dataReward.url);
    }
}
