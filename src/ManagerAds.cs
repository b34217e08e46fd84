/*
 * Wraps Appodeal banner, interstitial and rewarded-video ads, and runs a timed rewarded-video gift
 * that grants a chest. Start stores a baseline for interstitial timing and starts the gift timer.
 * A coroutine then initialises the SDK one second later and registers this object for its
 * callbacks. Rewarded-video outcomes reach SetVideoState; a watched video adds winChestID to the
 * player, opens it, and calls CreateNextGift to move indexTime along times. The countdown is kept
 * in _timeValue and published through the statics giftState and AdsText, with CallBackUpdateState
 * notifying listeners. PlayerPrefs keeps timestamps, the index and the chest across sessions.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using AppodealAds.Unity.Api;
using AppodealAds.Unity.Common;

public class ManagerAds : MonoBehaviour, IBannerAdListener, IRewardedVideoAdListener, IInterstitialAdListener
{
	// INSTANCE MODULE
	private static ManagerAds _instance = null;
	public static ManagerAds Instance{ get { return _instance; } }

	// MEMBER MODULE
	public string adsIDIOS;
	public string adsIDAndroid;
	public bool adsOn;
	public System.Action<string> callBackAds;
	private bool _videoFinished;

	public bool interstitialAds;
	private int _interstitialCount;

	private int _bannerShowCount;

	/// <summary>
	/// -1 means no rewarded video is in progress, and ShowVideoAd sets it to 0. Each close callback
	/// or app resume adds one, and reaching 2 settles the outcome. Example: close callback gives 1,
	/// then resume gives 2, which triggers the reward or cancel.
	/// </summary>
	private int _videoShowState; // NORMAL, SHOW, SHOWN, CLOSED

	// GIFTS	
	public List<float> times;
	/// <summary>
	/// Seconds left before the gift opens. -100 means no gift is available, and Update counts down
	/// only while the value is positive.
	/// </summary>
	public float _timeValue;
	public int indexTime;

	public static GIFT_TYPE giftType;
	public static GIFT_STATE giftState;

	public static Chests winChestID;

	public static string AdsText;

	public System.Action CallBackUpdateState;

	// MONO MODULE
	void Awake()
	{
		if(_instance == null)
		{
			_instance = this;
			// While InterstitialAdsAssignedValue reads 0, interstitials are switched off and both
			// intervals are reset to 60 seconds.
			if(PlayerPrefs.GetInt("InterstitialAdsAssignedValue") == 0)
			{
				PlayerPrefs.SetInt("InterstitialAds", 0);
				PlayerPrefs.SetInt("InterstitialAdsIntervalTime1", 60);
				PlayerPrefs.SetInt("InterstitialAdsIntervalTime2", 60);
			}

			// Only the -1 written by RemoveAds disables ads, and a missing key reads 0, so ads are
			// on by default.
			if(PlayerPrefs.GetInt("adsOn") == -1)
				adsOn = false;
			else
				adsOn = true;
		}
	}

	void Start()
	{
		_interstitialCount = 0;
		// Local time as whole seconds since 1970, the same form used for every interstitial
		// timestamp here.
		System.TimeSpan diff = System.DateTime.Now.Subtract(new System.DateTime(1970, 1, 1, 0, 0, 0));
		PlayerPrefs.SetInt("TimeStampForInterstitial", (int) diff.TotalSeconds);
		
		_bannerShowCount = 0;

		StartCoroutine(DelayInitialisation());

		InitAdsSystem();

		// Starting at -1 makes close callbacks and resumes that arrive without a ShowVideoAd call
		// do nothing.
		_videoShowState = -1;
	}

	private IEnumerator DelayInitialisation()
	{
		yield return new WaitForSeconds(1f);

		// ADS
		string appKey = "YOUR_APPODEAL_APP_KEY";

		Appodeal.disableLocationPermissionCheck();

		Appodeal.initialize(appKey, 
							Appodeal.INTERSTITIAL |
							Appodeal.BANNER_BOTTOM |
						   Appodeal.REWARDED_VIDEO);

		Appodeal.setRewardedVideoCallbacks(this);
		Appodeal.setBannerCallbacks(this);
		Appodeal.setInterstitialCallbacks(this);

		Appodeal.cache(Appodeal.REWARDED_VIDEO);

		// This counter is shared with ShowBanner. The banner appears here only if ShowBanner was
		// already called during the one-second delay, which makes this the second request.
		_bannerShowCount++;
		if(2 <= _bannerShowCount)
		{
			if(adsOn)
			{
				// Show Banner
				Appodeal.show(Appodeal.BANNER_BOTTOM); 
			}
		}
		
		
	}
	#region INTERSTITIAL

	// Interstitial
	public bool ShowInterstitial()
	{
		if(!adsOn)
			return false;
		
		if(PlayerPrefs.GetInt("InterstitialAds") == 0)
			return false;
		
		System.TimeSpan diff = System.DateTime.Now.Subtract(new System.DateTime(1970, 1, 1, 0, 0, 0));
		// _interstitialCount counts every call that reaches this point, rejected ones included, so
		// only the first call uses IntervalTime1. Example: with a stamp of 1000 and an interval of
		// 60, a call at 1060 returns false and one at 1061 shows the ad.
		if(PlayerPrefs.GetInt("TimeStampForInterstitial") != 0)
		{
			int gap = (int) diff.TotalSeconds - PlayerPrefs.GetInt("TimeStampForInterstitial");
			
			_interstitialCount++;
			if(_interstitialCount == 1)
			{
				if(gap <= PlayerPrefs.GetInt("InterstitialAdsIntervalTime1"))
					return false;
			}
			else
			{
				if(gap <= PlayerPrefs.GetInt("InterstitialAdsIntervalTime2"))
					return false;
			}
		}

		// The timestamp moves only when an ad is actually shown, so rejected calls don't restart
		// the wait.
		PlayerPrefs.SetInt("TimeStampForInterstitial", (int) diff.TotalSeconds);
		Appodeal.show(Appodeal.INTERSTITIAL);

		return true;
	}
	#endregion

	#region AD VIDEO
	// Video Ad
	public void ShowVideoAd()
	{
		// The editor has no SDK, so a finished close is simulated; it takes the editor branch and
		// grants the reward at once.
		if(Application.isEditor)
		{
			onRewardedVideoClosed(true);

			return;
		}
		
		_videoShowState = 0;
		Appodeal.show(Appodeal.REWARDED_VIDEO);
	}

	/// <summary>
	/// Waits one second, reports a finished close to callBackAds, then marks the video watched,
	/// which grants the gift.
	/// </summary>
	private IEnumerator DelayVideoFinished()
	{
		yield return new WaitForSeconds(1f);

		if(callBackAds != null)
			callBackAds("Video-FinishedClosed");
		
		SetVideoState(VIDEO_STATE.WATCHED);
	}


	public static bool VideoAdAvailable
	{
		get { return Appodeal.isLoaded(Appodeal.REWARDED_VIDEO); }
	}

	
	public void onRewardedVideoLoaded()
	{
		if(callBackAds != null)
			callBackAds("VideoLoaded");
	}
	
	public void onRewardedVideoFailedToLoad()
	{
		DoorsMenu.Instance.Open(true, false, true);

		if(callBackAds != null)
			callBackAds("VideoFailedToLoad");
	}

	public void onRewardedVideoShown()
	{
		// Video mode
		AudioListener.volume = 0f;

		if(callBackAds != null)
			callBackAds("Video-Shown");
	}

	public void onRewardedVideoClosed(bool finished)
	{
		// PC here
		if(Application.isEditor)
		{
			DoorsMenu.Instance.Open(true, false, true);

			_videoFinished = false;

			if(callBackAds != null)
				callBackAds("VideoFinished");
			SetVideoState(VIDEO_STATE.WATCHED);

			return;
		}
		
		
		// Ignores closes that don't follow a ShowVideoAd call.
		if(_videoShowState == -1)
			return;
		
		_videoShowState++;
		// The outcome is settled here or in OnApplicationPause, whichever brings the counter to 2.
		if(_videoShowState == 2)
		{
			_videoShowState = -1;

			// Normal mode
			AudioListener.volume = 1f;
			DoorsMenu.Instance.Open(true, false, true);

			// Set by onRewardedVideoFinished. The reward is granted only if that callback arrived
			// before the sequence completed.
			if(_videoFinished)
			{
				_videoFinished = false;
				if(callBackAds != null)
					callBackAds("VideoFinished");
				SetVideoState(VIDEO_STATE.WATCHED);
			}
			else
			{
				if(callBackAds != null)
					callBackAds("VideoCanceled");
				SetVideoState(VIDEO_STATE.CANCEL);
			}
		}
	}

	public void onRewardedVideoFinished(int amount, string name)
	{
		_videoFinished = true;
	}

	#endregion

	#region BANNER
	// Show Banner
	public void ShowBanner()
	{
		
		if(!adsOn)
			return;
		
		// The first request of the session is absorbed, whether it comes from here or from the
		// init coroutine.
		_bannerShowCount++;
		
		if (_bannerShowCount < 2)
			return;
		Appodeal.show(Appodeal.BANNER_BOTTOM);
	}

	public void HideBanner()
	{
		if(!adsOn)
			return;

		Appodeal.hide(Appodeal.BANNER_BOTTOM);
	}

	public void RemoveAds()
	{
		if(!adsOn)
			return;
		
		// Persisted so that Awake keeps ads off on later launches.
		PlayerPrefs.SetInt("adsOn", -1);
		adsOn = false;
				
		Appodeal.hide(Appodeal.BANNER_BOTTOM);

		if(callBackAds != null)
			callBackAds("Banner-Hide");
	}

	public void onBannerLoaded(bool isPrecache)
	{
		if(callBackAds != null)
			callBackAds("Banner-Loaded");
	}
	
	public void onBannerFailedToLoad()
	{
		if(callBackAds != null)
			callBackAds("Banner-FailedToLoad");
	}
	
	public void onBannerShown()
	{
		if(callBackAds != null)
			callBackAds("Banner-Shown");
	}
	
	public void onBannerClicked()
	{
		if(callBackAds != null)
			callBackAds("Banner-Clicked");
	}

	#endregion

	#region IInterstitialAd implementation

	public void onInterstitialLoaded(bool isPrecache)
	{
		// Called when interstitial was loaded (precache flag shows if loading was called while another interstitial is shown). 
		
	}
	
	public void onInterstitialFailedToLoad()
	{
		// Called when interstitial is failed to load.
		
	}

	public void onInterstitialShown()
	{
		// Called when interstitial is shown.
		AudioListener.volume = 0f;
	}

	public void onInterstitialClosed()
	{
		// Called when interstitial is closed, user finishes interaction with Ad.
		AudioListener.volume = 1f;
	}

	public void onInterstitialClicked()
	{
		// Called when interstitial is clicked. 
		
	}
	#endregion

	#region ADS GIFT SYSTEM
	public void InitAdsSystem()
	{
		// The chosen chest is stored by name and read back with Enum.Parse, which throws if the
		// stored text is not a Chests member.
		if(PlayerPrefs.GetString("WinChestID") == string.Empty)
		{
			winChestID = ManagerGame.Instance.GetRandomChestForAd();

			PlayerPrefs.SetString("WinChestID", winChestID.ToString());
		}
		else
		{
			winChestID = (Chests) System.Enum.Parse(typeof(Chests), PlayerPrefs.GetString("WinChestID"));
		}

		times = ManagerGame.Instance.arrayAdTimes;

		UpdateTimer();
		
	}
	

	private void UpdateTimer()
	{
		// On the very first run the gift is free and opens immediately.
		if(PlayerPrefs.GetInt("FirstGift") == 0)
		{
			PlayerPrefs.SetInt("FirstGift", 1);

			SetGiftType(GIFT_TYPE.FREE);
			SetGiftTime(0);
			return;
		}

		// The gift stays free until CreateFirstGift or CreateNextGift sets FirstGiftTaken.
		bool taken = (PlayerPrefs.GetInt("FirstGiftTaken") == 1) ? true : false;
		if(taken)
		{
			int lastTimeStemp = PlayerPrefs.GetInt("LastGiftCheckTimeStemp");
			System.DateTime currentTime = System.DateTime.Now;
			System.TimeSpan currentStamp = currentTime.Subtract(new System.DateTime(1970, 1, 1, 0, 0, 0));

			// The daily reset point is 04:00 local time today.
			System.DateTime resetTime = new System.DateTime(currentTime.Year, currentTime.Month, currentTime.Day, 4, 0, 0, System.DateTimeKind.Local);
			System.TimeSpan resetStamp = resetTime.Subtract(new System.DateTime(1970, 1, 1, 0, 0, 0));
			
			if(lastTimeStemp == 0)
			{
				indexTime = 0;
			}
			else if(lastTimeStemp < resetStamp.TotalSeconds && resetStamp.TotalSeconds < currentStamp.TotalSeconds)
			{
				indexTime = 0;
			}
			else
			{
				indexTime = PlayerPrefs.GetInt("IndexTime");
				// Every interval in times is used up, so the gift stays unavailable until the next
				// daily reset.
				if(times.Count <= indexTime)
				{
					//Start Again
					PlayerPrefs.SetInt("LastGiftCheckTimeStemp", (int)currentStamp.TotalSeconds);
					SetGiftType(GIFT_TYPE.VIDEO);
					SetGiftTime(-100f);
					return;
				}
			}

			// korrect time
			PlayerPrefs.SetInt("IndexTime", indexTime);
			PlayerPrefs.SetInt("LastGiftCheckTimeStemp", (int)currentStamp.TotalSeconds);

			
			int timeStemp = PlayerPrefs.GetInt("LastGiftTimeStemp");
			int elapsedSec = Common.SecondsElapsed(timeStemp);
			
			SetGiftType(GIFT_TYPE.VIDEO);
			// Remaining time is this step's interval minus the time since the last gift. Example:
			// 600 with 200 elapsed gives a 400-second countdown; a negative result means the gift
			// is open.
			SetGiftTime(times[indexTime] - elapsedSec);
		}
		else
		{
			SetGiftType(GIFT_TYPE.FREE);
			SetGiftTime(0);
		}
	}

	void OnApplicationPause(bool paused)
	{
		// Only a resume counts toward _videoShowState; the pause branch does nothing.
		if(paused)
		{
		}
		else
		{
			// to handle video ad
			if(_videoShowState != -1)
			{
				_videoShowState++;
				if(_videoShowState == 2)
				{
					_videoShowState = -1;

					// Normal mode
					AudioListener.volume = 1f;
					DoorsMenu.Instance.Open(true, true, true);

					if(_videoFinished)
					{
						_videoFinished = false;
						if(callBackAds != null)
							callBackAds("VideoFinished");
						SetVideoState(VIDEO_STATE.WATCHED);
					}
					else
					{
						if(callBackAds != null)
							callBackAds("VideoCanceled");
						SetVideoState(VIDEO_STATE.CANCEL);
					}
				}
			}


			// gift system
			UpdateTimer();


		}
	}

	public VIDEO_STATE videoState;

	/// <summary>
	/// Only WATCHED has any effect, and a repeated state is ignored. Resetting to NONE after the
	/// reward lets the next WATCHED grant again.
	/// </summary>
	void SetVideoState(VIDEO_STATE vState)
	{
		if(videoState == vState)
			return;
		
		
		videoState = vState;
		if(videoState == VIDEO_STATE.NONE)
			return;
		if(videoState == VIDEO_STATE.CANCEL)
			return;
		if(videoState == VIDEO_STATE.ERROR)
			return;
		
		if(videoState == VIDEO_STATE.WATCHED)
		{	
			// Either way the chest is added first, then shown through PanelsManager if present,
			// otherwise through CanvasPanels.
			if(PanelsManager.Instance != null)
			{
				ManagerGame.Instance.Player.AddChestForAds(winChestID);
				PanelsManager.Instance.OpenLastChest();
			}
			else
			{
				ManagerGame.Instance.Player.AddChestForAds(winChestID);
				CanvasPanels.Instance.Panel_OpenChest.Activate(ManagerGame.Instance.Player.GetLastChest());
			}
			
			CreateNextGift();
			videoState = VIDEO_STATE.NONE;
		}
	}

	/// <summary>
	/// Stamps the gift time and advances indexTime. Past the end of times the gift becomes
	/// unavailable; otherwise a new chest is picked and the countdown is set to that step's
	/// interval.
	/// </summary>
	public void CreateNextGift()
	{
		PlayerPrefs.SetInt("FirstGiftTaken", 1);
		// re-store the current timestamp
		PlayerPrefs.SetInt("LastGiftTimeStemp", Common.TimeCurrent());

		indexTime ++;
		PlayerPrefs.SetInt("IndexTime", indexTime);

		if(times.Count <= indexTime)
		{
			SetGiftType(GIFT_TYPE.VIDEO);
			SetGiftTime(-100f);
			SetGiftState(GIFT_STATE.NOT_AVAILABLE);

			return;
		}

		winChestID = ManagerGame.Instance.GetRandomChestForAd();
		PlayerPrefs.SetString("WinChestID", winChestID.ToString());

		SetGiftTime(times[indexTime]);
		SetGiftType(GIFT_TYPE.VIDEO);

		if(CallBackUpdateState != null)
			CallBackUpdateState();


	}

	/// <summary>
	/// Starts the video-gift cycle at index 0 and stores the check stamp, so UpdateTimer's
	/// daily-reset test has a baseline.
	/// </summary>
	public void CreateFirstGift()
	{
		PlayerPrefs.SetInt("FirstGiftTaken", 1);
		// re-store the current timestamp
		PlayerPrefs.SetInt("LastGiftTimeStemp", Common.TimeCurrent());
		// The first gift starts the daily checks of UpdateTimer.
		PlayerPrefs.SetInt("LastGiftCheckTimeStemp", (int) System.DateTime.Now.Subtract(new System.DateTime(1970, 1, 1, 0, 0, 0)).TotalSeconds);

		indexTime = 0;
		winChestID = ManagerGame.Instance.GetRandomChestForAd();
		PlayerPrefs.SetString("WinChestID", winChestID.ToString());

		SetGiftTime(times[indexTime]);
		SetGiftType(GIFT_TYPE.VIDEO);

		PlayerPrefs.SetInt("IndexTime", indexTime);

		if(CallBackUpdateState != null)
			CallBackUpdateState();

	} 

	/// <summary>
	/// Formats as zero-padded HH:MM:SS from the TimeSpan components; whole days are dropped.
	/// Example: 3725 gives "01:02:05".
	/// </summary>
	string FormatSeconds(float time)
	{
		System.TimeSpan t = System.TimeSpan.FromSeconds(time);
		
		string formatted = ((t.Hours > 9) ? t.Hours.ToString() : "0" + t.Hours) + ":" +
			((t.Minutes > 9) ? t.Minutes.ToString() : "0" + t.Minutes) + ":" +
				((t.Seconds > 9) ? t.Seconds.ToString() : "0" + t.Seconds)
				;
		return formatted;
	}

	/// <summary>
	/// Listeners are notified only on a real change.
	/// </summary>
	public void SetGiftType(GIFT_TYPE gType)
	{
		if(giftType == gType)
			return;

		giftType = gType;

		if(CallBackUpdateState != null)
			CallBackUpdateState();
		
	}

	public void SetGiftState(GIFT_STATE gState)
	{
		if(giftState == gState)
			return;
		
		giftState = gState;

		if(CallBackUpdateState != null)
			CallBackUpdateState();
	}

	/// <summary>
	/// Exactly -100 means not available, zero or below means open, and anything else is a
	/// countdown. If the state is unchanged it returns early, so Update refreshes the countdown
	/// text.
	/// </summary>
	public void SetGiftTime(float time)
	{
		_timeValue = time;

		GIFT_STATE state = GIFT_STATE.NONE;

		if(_timeValue == -100f)
		{
			state = GIFT_STATE.NOT_AVAILABLE;
		}
		else if(_timeValue <= 0)
		{
			state = GIFT_STATE.OPENED;
		}
		else
		{
			state = GIFT_STATE.COUNT_DOWN;
		}

		if(giftState == state)
			return;

		SetGiftState(state);

		// Set Ads UI
		if(giftState == GIFT_STATE.COUNT_DOWN)
		{
			AdsText = FormatSeconds(_timeValue);
		}
		else if(giftState == GIFT_STATE.OPENED)
		{
			// Zeroing the value stops Update from counting further.
			_timeValue = 0;
			AdsText = "OPEN";
		}
		else if(giftState == GIFT_STATE.NOT_AVAILABLE)
		{
			_timeValue = 0;
			AdsText = "NOT AVAILABLE";
		}
		
	}

	/// <summary>
	/// Ticks the countdown every frame, so the switch to OPENED happens in the frame where the
	/// value reaches zero.
	/// </summary>
	void Update()
	{
		if(0f < _timeValue)
		{
			SetGiftTime(_timeValue - Time.deltaTime);

			if(giftState == GIFT_STATE.COUNT_DOWN)
			{
				AdsText = FormatSeconds(_timeValue);
			}
			
		}
	}
	#endregion
}
