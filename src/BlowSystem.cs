/*
 * Plays a burst: each DataFragment flies from its rest pose to a random target while a body
 * shrinks and sprites fade, all driven by one progress value per BlowSystem. Init captures rest
 * poses and reads curves and speed from SceneGame.Instance, so that object must exist first.
 * Activate rerolls targets through Reset. EnterFrame, called once per frame, then advances
 * progress from 0 to 1 and maps it through the blast curve for motion and the fade curve for
 * alpha.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One fragment's rest pose (the from fields) and target (the to fields); state 1 means it
/// animates, and state 2 means EnterFrame leaves it alone.
/// </summary>
[System.Serializable]
public class DataFragment
{
    public int state;
    public Vector3 fromPoint;
    public Vector3 toPoint;

    public float fromScale;
    public float toScale;

    public float fromRotation;
    public float toRotation;

    public float defaultSpeed;
    public float speedValue;
    public float damp;
    public float lineValue;

    public Transform transform;

    public static DataFragment Create(Transform tr, Vector3 fromPoint, float fromScale, float fromRotation, float speed, float damp = 0f)
    {
        DataFragment df = new DataFragment();
        df.transform = tr;

        df.fromPoint = fromPoint;
        df.fromScale = fromScale;
        df.fromRotation = fromRotation;
        df.defaultSpeed = speed;
        df.damp = damp;

        df.lineValue = 0f;
        // Hide only sets state 2; the GameObject stays as it is until Reset turns it on.
        df.Hide();

        return df;
    }

    public void Init()
    {
        // Takes the transform's current local pose as the rest pose; scale keeps only the y
        // component, which is later applied uniformly.
        fromPoint = transform.localPosition;
        fromScale = transform.localScale.y;
        fromRotation = transform.localEulerAngles.z;

        Hide();
    }

    public void Activate()
    {
        lineValue = 0f;
        state = 1;
        // Reset puts the object back at rest and shows it, so progress 0 starts from the rest
        // pose.
        Reset();
    }

    public void SetTo(Vector3 toPoint, float toScale, float toRotation, float speed, float damp)
    {
        this.toPoint = toPoint;
        this.toScale = toScale;
        this.toRotation = toRotation;

        this.defaultSpeed = speed;
        this.damp = damp;
    }

    public void Reset()
    {
        transform.gameObject.SetActive(true);
        transform.localPosition = fromPoint;
        transform.localScale = Vector3.one * fromScale;
        transform.localEulerAngles = new Vector3(0f, 0f, fromRotation);

        lineValue = 0f;
        speedValue = defaultSpeed;
    }

    public void Hide()
    {
        state = 2;
    }

    public void EnterFrame(float value)
    {
        if(state == 1)
        {
            // Rotation is rest plus toRotation times progress, so toRotation is a delta, and it is
            // set in local angles, like the rest pose and the local position.
            transform.localEulerAngles = new Vector3(0f, 0f, fromRotation + toRotation * value);
            // With fromPoint (0,0,0), toPoint (0,1.5,0) and value 0.5, the fragment sits at
            // (0,0.75,0).
            transform.localPosition = Vector3.Lerp(fromPoint, toPoint, value);
            transform.localScale = Vector3.one * Mathf.Lerp(fromScale, toScale, value);
        }
    }
}

[System.Serializable]
public class BlowSystem
{
    public GameObject GO_Trail;

    /// <summary>
    /// Static tuning ranges shared by every BlowSystem; Reset draws each fragment's target values
    /// from them.
    /// </summary>
    public static float distanceMin = 1.2f;
    public static float distanceMax = 1.7f;

    public static float scaleMin = 0.5f;
    public static float scaleMax = 0.8f;
    public static float rotationMin = 75f;
    public static float rotationMax = 180f;

    public static float speedMin = 1f;
    public static float speedMax = 2f;

    public static float dampMin = 0.1f;
    public static float dampMax = 0.2f;

    public static float fadeSpeedMin = 0.6f;
    public static float fadeSpeedMax = 1.8f;

    public bool active;

    AnimationCurve _curveBlast;
    AnimationCurve _curveFadeOut;

    /// <summary>
    /// Progress of the burst: 0 at Activate, and clamped to 1 when the burst ends.
    /// </summary>
    public float lineValue;

    float _valueOpacity;
    public float _fadeSpeed;

    public DataFragment[] arrayFragments;

    public Transform body;
    float _defaultScale;

    public SpriteRenderer[] arraySprites;

    float _speed = 1.5f;

    public void Init()
    {
        for (int i = 0; i < arrayFragments.Length; i++)
        {
            arrayFragments[i].Init();
        }
        active = false;

        if(body != null)
        {
            _defaultScale = body.localScale.x;
        }

        _curveBlast = SceneGame.Instance.curveBlast;
        _curveFadeOut = SceneGame.Instance.curveFadeOut;
        _speed = SceneGame.Instance.blastSpeed;
    }

    public void Activate()
    {
        Reset();
        // Reset turns the trail on, so it is switched off only after Reset has run.
        GO_Trail.SetActive(false);
        for (int i = 0; i < arrayFragments.Length; i++)
        {
            arrayFragments[i].Activate();
        }

        active = true;
        lineValue = 0f;
    }

    public void Reset()
    {
        GO_Trail.SetActive(true);
        DataFragment df;

        float distance;
        float angle;
        Vector3 pos;

        float scale;
        float rotation;
        float damp;
        float speed;

        for (int i = 0; i < arrayFragments.Length; i++)
        {
            df = arrayFragments[i];
            df.Reset();

            distance = UnityEngine.Random.Range(distanceMin, distanceMax);
            // The int overload of Random.Range excludes 359, so angles are whole degrees from 0 to
            // 358 before conversion to radians.
            angle = UnityEngine.Random.Range(0, 359) * Mathf.Deg2Rad;
            // Example: distance 1.5 and angle 90 degrees place the target 1.5 units straight above
            // fromPoint.
            pos = df.fromPoint + new Vector3(Mathf.Cos(angle) * distance, Mathf.Sin(angle) * distance, 0f);

            scale = UnityEngine.Random.Range(scaleMin, scaleMax);
            rotation = UnityEngine.Random.Range(rotationMin, rotationMax);
            damp = 0.2f;
            speed = UnityEngine.Random.Range(speedMin, speedMax);

            df.SetTo(pos, scale, rotation, damp, speed);
        }

        _valueOpacity = 1f;
        _fadeSpeed = UnityEngine.Random.Range(fadeSpeedMin, fadeSpeedMax);

        for(int i = 0; i < arraySprites.Length; i++)
        {
            arraySprites[i].color = new Color(1f, 1f, 1f, _valueOpacity);
        }

        if (body != null)
        {
            body.localScale = Vector3.one * _defaultScale;
        }

        // Leaves the burst inactive, so calling Reset on its own stops EnterFrame from advancing
        // it.
        active = false;
    }

    public void EnterFrame()
    {
        if (!active)
            return;

        lineValue += _speed * Time.deltaTime;

        // The frame that reaches 1 still applies the final curve values before active turns off;
        // with blastSpeed 2 the burst lasts 0.5 seconds.
        if(1f <= lineValue)
        {
            lineValue = 1f;
            active = false;
        }

        float blastValue = _curveBlast.Evaluate(lineValue);

        float fadeOutValue = _curveFadeOut.Evaluate(lineValue);

        for (int i = 0; i < arrayFragments.Length; i++)
        {
            arrayFragments[i].EnterFrame(blastValue);
        }

        if(body != null)
        {
            // The body shrinks from its default size toward zero as blastValue approaches 1.
            body.localScale = Vector3.one * _defaultScale * (1f - blastValue);
        }

        for(int i = 0; i < arraySprites.Length; i++)
        {
            arraySprites[i].color = new Color(1f, 1f, 1f, fadeOutValue);
        }
    }
}
