/*
 * Flickers a glow sprite's alpha between min and max, given on a 0 to 255 scale, using the
 * absolute sine, and starts at max.
 */
using UnityEngine;

public class ItemTorch : MonoBehaviour
{
    public bool isOn;

    public float speed;
    public float min;
    public float max;

    public SpriteRenderer spriteGlow;

    float _value;
    float _diff;

    float _timeValue;

    void Start()
    {
        _diff = max - min;
        spriteGlow.color = new Color(1f, 1f, 1f, max / 255);
        _timeValue = 0f;
    }

    void Update()
    {
        if (isOn)
        {
            _timeValue += Time.deltaTime * speed;
            float value = Mathf.Abs(Mathf.Sin(_timeValue));
            // Example: min 100, max 200 and an absolute sine of 0.5 give 150, which is alpha
            // 150/255.
            _value = min + _diff * value;
            spriteGlow.color = new Color(1f, 1f, 1f, _value / 255);
        }
    }
}
