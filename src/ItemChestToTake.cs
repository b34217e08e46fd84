/*
 * Shows a chest sprite that scrolls left with the game until it is awarded, then flies it toward a
 * target and reports back. SetChest activates the object, picks the sprite from the chest ID and
 * marks it as holding a chest. EnterFrame is meant to be called every frame to move it.
 * AnimateAward or AnimateAwardTask clear that mark and run a tween. When the tween ends, it
 * refreshes the chest count, hides the object and passes itself to the callback set through
 * SetCallback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ItemChestToTake : MonoBehaviour {
    public SpriteRenderer spriteRenderer;    

    float _xValue = 0;
    bool _hasChest = false;
    Action<ItemChestToTake> _callBackFinish;
    /// <summary>
    /// As an iterator, the body runs only when enumerated, so the callback is stored only once this
    /// is stepped, for example by StartCoroutine.
    /// </summary>
    public IEnumerator SetCallback(Action<ItemChestToTake> callBackFinish) {
        _callBackFinish = callBackFinish;
        yield return null;
    }
    public void RemoveCallBack() {
        _callBackFinish = null;
    }
    public void SetChest(Chests chestID, float xValue) {
        gameObject.SetActive(true);
        spriteRenderer.sprite = ManagerResources.Instance.GetSprite_Chest("chest_" + ManagerGame.Instance.ChestIDToIndex(chestID));

        _xValue = xValue;
        transform.localScale = Vector3.one;
        transform.localPosition = new Vector3(_xValue, ManagerParams.YValue, 10);
        _hasChest = true;
    }

    public void SetChest(Chests chestID, Vector3 positionFrom) {
        gameObject.SetActive(true);
        spriteRenderer.sprite = ManagerResources.Instance.GetSprite_Chest("chest_" + ManagerGame.Instance.ChestIDToIndex(chestID));

        // This overload shifts the sprite child down by 0.6 units, which the x-based overload
        // leaves as it is.
        spriteRenderer.transform.localPosition = new Vector3(0, -0.6f, 0);        
        transform.localScale = Vector3.one;
        transform.localPosition = positionFrom;
        _hasChest = true;
    }

    public void AnimateAwardTask(Vector3 positionTo) {
        ManagerSounds.PlayEffect("fx_success1");
        // HasChest reports false for the whole flight, not just after it ends.
        _hasChest = false;

        // Stops tweens still running on this transform so they do not fight the new sequence.
        transform.DOKill();
        Sequence sequence = DOTween.Sequence();
        // From 0 s it grows to 2x in 0.35 s while moving to the parent's origin over 0.6 s. At 0.6
        // s it shrinks to 0.4x and moves to positionTo, ending at 1.2 s.
        sequence.Insert(0f, transform.DOScale(2f, 0.35f));
        sequence.Insert(0f, transform.DOLocalMove(new Vector3(0, 0, 0), 0.6f));
        sequence.Insert(0.6f, transform.DOScale(0.4f, 0.6f));
        sequence.Insert(0.6f, transform.DOLocalMove(positionTo, 0.6f));
        sequence.OnComplete(() => {
            PanelChestsButton.Instance.UpdateChestCount();
            Hide();
            if (_callBackFinish != null) {
                _callBackFinish(this);
            }
        });
    }

    public void AnimateAward(Vector3 positionTo) {
        ManagerSounds.PlayEffect("fx_success1");
        _hasChest = false;

        transform.DOKill();
        Sequence sequence = DOTween.Sequence();
        sequence.Insert(0f, transform.DOScale(2f, 0.35f));
        // Unlike AnimateAwardTask, the first leg aims at the camera's world x and y at z 0.
        sequence.Insert(0f, transform.DOMove(new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y, 0), 0.6f));
        sequence.Insert(0.6f, transform.DOScale(0.4f, 0.6f));              
        sequence.Insert(0.6f, transform.DOLocalMove(positionTo, 0.6f));        
        sequence.OnComplete(() => {
            PanelChestsButton.Instance.UpdateChestCount();
            Hide();
            if (_callBackFinish != null) {
                _callBackFinish(this);
            }
        });
    }
    public void EnterFrame() {
        // With a speed of 5 and a deltaTime of 0.02, the chest moves 0.1 units left this frame.
        var deltaX = SceneGame.GameSpeed * Time.deltaTime;
        transform.localPosition = new Vector3(transform.localPosition.x - deltaX, transform.localPosition.y, transform.localPosition.z);
    }
    public bool HasChest {
        get {
            return _hasChest;
        }
    }

    public void Hide() {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Destroys the GameObject, where Hide only deactivates it.
    /// </summary>
    public void Clear() {
        _callBackFinish = null;
        _hasChest = false;
        Destroy(this.gameObject);
    }

}
