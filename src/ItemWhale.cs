/*
 * Repeatedly sends an object rightward: state 1 waits a random delay and state 2 moves it at
 * speed. Once Point_End passes ManagerParams.RightX2, it restarts 10 units left of
 * ManagerParams.LeftX0.
 */
using UnityEngine;

public class ItemWhale : MonoBehaviour
{
    public Transform Point_Start;
    public Transform Point_End;

    public float minDelay;
    public float maxDelay;
    public float valueDelay;

    public float speed;

    public Vector3 position;

    public int state;

    Vector3 _defaultPosition;

    void Awake()
    {
        _defaultPosition = transform.position;
    }

    public void Activate()
    {
        transform.position = new Vector3(ManagerParams.LeftX0 - 10f, _defaultPosition.y, _defaultPosition.z);
        valueDelay = Random.Range(minDelay, maxDelay);
        state = 1;
    }

    public void EnterFrame()
    {
        if(state == 1)
        {
            valueDelay -= Time.deltaTime;
            if(valueDelay <= 0f)
            {
                state = 2;
            }
        }else if(state == 2)
        {
            transform.position = new Vector3(transform.position.x + speed * Time.deltaTime, _defaultPosition.y, _defaultPosition.z);
            if (ManagerParams.RightX2 < Point_End.position.x)
            {
                state = 0;
                // State 0 holds only for the moment before Activate switches back to 1 and draws a
                // new delay.
                Activate();
            }
        }
    }
}
