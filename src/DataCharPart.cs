/*
 * Flings a sprite piece. Each EnterFrame moves it along direction at a speed that drops by
 * moveDamping per second, spins it at a rate that drops by rotationDamping per second, and fades
 * it out over fadeTime, then sets state 2. Init must run first, because it caches the transform
 * and SpriteRenderer.
 */
using UnityEngine;

[System.Serializable]
public class DataCharPart
{
    public int state;
    public GameObject target;
    Transform target_TR;
    SpriteRenderer target_SR;

    Vector2 direction;
    float speed;
    float moveDamping;
    float rotationSpeed;
    float rotationDamping;
    float fadeTime;

    [SerializeField]
    float _speedValue;
    float _rotationSpeedValue;
    float _fadeTimeValue;

    public void Init(Vector2 direction, float speed, float moveDamping,
                     float rotationSpeed, float rotationDamping, float fadeTime)
    {
        state = 1;

        this.direction = direction;
        this.speed = speed;
        this.moveDamping = moveDamping;
        this.rotationSpeed = rotationSpeed;
        this.rotationDamping = rotationDamping;
        this.fadeTime = fadeTime;

        _speedValue = this.speed;
        _rotationSpeedValue = this.rotationSpeed;
        _fadeTimeValue = this.fadeTime;

        target_TR = target.transform;
        target_SR = target.GetComponent<SpriteRenderer>();
    }

    public void EnterFrame()
    {
        if (state == 1)
        {
            // Moves in world space and forces z to 0.
            target_TR.position = new Vector3(target_TR.position.x + direction.x * _speedValue * Time.deltaTime,
                                             target_TR.position.y + direction.y * _speedValue * Time.deltaTime, 0f);
            _speedValue -= moveDamping * Time.deltaTime;

            target_TR.eulerAngles = new Vector3(0f, 0f, target_TR.eulerAngles.z + _rotationSpeedValue * Time.deltaTime);
            _rotationSpeedValue -= rotationDamping * Time.deltaTime;

            // Alpha is read before the countdown: fadeTime 1 with 0.25 s frames gives 1, 0.75, 0.5
            // and 0.25, and state 2 after the fourth frame.
            target_SR.color = new Color(1f, 1f, 1f, (_fadeTimeValue / fadeTime));
            _fadeTimeValue -= Time.deltaTime;

            if(_fadeTimeValue <= 0f)
            {
                state = 2;
            }
        }
    }
}
