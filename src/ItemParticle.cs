/*
 * Drives a group of particle systems through the PASSIVE, ACTIVE and REMOVING states.
 * TriggerAction shows and plays the root and its direct children, StartRemove stops emission and
 * waits removeTime before hiding, and Update moves between states on those timers. JustStop skips
 * the wait and goes straight back to PASSIVE.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemParticle : MonoBehaviour
{
	// bulletState
	public ParticleState bulletState = ParticleState.PASSIVE;

	/// <summary>
	/// A lifeTime of 0 or below, such as the default -1, keeps the effect ACTIVE until StartRemove
	/// or JustStop is called, because Update only counts down a positive timer.
	/// </summary>
	public float lifeTime = -1;
	public float removeTime = 0;

    [SerializeField]
	private float _timeValue = 0f;
	private List<ParticleSystem> _arrayParticleSystems;



	private void Awake()
	{
		this.Init();
    }

	public void Init()
	{
		this._arrayParticleSystems = new List<ParticleSystem>();
		if ( this.gameObject.GetComponent<ParticleSystem>() != null)
		{
			this._arrayParticleSystems.Add( this.gameObject.GetComponent<ParticleSystem>());
		}

		// Iterating a Transform visits only its direct children, so particle systems on
		// grandchildren are not collected.
		foreach ( Transform _transform in this.gameObject.transform) {
			if ( _transform.GetComponent<ParticleSystem>() != null)
			{
				this._arrayParticleSystems.Add( _transform.GetComponent<ParticleSystem>());
			}
		}
	}



	public void DisablePS()
	{
		this.bulletState = ParticleState.PASSIVE;

		// The root is hidden only when it carries a ParticleSystem itself; the children are always
		// hidden.
		if ( this.gameObject.GetComponent<ParticleSystem>() != null)
		{
			this.gameObject.SetActive( false);
		}
		foreach ( Transform _transform in this.gameObject.transform) 
		{
			_transform.gameObject.SetActive( false);
		}
	}

	public void TriggerAction() 
	{
		this.gameObject.SetActive( true);

		this.bulletState = ParticleState.ACTIVE;

		if ( this.gameObject.GetComponent<ParticleSystem>() != null)
		{
			this.gameObject.GetComponent<ParticleSystem>().Play();
		}
		foreach ( Transform _transform in this.gameObject.transform) 
		{
			_transform.gameObject.SetActive( true);
			if ( _transform.gameObject.GetComponent<ParticleSystem>() != null)
			{
				_transform.gameObject.GetComponent<ParticleSystem>().Play();
			}
		}

        this._timeValue = this.lifeTime;
	}

	public void StartRemove()
	{
		this.bulletState = ParticleState.REMOVING;

		if ( this.gameObject.GetComponent<ParticleSystem>() != null)
		{
			// StopEmitting lets live particles finish while removeTime runs; with a removeTime of
			// 0 the object hides on the next Update.
			this.gameObject.GetComponent<ParticleSystem>().Stop( true, ParticleSystemStopBehavior.StopEmitting);
		}
		foreach ( Transform _transform in this.gameObject.transform) 
		{
			if ( _transform.GetComponent<ParticleSystem>() != null)
			{
				_transform.GetComponent<ParticleSystem>().Stop( true, ParticleSystemStopBehavior.StopEmitting);
			}
		}

        this._timeValue = this.removeTime;
	}

	public void JustStop()
	{
		this.bulletState = ParticleState.REMOVING;

		if ( this.gameObject.GetComponent<ParticleSystem>() != null)
		{
			this.gameObject.GetComponent<ParticleSystem>().Stop();
		}
		foreach ( Transform _transform in this.gameObject.transform) 
		{
			if ( _transform.GetComponent<ParticleSystem>() != null)
			{
				_transform.GetComponent<ParticleSystem>().Stop();
			}
		}
		// DisablePS resets the state to PASSIVE, so the REMOVING state set above never reaches
		// Update.
		this.DisablePS();
	}

	private void Update()
	{
		if ( this.bulletState == ParticleState.REMOVING)
		{
			this._timeValue -= Time.deltaTime;		
			if ( this._timeValue <= 0)
			{
				this.bulletState = ParticleState.PASSIVE;
				this.gameObject.SetActive( false);
			}
		} else if ( this.bulletState == ParticleState.ACTIVE) {
			if ( this._timeValue > 0)
			{
				this._timeValue -= Time.deltaTime;
				if ( this._timeValue <= 0)
				{
					this.StartRemove();
				}
			}
		}
	}
}
