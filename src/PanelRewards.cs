using UnityEngine;

/// <summary>
/// The earn-rewards rows of Resources/RewardsData, loaded once at boot by ManagerGame. The
/// data's "show" flag goes to the pref canShowRate, which the hero screens read before offering
/// the rate reward.
/// </summary>
public static class PanelRewards
{
	public static DataRewards dataRewards;

	public static void LoadRewards()
	{
		dataRewards = new DataRewards();
		dataRewards.LoadData();
		PlayerPrefs.SetInt("canShowRate", dataRewards.CanShowRate ? 1 : 0);
	}
}
