/*
 * Shows a combo at a point, then animator events pay out: GiveCoins credits the player and bursts
 * coin particles using the count stored by Play, and Finish hides the object and resets state to
 * 0.
 */
using UnityEngine;

public class ItemCombo : MonoBehaviour
{
    public int state = 0;

	private int _coins;

	void Start()
	{
		this.Init();
	}

	public void Init()
	{
		this.state = 0;
	}

	public void Idle()
	{
		
	}

	public void Play( Vector3 p, int coins)
	{
		this.state = 1;
		this._coins = coins;

		this.transform.position = p;

		this.gameObject.SetActive( true);
	} 

	public void Trigger_Animator_Finish()
	{
		this.gameObject.SetActive( false);
		this.state = 0;
	}

	public void Trigger_Animator_GiveCoins()
	{
		ManagerGame.Instance.Player.AddCoinsFromHit( this._coins);
		ControllerCoinParticles.Instance.Activate( this.transform.position, this._coins);
	}

}
