using UnityEngine;

/// <summary>
/// The player's shield: shown while the SHIELD boost is active, when enemy bullets that reach the
/// player take no health (ItemPlayer.Hit).
/// </summary>
public class ItemShield : MonoBehaviour
{
	public GameObject GO_Shield;

	public bool IsOn
	{
		get { return ManagerGame.Instance.Player.dataBoostShield.State == BoostState.ACTIVE; }
	}

	private void Update()
	{
		GO_Shield.SetActive(IsOn);
	}
}
