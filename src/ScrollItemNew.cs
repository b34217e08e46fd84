/*
 * A standalone MonoBehaviour copy of the scroll-card behaviour, not derived from ScrollItem. It
 * hides itself outside a horizontal window around the scene and plays a 0.6-second level-up
 * particle burst while setting the extra-level indicator. CheckEnable acts only when called, and
 * UpdateUI is an empty virtual hook.
 */
using DG.Tweening;
using UnityEngine;

public class ScrollItemNew : MonoBehaviour
{
    [SerializeField]
    private IndicatorLevelExtra Indicator_LevelExtra;
    [SerializeField]
    private GameObject GO_LevelUpParticles;

    protected bool _active;
    private Coroutine _coroutine;

    private void Awake()
    {
        // _active is set to match SetActive(true), so CheckEnable starts from a known state and
        // disables the card at once if it starts outside the window.
        _active = true;
        gameObject.SetActive(true);
        CheckEnable();
    }

    public virtual void UpdateUI() { }

    public void UpdateLevels(int level)
    {
        // The pending hide from an earlier burst is cancelled so it cannot cut a new burst short.
        if (_coroutine != null)
            ManagerTime.Instance.StopCoroutine(_coroutine);

        GO_LevelUpParticles.SetActive(false);
        GO_LevelUpParticles.SetActive(true);
        _coroutine = ManagerTime.Instance.Delay(0.6f, () => {
            GO_LevelUpParticles.gameObject.SetActive(false);
        });

        Indicator_LevelExtra.SetExtraLevel(level);
    }


    public void CheckEnable()
    {
        // The card stays active for x between -1.5 and 1.2 scene widths; with a width of 20 that
        // is -30 to 24.
        float minX = -ManagerParams.SceneWidth * 1.5f;
        float maxX = ManagerParams.SceneWidth * 1.2f;

        if (transform.position.x < minX || maxX < transform.position.x)
        {
            if (_active)
            {
                _active = false;
                gameObject.SetActive(false);
            }
        }
        else
        {
            if (!_active)
            {
                _active = true;
                gameObject.SetActive(true);
            }
        }

    }
}
