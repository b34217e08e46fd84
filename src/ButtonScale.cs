/*
 * Gives a UI element press feedback. Pointer down grows its uniform scale by scaleTotal over
 * scaleTime, release or exit shrinks it back over scaleBackTime, and a click invokes onClick.
 * _touchDown pairs each press with one release or exit. A single coroutine drives the scale, and
 * each handler stops it before starting the next one. Enable toggles every handler and the Image's
 * raycast target together.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.EventSystems;
using UnityEngine.Events;

public class ButtonScale : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler, IPointerClickHandler
{
    public Button.ButtonClickedEvent onClick;

    private Image _imageInteraction;

    public float scaleTotal = 0.2f;
    public float scaleTime = 0.1f;
    public float scaleBackTime = 0.1f;

    /// <summary>
    /// _scaleAmount is the extra scale on top of _scaleFrom and is kept between 0 and scaleTotal.
    /// </summary>
    float _scaleAmount;
    float _scaleFrom;
    bool _touchDown;

    public bool buttonEnabled = true;

    Transform _tr;

    /// <summary>
    /// Each new coroutine continues from the current _scaleAmount, so reversing mid-animation has
    /// no jump.
    /// </summary>
    Coroutine _coroutine;


    //--------------------------------------------------------------------------
    void Start()
    {
        // Enable calls made before Start find no Image, so buttonEnabled is applied to it here.
        _imageInteraction = GetComponent<Image>();

        if (_imageInteraction != null)
        {
            _imageInteraction.raycastTarget = buttonEnabled;
        }

        // The base scale is read from y only and applied to all three axes.
        _scaleFrom = transform.localScale.y;
        _scaleAmount = 0;

        _tr = gameObject.transform;

        _coroutine = null;
    }

    //--------------------------------------------------------------------------
    public void Enable(bool bl)
    {
        buttonEnabled = bl;

        if (_imageInteraction != null)
        {
            _imageInteraction.raycastTarget = buttonEnabled;
        }
    }

    //--------------------------------------------------------------------------
    public void OnPointerDown(PointerEventData eventData)
    {
        if (!buttonEnabled)
            return;


        if (_touchDown)
            return;

        _touchDown = true;

        if(_coroutine!=null)
        {
            StopCoroutine(_coroutine);
            _coroutine = null;
        }

        _coroutine = StartCoroutine(ScaleTo());
    }

    //--------------------------------------------------------------------------
    public void OnPointerUp(PointerEventData eventData)
    {
        if (!buttonEnabled)
            return;

        if (!_touchDown)
            return;

        _touchDown = false;

        if (_coroutine != null)
        {
            StopCoroutine(_coroutine);
            _coroutine = null;
        }

        _coroutine = StartCoroutine(ScaleBack());
    }

    //--------------------------------------------------------------------------
    public void OnPointerClick(PointerEventData eventData)
    {
        if (!buttonEnabled)
            return;


            // A click does not check _touchDown, so it fires regardless of the scale animation.
            onClick.Invoke();
    }

    //--------------------------------------------------------------------------
    public void OnPointerExit(PointerEventData eventData)
    {
        if (!buttonEnabled)
            return;

        if (!_touchDown)
            return;

        _touchDown = false;

        if (_coroutine != null)
        {
            StopCoroutine(_coroutine);
            _coroutine = null;
        }

        _coroutine = StartCoroutine(ScaleBack());
    }

    //--------------------------------------------------------------------------
    IEnumerator ScaleTo()
    {
        while(true)
        {
            // Example: scaleTotal 0.2, scaleTime 0.1 and 0.02 s frames add 0.04 per frame,
            // reaching 1.2 from a base of 1 after five frames. A scaleTime of 0 gives an infinite
            // step, which clamps on the first frame.
            _scaleAmount += scaleTotal * (Time.deltaTime / scaleTime);

            if(_scaleAmount >= scaleTotal)
            {
                _scaleAmount = scaleTotal;
                _tr.localScale = Vector3.one * (_scaleFrom + _scaleAmount);

                _coroutine = null;

                yield break;
            }
            else
                _tr.localScale = Vector3.one * (_scaleFrom + _scaleAmount);


            yield return null;
        }
    }

    //--------------------------------------------------------------------------
    IEnumerator ScaleBack()
    {
        while (true)
        {
            // Shrinks at the same rate rule using scaleBackTime; a release during growth starts
            // from the current amount.
            _scaleAmount -= scaleTotal * (Time.deltaTime / scaleBackTime);

            if (_scaleAmount <= 0)
            {
                _scaleAmount = 0;
                _tr.localScale = Vector3.one * _scaleFrom;

                _coroutine = null;

                yield break;
            }
            else
                _tr.localScale = Vector3.one * (_scaleFrom + _scaleAmount);


            yield return null;
        }
    }

    IEnumerator EnableButton()
    {

        yield return new WaitForSeconds( 1 );
        Enable(true);
    }

}
