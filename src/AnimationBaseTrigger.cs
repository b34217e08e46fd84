/*
 * Forwards animation events to one callback, fires Animator triggers by name, and lets an
 * animation event deactivate its own GameObject.
 */
using UnityEngine;

public class AnimationBaseTrigger : MonoBehaviour
{

	[SerializeField] private Animator animator;
	public System.Action<string> callBackAnimEvent;

	public void Trigger_Animation(string animEvent)
	{
		if(callBackAnimEvent != null) callBackAnimEvent(animEvent);
	}

	public void PlayAnimation(string animTrigger)
	{
		animator.SetTrigger(animTrigger);
	}

	public void AnimationEvent_Deactivate()
	{
		gameObject.SetActive(false);
	}
}
