/*
 * Moves a transform along x: SetPosition places it and stops motion, ScrollBy sets a distance and
 * speed, and each EnterFrame call advances x until that distance is used up.
 */
using UnityEngine;

public class ItemScroller : MonoBehaviour
{
    public int state = 0;
    public Transform tr;

    private float _scrollValue;
    private float _speed;

    public float xValue;
    public float yValue;

    public void SetPosition(float x, float y, float z)
    {
        state = 0;
        xValue = x;
        yValue = y;
        tr.position = new Vector3(xValue, yValue, z);
    }

    public void ScrollBy(float value, float speed)
    {
        _scrollValue = value;
        _speed = speed;
        state = 1;
    }

    public void EnterFrame()
    {
        if (state == 1)
        {
            float value = _speed * Time.deltaTime;

            _scrollValue -= value;
            // When a step overshoots, the negative remainder trims it: with 0.3 left and a step of
            // 0.5, the remainder is -0.2, so x moves only 0.3.
            if (_scrollValue < 0)
            {
                value += _scrollValue;

                _scrollValue = 0;
                state = 0;
            }

            xValue += value;
            tr.position = new Vector3(xValue, yValue, tr.position.z);
        }
    }
}
