/*
 * Breaks a character into parts that fly apart. Init gives each DataCharPart a random direction,
 * speed, move damping, spin, spin damping and fade time drawn from the min/max pairs below. Blow
 * stops the Animator and sets state to 1. From then on Update calls each part's EnterFrame every
 * frame, and it sets state to 2 once every part reports state 2.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class CharBlow : MonoBehaviour {
	/// <summary>
	/// 0 after Init, 1 while parts fly after Blow, 2 once all parts report state 2; Update only
	/// works in state 1.
	/// </summary>
	public int state;

	public List<DataCharPart> arrayParts;

	//...............................................................
	public float speedMin;
	public float speedMax;
	//...............................................................
	public float moveDampingMin;
	public float moveDampingMax;
	//...............................................................
	public float rotationSpeedMin;
	public float rotationSpeedMax;
	//...............................................................
	public float rotationDampingMin;
	public float rotationDampingMax;
	//...............................................................
	public float fadeTimeMin;
	public float fadeTimeMax;
	//...............................................................

	void Start() {
		Init();
	}

	public void Init() {
		state = 0;
		Vector2 direction;

		float speed;
		float moveDamping;

		float rotationSpeed;
		float rotationDamping;

		float fadeTime;

		for(int a = 0; a < arrayParts.Count; a++) {
			// GetAngleByPart returns radians, so cos and sin give a unit direction, e.g. 90
			// degrees gives (0, 1).
			float angle = GetAngleByPart(arrayParts[a].target.name);
			direction = new Vector2(Mathf.Cos(angle), Mathf.Sin(angle));

			speed = Random.Range(speedMin, speedMax);
			moveDamping = Random.Range(moveDampingMin, moveDampingMax);

			rotationSpeed = Random.Range(rotationSpeedMin, rotationSpeedMax);
			rotationDamping = Random.Range(rotationDampingMin, rotationDampingMax);

			fadeTime = Random.Range(fadeTimeMin, fadeTimeMax);
			arrayParts[a].Init(direction, speed, moveDamping, rotationSpeed, rotationDamping, fadeTime);
		}
	}

	/// <summary>
	/// Both branches draw the same way. The int overload of Random.Range excludes its max, so the
	/// angle is a whole degree from 1 to 357, converted to radians (e.g. 180 becomes about 3.1416).
	/// </summary>
	public float GetAngleByPart(string name) {
		if(name == "body") {
			return Random.Range(1, 358) * Mathf.Deg2Rad;
		}

		return Random.Range(1, 358) * Mathf.Deg2Rad;
	}
	
	public void Blow() {
		state = 1;
		// Needs an Animator on this object, since GetComponent is used without a check.
		GetComponent<Animator>().enabled = false;
	}

	void Update() {
		if(state == 1) {
			int countParts = 0;
			for(int a = 0; a < arrayParts.Count; a++) {
				arrayParts[a].EnterFrame();
				// Finished parts still get EnterFrame each frame until the whole set is done.
				if(arrayParts[a].state == 2) countParts++;
			}

			// With an empty parts list, 0 equals 0, so state becomes 2 on the first frame after
			// Blow.
			if(countParts == arrayParts.Count) {
				state = 2;
			}

		}
	}
}
