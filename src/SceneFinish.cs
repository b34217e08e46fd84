/*
 * Runs the end-of-run screen. Activate shows the panels, fills in the run statistics and positions
 * a shadow per location. It then chooses between an upgrade tutorial and the revive button, with
 * an optional pulsing upgrade badge. Button handlers send the player to replay, revive, boosts or
 * the menu. Replay and revive report back through the callback stored by SetCallback, which must
 * have run first.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections;
using System;

public class SceneFinish : MonoBehaviour
{
	public ForceToUpgrade SC_ForceToUpgrade;
	public CanvasGroup CG_UpgadeNotification;
	public NotificationItem SC_NotificationItem;

	public Text Text_ValueItems;

	public GameObject prefabPanelNewItemsInGame;
	public GameObject prefabPanelNotEnoughCoinsInGame;

	public CanvasGroup canvasGroup_Finish;
	public CanvasGroup canvasGroup;
	public Animator animatorFinish;
	public ButtonRevive Button_Revive;
	public GameObject GO_FinishBack;

	public RectTransform Image_Shadow;

	public FadeAnimator SC_Panel_Results;
	public Text TX_LethalKills;
	public Text TX_DoubleKills;
	public Text TX_TripleKills;
	public Text TX_ComboCoins;
	public Text Text_ReviveCoins;

	public PanelTask Panel_Task;

	public GameObject GO_Content;

	private GameObject _panelNewItemsInGame;
	private GameObject _panelNotEnoughCoinsInGame;

	/// <summary>
	/// These are the badge fade-in and the endless pulse started when it ends. Every path that
	/// resets the badge kills both.
	/// </summary>
	private Sequence _sequenceUpgradeNeeded;
	private Sequence _sequenceUpgradeNeededLoop;

	/// <summary>
	/// Receives "Replay" or "Continue".
	/// </summary>
	private Action<string> _callBackAction;

	private void Awake()
	{
		GO_Content.SetActive (false);
	}

	public void Activate(Dictionary<string, object> dictionary = null)
	{
		GO_Content.SetActive (true);

		GO_FinishBack.SetActive (true);

		canvasGroup.alpha = 1;
		canvasGroup_Finish.alpha = 1;

		PanelChestsButton.Instance.ToFinish ();

		string currentLocation;
		// With usingParams set, the location comes from GameParams instead of the current game
		// location.
		if (GameParams.Instance.usingParams) {
			currentLocation = GameParams.Instance.locationID;
		} else {
			currentLocation = ManagerGame.Instance.CurrentLocation.LocationID;
		}

		// Each location moves the shadow down by its own fixed offset. Sea hides the shadow, and
		// any other location uses no offset.
		if (currentLocation == "Evil") {
			Image_Shadow.gameObject.SetActive (true);
			Image_Shadow.offsetMin = new Vector2 (0, -2);
			Image_Shadow.offsetMax = new Vector2 (0, -2);
		} else if (currentLocation == "School") {
			Image_Shadow.gameObject.SetActive (true);
			Image_Shadow.offsetMin = new Vector2 (0, -57);
			Image_Shadow.offsetMax = new Vector2 (0, -57);
		} else if (currentLocation == "Station") {
			Image_Shadow.gameObject.SetActive (true);
			Image_Shadow.offsetMin = new Vector2 (0, -60);
			Image_Shadow.offsetMax = new Vector2 (0, -60);
		} else if (currentLocation == "Sea") {
			Image_Shadow.gameObject.SetActive (false);
		} else {
			Image_Shadow.gameObject.SetActive (true);
			Image_Shadow.offsetMin = new Vector2 (0, 0);
			Image_Shadow.offsetMax = new Vector2 (0, 0);
		}

		// Needs a dictionary holding a boxed int under CurrentScore. This line throws if the
		// dictionary or key is missing or the value has another type.
		int currentScore = (int)dictionary ["CurrentScore"];

		SC_Panel_Results.SetAlpha (0);
		SC_Panel_Results.gameObject.SetActive (true);
		SC_Panel_Results.FadeIn ();
		TX_LethalKills.text = SceneGame.Instance.countLethalKills.ToString ();
		TX_DoubleKills.text = SceneGame.Instance.countDoubleKills.ToString ();
		TX_TripleKills.text = SceneGame.Instance.countTripleKills.ToString ();
		TX_ComboCoins.text = SceneGame.Instance.countComboCoins.ToString ();

		Text_ReviveCoins.text = "REVIVE FOR  " + ManagerGame.Instance.ReviveCoins.ToString ();

		Panel_Task.SetData (ManagerGame.Instance.CurrentLocation.DataLiveTask);

		animatorFinish.SetTrigger ("Show");

		// The flag is cleared after use so the new-items panel opens once per level-up.
		if (SceneGame.Instance.levelUpped) {
			OpenNewLevelStaff ();

			SceneGame.Instance.levelUpped = false;
		}

		if (ButtonAds.Instance != null) {
			ButtonAds.Instance.Activate (1.0f);
		}

		// Kills badge tweens left from an earlier Activate, so a second call does not stack
		// another endless pulse.
		if(_sequenceUpgradeNeeded != null) {
			_sequenceUpgradeNeeded.Kill (false);
			_sequenceUpgradeNeeded = null;
		}
		if (_sequenceUpgradeNeededLoop != null) {
			_sequenceUpgradeNeededLoop.Kill (false);
			_sequenceUpgradeNeededLoop = null;
		}

		// The tutorial branches run while UpgradeDone is not 1: exactly level 3 opens
		// ForceToUpgrade in mode 1, and level 4 or above opens mode 2. Both hide the revive button
		// and the badge, and both set UpgradeTutorial to 1, which the Home button advances to 2.
		bool upgradeDone = PlayerPrefs.GetInt ("UpgradeDone") == 1;
		if (ManagerGame.Instance.Player.Level == 3 && !upgradeDone) {
			PlayerPrefs.SetInt ("UpgradeTutorial", 1);
			Button_Revive.Hide ();
			SC_ForceToUpgrade.Activate (1);

			SC_NotificationItem.gameObject.SetActive (false);
			CG_UpgadeNotification.DOKill (false);
			CG_UpgadeNotification.alpha = 0;

			ManagerAnalytics.Analytics_DisplayUpgradeTutorial (true);
		} else if (4 <= ManagerGame.Instance.Player.Level && !upgradeDone) {
			PlayerPrefs.SetInt ("UpgradeTutorial", 1);
			Button_Revive.Hide ();
			SC_ForceToUpgrade.Activate (2);

			SC_NotificationItem.gameObject.SetActive (false);
			CG_UpgadeNotification.DOKill (false);
			CG_UpgadeNotification.alpha = 0;

			ManagerAnalytics.Analytics_DisplayUpgradeTutorial (false);
		} else {
			Button_Revive.Show ();
			if (CheckIfUpgradeIsNeeded ()) {
				// The badge count is new characters, wands and spells plus one, e.g. 2 + 0 + 1 + 1
				// = 4.
				int valueNotification = ManagerGame.Instance.NewChars + ManagerGame.Instance.NewWands + ManagerGame.Instance.NewSpells + 1;

				SC_NotificationItem.SetValue (valueNotification);
				SC_NotificationItem.gameObject.SetActive (true);

				CG_UpgadeNotification.alpha = 0;

				// The badge waits 1.5 s, fades in over 0.5 s, then pulses between alpha 0.5 and 1
				// at 0.7 s per half, forever.
				_sequenceUpgradeNeeded = DOTween.Sequence ();
				_sequenceUpgradeNeeded.AppendInterval (1.5f);
				_sequenceUpgradeNeeded.Append (CG_UpgadeNotification.DOFade (1.0f, 0.5f));
				_sequenceUpgradeNeeded.OnComplete (() => {
					_sequenceUpgradeNeededLoop = DOTween.Sequence();
					_sequenceUpgradeNeededLoop.Append(CG_UpgadeNotification.DOFade(0.5f, 0.7f));
					_sequenceUpgradeNeededLoop.Append(CG_UpgadeNotification.DOFade(1.0f, 0.7f));
					_sequenceUpgradeNeededLoop.SetLoops(-1);
				});
			} else {
				SC_NotificationItem.gameObject.SetActive (false);
				CG_UpgadeNotification.DOKill (false);
				CG_UpgadeNotification.alpha = 0;
			}
		}
	}

	/// <summary>
	/// Compares the total level (base plus additional) of the equipped character, spell and wand
	/// with the current level. It returns true when all three trail it by at least 2, or when at
	/// least two trail it by at least 3. Example at level 10: totals 8, 7, 9 fail the first test
	/// because 9 + 2 &gt; 10, and only 7 passes the second, so false. Totals 7, 6, 9 give two
	/// passes, so true.
	/// </summary>
	public bool CheckIfUpgradeIsNeeded()
	{
		Chars charId = ManagerGame.Instance.Player.CharID;
		Spells spellId = ManagerGame.Instance.Player.SpellID;
		Wands wandId = ManagerGame.Instance.Player.WandID;

		DataChar dataChar = ManagerGame.Instance.GetCharByID (charId);
		DataSpell dataSpell = ManagerGame.Instance.GetSpellByID (spellId);
		DataWand dataWand = ManagerGame.Instance.GetWandByID (wandId);

		int levelTotalChar = dataChar.Level + dataChar.LevelAdditional;
		int levelTotalSpell = dataSpell.Level + dataSpell.LevelAdditional;
		int levelTotalWand = dataWand.Level + dataWand.LevelAdditional;

		int levelCurrent = ManagerGame.Instance.CurrentLevel.Level;

		if (levelTotalChar + 2 <= levelCurrent
			&& levelTotalSpell + 2 <= levelCurrent
			&& levelTotalWand + 2 <= levelCurrent) {
			return true;
		}

		int countAbleToUpdate = 0;
		if (levelTotalChar + 3 <= levelCurrent) {
			countAbleToUpdate += 1;
		}
		if (levelTotalSpell + 3 <= levelCurrent) {
			countAbleToUpdate += 1;
		}
		if (levelTotalWand + 3 <= levelCurrent) {
			countAbleToUpdate += 1;
		}

		if (countAbleToUpdate >= 2) {
			return true;
		}

		return false;
	}

	public void Show()
	{
		// Running fades are killed first, so the newest fade is the only one acting on each group.
		canvasGroup.DOKill (false);
		canvasGroup_Finish.DOKill (false);

		canvasGroup.DOFade (1.0f, 0.2f);
		canvasGroup_Finish.DOFade (1.0f, 0.2f);
	}

	/// <summary>
	/// Fades out without deactivating anything or changing interactable, so Show can bring the
	/// screen back.
	/// </summary>
	public void JustHide()
	{
		canvasGroup.DOKill (false);
		canvasGroup_Finish.DOKill (false);

		canvasGroup.DOFade (0.0f, 0.2f);
		canvasGroup_Finish.DOFade (0.0f, 0.2f);
	}

	/// <summary>
	/// Blocks input on both groups for the 0.4 s before the new-items panel appears. The panel is
	/// created once under this transform, keeping its local layout, and reused on later calls.
	/// </summary>
	public void OpenNewLevelStaff()
	{
		canvasGroup.interactable = false;
		canvasGroup_Finish.interactable = false;

		ManagerTime.Instance.Delay (0.4f, () => {
			if(_panelNewItemsInGame == null) {
				_panelNewItemsInGame = Instantiate(prefabPanelNewItemsInGame);
				_panelNewItemsInGame.transform.SetParent(this.transform, false);
			}

			_panelNewItemsInGame.SetActive(true);

			canvasGroup.interactable = true;
			canvasGroup_Finish.interactable = true;
		});
	}

	/// <summary>
	/// Creates the panel on first use and reactivates the same instance afterwards.
	/// </summary>
	public void OpenNotEnoughtCoins()
	{
		if(_panelNotEnoughCoinsInGame == null) {
			_panelNotEnoughCoinsInGame = Instantiate(prefabPanelNotEnoughCoinsInGame);
			_panelNotEnoughCoinsInGame.transform.SetParent(this.transform, false);
		}

		_panelNotEnoughCoinsInGame.SetActive(true);
	}

	/// <summary>
	/// Leaves GO_Content active; Trigger_Animation_Hide deactivates it.
	/// </summary>
	public void Hide()
	{
		if(_sequenceUpgradeNeeded != null) {
			_sequenceUpgradeNeeded.Kill (false);
			_sequenceUpgradeNeeded = null;
		}
		if (_sequenceUpgradeNeededLoop != null) {
			_sequenceUpgradeNeededLoop.Kill (false);
			_sequenceUpgradeNeededLoop = null;
		}

		CG_UpgadeNotification.alpha = 0;

		SC_Panel_Results.FadeOut ();

		GO_FinishBack.SetActive (false);
		animatorFinish.SetTrigger ("Hide");
		Button_Revive.Hide ();
	}

	public void Trigger_Animation_Hide()
	{
		if(_sequenceUpgradeNeeded != null) {
			_sequenceUpgradeNeeded.Kill (false);
			_sequenceUpgradeNeeded = null;
		}
		if (_sequenceUpgradeNeededLoop != null) {
			_sequenceUpgradeNeededLoop.Kill (false);
			_sequenceUpgradeNeededLoop = null;
		}

		CG_UpgadeNotification.alpha = 0;

		GO_Content.SetActive (false);
	}

	/// <summary>
	/// As an iterator, this body runs only when the enumerator is stepped, e.g. through
	/// StartCoroutine. Calling it alone stores nothing.
	/// </summary>
	public IEnumerator SetCallback(Action<string> callBackAction)
	{
		_callBackAction = callBackAction;

		yield return null;
	}

	/// <summary>
	/// Uses JustHide rather than Hide, so the content and animator stay as they are while the
	/// boosts panel is open.
	/// </summary>
	public void Trigger_ButtonClick_Boost()
	{
		ButtonAds.Instance.Close (false);

		JustHide ();

		PanelBoostsInGame panelBoostsInGame = SceneGame.Instance.CreatePanelBoosts (true);
	}

	public void Trigger_ButtonClick_Home()
	{
		GameMusic.Instance.StopMusic ();

		// Moves the upgrade tutorial from shown (1) to started (2) and logs that start.
		if (PlayerPrefs.GetInt ("UpgradeTutorial") == 1) {
			PlayerPrefs.SetInt ("UpgradeTutorial", 2);
			ManagerAnalytics.Analytics_StartUpgradeTutorial ();
		}

		Hide ();

		DoorsGlobal.Instance.CloseDoorsLoadMenu ();
	}

	public void Trigger_ButtonClick_Replay()
	{
		Hide ();

		_callBackAction ("Replay");
	}

	public void Trigger_ButtonClick_Revive()
	{
		// CAN_BUY revives at once, and CAN_EXCHANGE passes the first two values from WantExchange
		// to the missing-coins panel. NO_MONEY opens the not-enough-coins panel, and any other
		// state does nothing.
		BuyState buyState = ManagerGame.Instance.TryToBuyByCoins(ManagerGame.Instance.ReviveCoins);

		if (buyState == BuyState.CAN_BUY) {
			Revive ();
		} else if (buyState == BuyState.CAN_EXCHANGE) {
			int[] array = ManagerGame.Instance.WantExchange (ManagerGame.Instance.ReviveCoins);
			CanvasPanels.Instance.Panel_BuyMissingCoins.OpenRevive (array [0], array [1]);
		} else if(buyState == BuyState.NO_MONEY) {
			OpenNotEnoughtCoins ();
		}
	}

	/// <summary>
	/// Plays the revive sound and reports Continue through the stored callback.
	/// </summary>
	public void Revive()
	{
		ManagerSounds.PlayEffect ("fx_revive");
		_callBackAction ("Continue");
	}

	/// <summary>
	/// Only logs an analytics event; nothing is shared here.
	/// </summary>
	public void Trigger_ButtonClick_Share()
	{
		ManagerAnalytics.Analytics_NewDesignEvent ("ShareTrying");
	}
}
