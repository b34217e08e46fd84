/*
 * Shows a wand as a dark or a light sprite, and with a Wands.None id every method but
 * SetToPosition returns at once. SetState chooses which child's SpriteRenderer _sprite refers to,
 * so Show, Activate and FadeOut act on the sprite it last chose.
 */
using UnityEngine;
using DG.Tweening;

public class ItemWand : MonoBehaviour
{
    public Wands wandID;
    public WandState wandState;

    public Transform PointTarget;
    public GameObject Wand_Dark;
    public GameObject Wand_Light;
    public SpriteRenderer _sprite;

    public void SetState(WandState wandState)
    {
        this.wandState = wandState;
        if(wandID == Wands.None)
        {
            return;
        }

        // Only the light child is switched on or off; Wand_Dark's active state is left as it is.
        if(this.wandState == WandState.DARK)
        {
            Wand_Light.SetActive(false);
            _sprite = Wand_Dark.GetComponent<SpriteRenderer>();
        }
        else
        {
            Wand_Light.SetActive(true);
            _sprite = Wand_Light.GetComponent<SpriteRenderer>();
        }
    }

    public void Show()
    {
        if(wandID == Wands.None)
        {
            return;
        }
        // Cancels a pending FadeOut so full opacity is not overwritten.
        _sprite.DOKill();
        _sprite.color = new Color(1,1,1,1);

        if(wandState == WandState.DARK)
        {
        }
        else
        {
            Wand_Light.SetActive(true);
        }
    }

    public void Hide()
    {
        if(wandID == Wands.None)
        {
            return;
        }

        // The dark sprite stays visible.
        Wand_Light.SetActive(false);
    }

    public void SetToPosition(Vector3 vec3)
    {
        transform.position = vec3;
    }

    public void Activate()
    {
        if(wandID == Wands.None)
        {
            return;
        }
        // Stops a running fade so it cannot overwrite the white set next.
        _sprite.DOKill();
        _sprite.color = Color.white;
    }

    public void FadeOut()
    {
        if(wandID == Wands.None)
        {
            return;
        }

        _sprite.DOKill();
        // Fades alpha to zero over 0.2 seconds.
        _sprite.DOFade(0, 0.2f);
    }
}
