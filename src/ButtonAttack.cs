/*
 * Hold-to-attack button: pointer down reports 1 through CallBackAttack and grows the button, while
 * pointer up or leaving it reports 0 and shrinks it back. _touchDown limits each press to one 1
 * and one 0. Only one scale coroutine runs at a time, and each starts from the current
 * _scaleAmount, so a reversed press animates smoothly from where it was. A looping glow hint shows
 * until the first press, which is remembered in PlayerPrefs under Attacked.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections;
using System;
using TMPro;
using UnityEngine.Events;
using UnityEngine.UI;
using DG.Tweening;

public class ButtonAttack : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler
{
    public Image IMG_GLow;

    public float scaleTotal = 0.2f;
    public float scaleTime = 0.1f;
    public float scaleBackTime = 0.1f;

    Image _imageInteraction;

    /// <summary>
    /// _scaleAmount is the extra scale added on top of _scaleFrom, kept between 0 and scaleTotal.
    /// </summary>
    float _scaleAmount;
    float _scaleFrom;

    public bool buttonEnabled = true;

    bool _touchDown;

    Transform _tr;

    Coroutine _coroutine;

    public System.Action<int> CallBackAttack;

    bool _glowOn;
    Sequence _glowSequence;

    void Start()
    {
        _imageInteraction = GetComponent<Image>();

        if (_imageInteraction != null)
        {
            _imageInteraction.raycastTarget = buttonEnabled;
        }

        // The y scale is taken as the rest size and applied uniformly to all axes.
        _scaleFrom = transform.localScale.y;
        _scaleAmount = 0f;

        _tr = gameObject.transform;
        _coroutine = null;

        _glowSequence = null;
        IMG_GLow.gameObject.SetActive(false);
        _glowOn = false;
    }

    public void TryToActivateGlow()
    {
        // GetInt returns 0 when the key was never set, so the glow shows until a first press
        // stores 1.
        int attacked = PlayerPrefs.GetInt("Attacked");

        if(attacked == 0)
        {
            _glowOn = true;
            IMG_GLow.gameObject.SetActive(true);
            IMG_GLow.color = new Color(1f, 1f, 1f, 0.3f);
            // Loop: fade to full over 0.7 s, hold 0.2 s, fade out over 0.7 s, wait 0.1 s, repeated
            // without end by SetLoops(-1).
            _glowSequence = DOTween.Sequence();
            _glowSequence.Append(IMG_GLow.DOFade(1f, 0.7f));
            _glowSequence.AppendInterval(0.2f);
            _glowSequence.Append(IMG_GLow.DOFade(0f, 0.7f));
            _glowSequence.AppendInterval(0.1f);
            _glowSequence.SetLoops(-1);
        }
        else
        {
            _glowSequence = null;
            IMG_GLow.gameObject.SetActive(false);
            _glowOn = false;
        }
    }

    public void Enable(bool bl)
    {
        buttonEnabled = bl;

        if (_imageInteraction != null)
        {
            _imageInteraction.raycastTarget = buttonEnabled;
        }

        // Reports released and drops the held state and its enlarged scale, so no press lingers
        // into the next one; CallBackAttack must be assigned.
        CallBackAttack(0);
        _touchDown = false;
        if (_coroutine != null)
        {
            StopCoroutine(_coroutine);
            _coroutine = null;
        }
        if (0f < _scaleAmount)
        {
            _scaleAmount = 0f;
            _tr.localScale = Vector3.one * _scaleFrom;
        }

        // Disabling also deactivates the GameObject, which halts any coroutine it runs.
        gameObject.SetActive(bl);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (!buttonEnabled)
            return;

        // Ignores repeated downs while already held, so a held press sends 1 only once.
        if (_touchDown)
            return;

        if (_glowOn)
        {
            _glowOn = false;
            IMG_GLow.gameObject.SetActive(false);
            PlayerPrefs.SetInt("Attacked", 1);
            _glowSequence.Kill();
        }

        CallBackAttack(1);

        _touchDown = true;

        if (_coroutine != null)
        {
            StopCoroutine(_coroutine);
            _coroutine = null;
        }
        _coroutine = StartCoroutine(ScaleTo());
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (!buttonEnabled)
            return;

        if (!_touchDown)
            return;

        CallBackAttack(0);

        _touchDown = false;
        if (_coroutine != null)
        {
            StopCoroutine(_coroutine);
            _coroutine = null;
        }
        _coroutine = StartCoroutine(ScaleBack());
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (!buttonEnabled)
            return;

        if (!_touchDown)
            return;

        // Dragging off the button ends the press like a release, and a later pointer up is then
        // ignored because _touchDown is false.
        _touchDown = false;
        if (_coroutine != null)
        {
            StopCoroutine(_coroutine);
            _coroutine = null;
        }

        CallBackAttack(0);

        _coroutine = StartCoroutine(ScaleBack());
    }


    IEnumerator ScaleTo()
    {
        while(true)
        {
            // Grows by scaleTotal per scaleTime seconds: with 0.2, 0.1 and 0.02 s frames, each
            // frame adds 0.04 and the top is reached after five frames.
            _scaleAmount += scaleTotal * (Time.deltaTime / scaleTime);
            if(scaleTotal <= _scaleAmount)
            {
                _scaleAmount = scaleTotal;
                _tr.localScale = Vector3.one * (_scaleFrom + _scaleAmount);
                _coroutine = null;
                yield break;
            }
            _tr.localScale = Vector3.one * (_scaleFrom + _scaleAmount);
            yield return null;
        }
    }

    IEnumerator ScaleBack()
    {
        while (true)
        {
            // Shrinks at scaleTotal per scaleBackTime seconds, starting from whatever amount
            // ScaleTo reached.
            _scaleAmount -= scaleTotal * (Time.deltaTime / scaleBackTime);
            if (_scaleAmount <= 0f)
            {
                _scaleAmount = 0f;
                _tr.localScale = Vector3.one * _scaleFrom;
                _coroutine = null;
                yield break;
            }
            _tr.localScale = Vector3.one * (_scaleFrom + _scaleAmount);
            yield return null;
        }
    }

    IEnumerator EnableButton()
    {
        yield return new WaitForSeconds(1f);

        Enable(true);
    }
}
