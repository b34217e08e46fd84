/*
 * Shows a one-time hint about locations. Show schedules the hint only when its PlayerPrefs flag is
 * unset, the tutorial is done and Manager.FirstLoad is false. The sequence waits 10 seconds, fades
 * the panel in, and 2 seconds later allows hiding. Update then hides it on the next mouse press,
 * and Hide fades it out and deactivates it.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class LocationNotification : MonoBehaviour
{
    private static LocationNotification _instance;

    public static LocationNotification Instance { get { return _instance; } }

    public CanvasGroup canvasGroup;

    private Sequence _sequence;
    private bool _active;
    private bool _canHide;

    private void Awake()
    {
        _instance = this;

        gameObject.SetActive(false);
        canvasGroup.alpha = 0;
        _active = false;

    }

    public void Show()
    {
        // PlayerPrefs.GetInt returns 0 for a missing key, so this check passes until PanelTab
        // stores 1 when the locations tab is opened.
        if (PlayerPrefs.GetInt("LocationNotification") == 0 && !Manager.FirstLoad && PlayerPrefs.GetInt("TutorialDone") == 1)
        {
            _active = true;
            _canHide = false;

            // Setting FirstLoad here stops any later Show call from queueing a second sequence.
            Manager.FirstLoad = true;
            _sequence = DOTween.Sequence();
            _sequence.AppendInterval(10);
            _sequence.AppendCallback(() =>
            {
                gameObject.SetActive(true);
            });
            _sequence.Append(canvasGroup.DOFade(1, 0.2f));
            _sequence.AppendInterval(2);
            _sequence.AppendCallback(() =>
            {
                _canHide = true;
            });
        }
    }

    public void Hide()
    {
        if (!_active)
        {
            return;
        }

        _active = false;

        if (Manager.FirstLoad && _sequence != null)
        {
            // Killing the show sequence drops any pending fade-in, so a Hide during the 10-second
            // wait keeps the panel from ever appearing.
            _sequence.Kill();

            _sequence = DOTween.Sequence();
            _sequence.Append(canvasGroup.DOFade(0, 0.2f));
            _sequence.AppendCallback(() =>
            {
                _sequence = null;
                gameObject.SetActive(false);
            });
        }
    }

    private void Update()
    {
        if (_active && _canHide)
        {
            if (Input.GetMouseButtonDown(0))
            {
                Hide();
            }
        }
    }
}
