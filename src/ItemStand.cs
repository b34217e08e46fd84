/*
 * Base stand placed at a position. It stores its x and its vertical distance from
 * ManagerParams.YValue as Height. Subclasses override the swing, hit, target and x-setting hooks,
 * which do nothing here or use the transform.
 */
using UnityEngine;

public class ItemStand : MonoBehaviour
{
    public StandType standType;

    public Vector3 defaultPosition;

    protected float _height;
    protected float _xValue;

    public bool isStatic;

    public SpriteRenderer _spriteRenderer;
    public GameObject GO_Broom;

    public virtual void Activate(Vector3 position)
    {
        this.defaultPosition = position;
        
        transform.position = position;
        _height = Mathf.Abs(ManagerParams.YValue - defaultPosition.y);

        _xValue = position.x;

        // The renderer is fetched from GO_Broom on each Activate and reset to white.
        _spriteRenderer = GO_Broom.GetComponent<SpriteRenderer>();
        _spriteRenderer.color = Color.white;

        
    }

    public virtual void SwingOn()
    {

    }
    public virtual void SwingOff()
    {

    }

    public virtual void Hit()
    {

    }

    public float XValue { get { return _xValue; } }

    public virtual Vector3 TargetPoint { get { return transform.position; } }

    public virtual void SetXValue(float x)
    {
        // Only the transform moves; XValue keeps the x set in Activate.
        transform.position = new Vector3(x, defaultPosition.y, defaultPosition.z);
    }

    public float Height { get { return _height; } }
}
