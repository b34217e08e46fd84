/*
 * Base for game characters: holds the loaded ItemChar view, its wand, spell and shield items, and
 * the current animation state. LoadItemChar instantiates the view and must run before
 * SetCharacterAnimState or the Behaviour methods, which all use _itemChar. Activate, Hit and
 * EnterFrame do nothing at this level.
 */
using UnityEngine;

public class Character : MonoBehaviour
{
    public BulletCollisionLayer bulletCollisionLayer;

    public DataChar dataChar;

    public CharState charState;

    public ItemChar _itemChar;

    protected int _charDirection;

    public CharAnimationState currentAnimState;

    public ItemWand _itemWand;
    public ItemSpell _itemSpell;

    public ItemShield Item_Shield;

    protected float _xValue;
    protected float _yValue;

    public Transform Point_Center;

    public virtual void Activate(Vector3 position)
    {

    }

    public virtual void Hit(BulletHit hitPlace, ItemBullet itemBullet, int bulletID = -1)
    {
    }

    /// <summary>
    /// Puts the character's prefab under content, scaled up and with its Point_Bottom on the
    /// content origin, and takes its wand, lit.
    /// </summary>
    protected GameObject LoadItemChar(Chars charID, Transform content)
    {
        // The string form of charID is appended, so each Chars value needs a matching ItemChar_
        // prefab under a Resources folder.
        GameObject _prefab = UnityEngine.Resources.Load<GameObject>("Chars/Game/Prefabs/ItemChar_" + charID);
        GameObject _instance = GameObject.Instantiate<GameObject>(_prefab, content);
        _itemChar = _instance.GetComponent<ItemChar>();
        _itemChar.Init();

        float _scale = _instance.transform.localScale.x;
        // Find returns null when the child is missing; the position line below needs Point_Bottom.
        Transform _point_bottom = _instance.transform.Find("Point_Bottom");
        Point_Center = _instance.transform.Find("Point_Center");

        _instance.transform.localScale = _instance.transform.localScale * 1.22f;
        // Offsets by minus Point_Bottom times the scale read before the 1.22 enlargement: scale 1
        // and Point_Bottom at (0,-2) put the instance at (0,2).
        _instance.transform.localPosition = new Vector3(_point_bottom.localPosition.x * -1 * _scale, _point_bottom.localPosition.y * -1 * _scale, 0);

        _itemWand = _itemChar.Wand;
        _itemWand.SetState(WandState.LIGHT);
        return _instance;
    }

    public virtual void SetCharacterAnimState(CharAnimationState newState)
    {
        // Returning on an unchanged state keeps the trigger from firing again on every frame that
        // requests the same state.
        if (currentAnimState == newState)
            return;

        currentAnimState = newState;

        // A state outside these cases is stored but fires no trigger.
        switch (currentAnimState)
        {
            case CharAnimationState.Idle:
                _itemChar.animator.SetTrigger("Idle");
                break;

            case CharAnimationState.Walk:
                _itemChar.animator.SetTrigger("Walk");
                break;

            case CharAnimationState.Shoot:
                _itemChar.animator.SetTrigger("Shoot");
                break;

            case CharAnimationState.Dead:
                _itemChar.animator.SetTrigger("Die");
                break;

            case CharAnimationState.DeadHead:
                _itemChar.animator.SetTrigger("Die_Head");
                break;

            case CharAnimationState.Reset:
                _itemChar.animator.SetTrigger("Reset");
                break;
        }
    }

    public virtual void EnterFrame(float v = 0f, bool shoot = true)
    {
    }

    /// <summary>
    /// Exposes the int direction as a float.
    /// </summary>
    public float CharDirection
    {
        get
        {
            return _charDirection;
        }
    }

    public float XValue
    {
        get
        {
            return _xValue;
        }
    }

    /// <summary>
    /// These hooks do nothing beyond the animator null check; subclasses may override them.
    /// </summary>
    protected virtual void IdleBehaviour()
    {
        if (_itemChar.animator != null)
        {

        }
    }
    protected virtual void WalkBehaviour()
    {
        if (_itemChar.animator != null)
        {

        }
    }
    protected virtual void ShootBehaviour()
    {
        if (_itemChar.animator != null)
        {

        }
    }
    protected virtual void DeadBehaviour()
    {
        if (_itemChar.animator != null)
        {

        }
    }
    protected virtual void DeadHeadBehaviour()
    {
        if (_itemChar.animator != null)
        {

        }
    }
}
