/*
 * Receives animation event calls and turns them into effect sounds, self-deactivation, Animator
 * triggers and panel routing. The splash-end event hides the object, then chooses the next panel
 * from a stored flag. Each method stands alone, so they can fire in any order an animation clip
 * sets.
 */
using UnityEngine;

public class AnimationEventHelper : MonoBehaviour
{
    private int _soundIDMagic = -1;

    public void Trigger_ButtonClick_ScaleOut()
    {
        this.GetComponent<Animator>().SetTrigger("ScaleOut");
    }

    public void AnimationEvent_Deactivate()
    {
        this.gameObject.SetActive(false);
    }

    public void AnimationEvent_OnQuizSchoolAppeared()
    {
        ManagerSounds.PlayEffect("fx_success1", 0f, 0f, false);
    }

    public void AnimationEvent_OnQuizCharAppeared()
    {
        ManagerSounds.PlayEffect("fx_success2", 0f, 0f, false);
        // The static event is null when nothing has subscribed, so it is invoked only after this
        // check.
        if (Shop.OnQuizCharAppeared != null)
        {
            Shop.OnQuizCharAppeared();
        }
    }

    public void AnimationEvent_PlayMagicAmbientSound()
    {
    }

    public void AnimationEvent_OnSplashEnded()
    {
        this.gameObject.SetActive(false);
        // Background music starts only when no "music" source exists yet, so the same track is not
        // started a second time.
        ItemAudioSource itemAudioSource = ManagerSounds.GetItemAudioSource("music");
        if (itemAudioSource == null)
        {
            ManagerSounds.PlayBackground("music", 0f, 0f);
        }
        // GetInt returns 0 for a missing key, so a player with no saved flag is sent to the quiz
        // too.
        if (PlayerPrefs.GetInt("IsQuizCompleted") == 0)
        {
            PanelsManager.Instance.OpenQuizPanel();
        }
        else
        {
            PanelsManager.Instance.OpenMenuPanels();
        }
    }

    public void AnimationEvent_PlaySplashSound()
    {
        ManagerSounds.PlayEffect("fx_gamestart", 0f, 0f, false);
    }

    public void AnimationEvent_PlayPopupInSound()
    {
        ManagerSounds.PlayEffect("fx_popupin", 0f, 0f, false);
    }

    public void AnimationEvent_PlayPopupOutSound()
    {
        ManagerSounds.PlayEffect("fx_popupout", 0f, 0f, false);
    }
}
