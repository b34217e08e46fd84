/*
 * Single scene-wide pool of combo displays. Each play method scans its array and starts the first
 * item whose state is 0, and logs an error when every item is busy.
 */
using UnityEngine;

public class ControllerCombo : MonoBehaviour {

	static ControllerCombo _instance = null;

	public static ControllerCombo Instance {
		get { return _instance; }
	}

	public ItemCombo[] arrayLethals;
	public ItemCombo[] arrayDouble;
	public ItemCombo[] arrayTriple;
	public Item2X[] array2X;

	void Awake() {
		// A second instance destroys itself so Instance keeps pointing at the first.
		if(_instance != null && _instance != this) {
			Destroy(this.gameObject);
			return;
		}
		_instance = this;
	}

	public void Init() {
	}

	public void Play2X() {
		for(int a = 0; a < array2X.Length; a++) {
			if(array2X[a].state == 0) {
				array2X[a].Play();
				return;
			}
		}

		Debug.LogError("Error - No Lethal To Show");
	}

	/// <summary>
	/// Plays the first idle lethal item; p and coins pass to ItemCombo.Play unchanged.
	/// </summary>
	public void ComboLethal(Vector3 p, int coins) {
		for(int a = 0; a < arrayLethals.Length; a++) {
			if(arrayLethals[a].state == 0) {
				arrayLethals[a].Play(p, coins);
				return;
			}
		}

		Debug.LogError("Error - No Lethal To Show");
	}

	public void ComboDouble(Vector3 p, int coins) {
		for(int a = 0; a < arrayDouble.Length; a++) {
			if(arrayDouble[a].state == 0) {
				arrayDouble[a].Play(p, coins);
				return;
			}
		}

		Debug.LogError("Error - No Double To Show");
	}

	public void ComboTriple(Vector3 p, int coins) {
		for(int a = 0; a < arrayTriple.Length; a++) {
			if(arrayTriple[a].state == 0) {
				arrayTriple[a].Play(p, coins);
				return;
			}
		}

		Debug.LogError("Error - No Triple To Show");
	}

}
