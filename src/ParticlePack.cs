/*
 * Plays two groups of particle systems by a numeric mode. Mode 1 plays only the back group and
 * stops the front one; mode 2 plays both. Any other mode leaves the systems as they are.
 */
using System.Collections.Generic;
using UnityEngine;

public class ParticlePack : MonoBehaviour
{
	/// <summary>
	/// This flag is set by Play and cleared by Stop. SetMode uses it to decide whether to apply a
	/// new mode at once.
	/// </summary>
	public bool active;

	public int mode;

	public List<ParticleSystem> arrayParticlesFront;

	public List<ParticleSystem> arrayParticlesBack;

	/// <summary>
	/// Any other mode value still marks the pack active without starting anything.
	/// </summary>
	public void Play()
	{
		this.active = true;
		if (this.mode == 1)
		{
			for (int i = 0; i < this.arrayParticlesFront.Count; i++)
			{
				this.arrayParticlesFront[i].Stop();
			}
			for (int j = 0; j < this.arrayParticlesBack.Count; j++)
			{
				this.arrayParticlesBack[j].Play();
			}
		}
		else if (this.mode == 2)
		{
			for (int k = 0; k < this.arrayParticlesFront.Count; k++)
			{
				this.arrayParticlesFront[k].Play();
			}
			for (int l = 0; l < this.arrayParticlesBack.Count; l++)
			{
				this.arrayParticlesBack[l].Play();
			}
		}
	}

	public void SetMode(int mode)
	{
		this.mode = mode;
		// When the pack is inactive, the mode is only stored and takes effect on the next Play.
		if (this.active)
		{
			if (this.mode == 1)
			{
				for (int i = 0; i < this.arrayParticlesFront.Count; i++)
				{
					this.arrayParticlesFront[i].Stop();
				}
				for (int j = 0; j < this.arrayParticlesBack.Count; j++)
				{
					this.arrayParticlesBack[j].Play();
				}
			}
			else if (this.mode == 2)
			{
				for (int k = 0; k < this.arrayParticlesFront.Count; k++)
				{
					this.arrayParticlesFront[k].Play();
				}
				for (int l = 0; l < this.arrayParticlesBack.Count; l++)
				{
					this.arrayParticlesBack[l].Play();
				}
			}
		}
	}

	/// <summary>
	/// Both groups stop whatever the mode, and the pack becomes inactive, so later SetMode calls
	/// only store the mode.
	/// </summary>
	public void Stop()
	{
		this.active = false;
		for (int i = 0; i < this.arrayParticlesFront.Count; i++)
		{
			this.arrayParticlesFront[i].Stop();
		}
		for (int j = 0; j < this.arrayParticlesBack.Count; j++)
		{
			this.arrayParticlesBack[j].Stop();
		}
	}
}
