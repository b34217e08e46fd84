/*
 * Sends GameAnalytics events for play-time milestones, tutorials, level progression, resources,
 * purchases and chests. Update adds to a total timer every frame, and to a gameplay timer while
 * the current scene is GAME. Each timer is checked against the shared milestone list built in
 * Start and emits a design event when it crosses one. The static Analytics_ methods do nothing
 * unless isOn is set; the tutorial methods use the singleton's fields, so they need Awake to have
 * run.
 */
using System.Collections.Generic;
using UnityEngine;
using GameAnalyticsSDK;

public class ManagerAnalytics : MonoBehaviour 
{
    // STATIC
    public static bool isOn = false;

    // INSTANCE
    private static ManagerAnalytics _instance;
    public static ManagerAnalytics Instance{ get{ return _instance; } }

    // MEMBER
    private float _tutorialTime;
    private bool _tutorialMode;

    
    private float _timeValueTotal;
    private int _timeValueTotalTargetIndex;
    
    private float _timeValueGame;
    private int _timeValueGameTargetIndex;

    /// <summary>
    /// Milestones in seconds: 1, 2, 3, 5, then every 5 minutes up to 35, extended by 300 seconds as
    /// they are reached.
    /// </summary>
    private List<float> _arrayTimes;
    /// <summary>
    /// Static, so the choice made in Analytics_DisplayUpgradeTutorial also labels the later Start
    /// and Complete events.
    /// </summary>
    private static bool _optionalTutorial;

    #region MONO

    void Awake()
    {
        if(_instance == null)
        {
            _instance = this;
        }
        // Set by every Awake, including on instances that did not become the singleton.
        isOn = true;
    }
    // Use this for initialization
    void Start ()
    {
        _arrayTimes = new List<float>();
        _arrayTimes.Add(1f);
        _arrayTimes.Add(2f);
        _arrayTimes.Add(3f);
        _arrayTimes.Add(5f);
        _arrayTimes.Add(10f);
        _arrayTimes.Add(15f);
        _arrayTimes.Add(20f);
        _arrayTimes.Add(25f);
        _arrayTimes.Add(30f);
        _arrayTimes.Add(35f);

        for(int i = 0; i < _arrayTimes.Count; i++)
        {
            _arrayTimes[i] *= 60f; // minutes to seconds
        }

        _timeValueTotal = 0;
        _timeValueTotalTargetIndex = 0;

        _timeValueGame = 0;
        _timeValueGameTargetIndex = 0;
    }

    // Update is called once per frame
    void Update ()
    {
        if(!isOn)
            return;

        _timeValueTotal += Time.deltaTime;
        // At most one milestone is counted per frame. Example: at 60 seconds index 0 moves to 1,
        // and "playTime:total:01_m" is sent.
        if(_arrayTimes[_timeValueTotalTargetIndex] <= _timeValueTotal)
        {
            _timeValueTotalTargetIndex++;
            if(_arrayTimes.Count <= _timeValueTotalTargetIndex)
            {
                // Both timers share this list, so whichever reaches the end first appends the next
                // value. After 35 minutes the next milestones are 40, 45, and so on.
                _arrayTimes.Add(_arrayTimes[_arrayTimes.Count - 1] + 300);
            }

            // Reports the milestone just crossed, at index minus 1, converted to whole minutes.
            int minutes = (int)(_arrayTimes[_timeValueTotalTargetIndex - 1] / 60);

            GameAnalytics.NewDesignEvent("playTime:total:" + IntToString(minutes) + "_m");
        }

        if(ManagerApp.currentSceneID == AppScene.GAME)
        {
            _timeValueGame += Time.deltaTime;
            // The same milestone logic as the total timer, counted only while in the GAME scene.
            if(_arrayTimes[_timeValueGameTargetIndex] <= _timeValueGame)
            {
                _timeValueGameTargetIndex++;
                if(_arrayTimes.Count <= _timeValueGameTargetIndex)
                {
                    _arrayTimes.Add(_arrayTimes[_arrayTimes.Count - 1] + 300);
                }

                int minutes = (int)(_arrayTimes[_timeValueGameTargetIndex - 1] / 60);

                GameAnalytics.NewDesignEvent("playTime:gameplay:" + IntToString(minutes) + "_m");
            }
        }
        
        

        //tutorial
        if(_tutorialMode)
        {
            _tutorialTime += Time.deltaTime;
        }
    }
    #endregion

    /// <summary>
    /// Pads single-character results with a leading zero: 5 gives "05", 120 stays "120", and -5
    /// stays "-5".
    /// </summary>
    public static string IntToString(int value)
    {
        string str = value.ToString();
        if(str.Length == 1)
            str = "0" + str;

        return str;
    }

    #region fuctions

    public static void Analytics_StartTutorial()
    {
        if(!isOn)
            return;
        
        // Resets the tutorial timer, which Update then advances while _tutorialMode is true.
        _instance._tutorialMode = true;
        _instance._tutorialTime = 0;

        GameAnalytics.NewDesignEvent("Tutorial:Started");
    }

    public static void Analytics_FinishTutorial()
    {
        if(!isOn)
            return;
        
        _instance._tutorialMode = false;

        // Reports the tutorial duration in whole, zero-padded seconds.
        GameAnalytics.NewDesignEvent("Tutorial:Passed:" + IntToString((int)_instance._tutorialTime));
    }

    public static void Analytics_DisplayUpgradeTutorial(bool optional)
    {
        if(!isOn)
            return;
        
        _optionalTutorial = optional;
        if(optional)
            GameAnalytics.NewDesignEvent("UpgradeTutorial:Displayed:Optional");
        else
            GameAnalytics.NewDesignEvent("UpgradeTutorial:Displayed:Mandatory");
    }

    public static void Analytics_StartUpgradeTutorial()
    {
        if(!isOn)
            return;
        
        if(_optionalTutorial)
            GameAnalytics.NewDesignEvent("UpgradeTutorial:Started:Optional");
        else
            GameAnalytics.NewDesignEvent("UpgradeTutorial:Started:Mandatory");
    }

    public static void Analytics_CompleteUpgradeTutorial()
    {
        if(!isOn)
            return;
        
        if(_optionalTutorial)
            GameAnalytics.NewDesignEvent("UpgradeTutorial:Completed:Optional");
        else
            GameAnalytics.NewDesignEvent("UpgradeTutorial:Completed:Mandatory");
    }

    public static void Analytics_SetDimention1(string dimention)
    {
        if(!isOn)
            return;
        
        // Prefixes the value with "v_" before storing it as dimension 1.
        GameAnalytics.SetCustomDimension01("v_" + dimention);
    }

    public static void Analytics_SetDimention2(string dimention)
    {
        if(!isOn)
            return;
        
        GameAnalytics.SetCustomDimension02(dimention);
    }

    public static void Analytics_NewBusinessEvent(string isoCurrencyCode , int localizedPrice , string itemType , string itemID , string cardType , string receipt)
    {
        if(!isOn)
            return;
        
        // Passes an empty string as the last argument to the Google Play business event call.
        GameAnalytics.NewBusinessEventGooglePlay(isoCurrencyCode , localizedPrice , itemType , itemID , cardType , receipt , string.Empty);
    }

    public static void Analytics_ChestGained(string ChestID , string by)
    {
        if(!isOn)
            return;
        
        // Sends the same gain twice with the two parts in opposite order.
        GameAnalytics.NewDesignEvent("chestGained:" + by + ":" + ChestID);
        GameAnalytics.NewDesignEvent("chestGained:" + ChestID + ":" + by);
        
    }

    //level progression
    public static void Analytics_ProgressionStart(int level)
    {
        if(!isOn)
            return;
        
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Start , "Level_" + IntToString(level));
        
    }

    public static void Analytics_ProgressionFail(int level , int percent)
    {
        if(!isOn)
            return;
        
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Fail , "Level_" + IntToString(level) , percent);
    }

    public static void Analytics_ProgressionComplete(int level , int value)
    {
        if(!isOn)
            return;
        
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete , "Level_" + IntToString(level) , value);
    }

    // resources
    public static void Analytics_ResourceAdd(string resouce , int amount , string from , string itemID)
    {
        if(!isOn)
            return;
        
        GameAnalytics.NewResourceEvent(GAResourceFlowType.Source , resouce , amount , from , itemID);
    }

    public static void Analytics_ResourceRemove(string resouce, int amount, string from, string itemID)
    {
        if(!isOn)
            return;
        
        GameAnalytics.NewResourceEvent(GAResourceFlowType.Sink , resouce , amount , from , itemID);
    }

    public static void Analytics_NewDesignEvent(string value)
    {
        if(!isOn)
            return;
        
        GameAnalytics.NewDesignEvent(value);
    }

    public static void Analytics_StartQuiz()
    {
        if(!isOn)
            return;
        
        // The quiz is reported as level "Level_00", the same name Analytics_ProgressionStart(0)
        // produces.
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Start , "Level_00");
    }

    public static void Analytics_CompleteQuiz()
    {
        if(!isOn)
            return;
        
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete , "Level_00");
    }
    #endregion
}
