/*
 * Persistent singleton that survives scene loads. At startup it clears FirstLoad, sets up DOTween
 * with room for 200 tweens and 10 sequences, and turns off Unity logging.
 */
using UnityEngine;

using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

public class Manager : MonoBehaviour
{
    // INSTANCE MODULE
    private static Manager _instance = null;
    public static Manager Instance { get {return _instance; } }

    // STATIC VARIABLE MODULE
    public static bool FirstLoad;

    // MONO MODULE
    void Awake()
    {
        // If another copy already exists, this one destroys its whole GameObject, so only the
        // first instance stays alive and keeps running.
        if (_instance != null && _instance != this)
        {
            Destroy(this.gameObject);
            return;
        }
        _instance = this;
        DontDestroyOnLoad(this.gameObject);

        FirstLoad = false;

        DOTween.Init(true, true, LogBehaviour.Verbose).SetCapacity(200, 10);

        Debug.unityLogger.logEnabled = false;
    }

    void Start()
    {
        
    }
}
