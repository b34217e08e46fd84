/*
 * Shows a "+N" extra-level badge, visible only while N is above zero. It also plays a particle
 * burst for 0.6 seconds, timed through ManagerTime and cancelling the previous timer so that
 * repeated bursts restart.
 */
using UnityEngine;
using UnityEngine.UI;

public class IndicatorLevelExtra : MonoBehaviour
{
    [SerializeField]
    private Text Text_LevelExtra;
    [SerializeField]
    private GameObject GO_Particles;

    private Coroutine _coroutine;

    public void SetExtraLevel(int level)
    {
        Text_LevelExtra.text = "+" + level;
        gameObject.SetActive(level > 0 ? true : false);
    }

    public void AnimateParticles()
    {
        if (_coroutine != null)
        {
            ManagerTime.Instance.StopCoroutine(_coroutine);
        }

        GO_Particles.SetActive(false);
        GO_Particles.SetActive(true);

        _coroutine = ManagerTime.Instance.Delay(0.6f, () =>
        {
            GO_Particles.SetActive(false);
        });
    }
}
