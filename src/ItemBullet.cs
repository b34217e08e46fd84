/*
 * Moves a pooled projectile in a straight line and resolves what it hits. Activate places it,
 * turns an angle in degrees into a unit velocity, and starts the trail and shoot particles.
 * EnterFrame, called once per frame, moves it by speed times deltaTime, turns it to its heading,
 * and handles the screen limits. OnTriggerEnter2D handles wall, body, head and area colliders. It
 * skips characters on its own collision layer and ones dying or dead, and passes the rest to
 * Character.Hit. Hit plays effects and starts a one-second countdown, after which EnterFrame calls
 * Disable to reset the bullet and return it to its original parent.
 */
using UnityEngine;

public class ItemBullet : MonoBehaviour {
    //...............................................................
    Chars _charID;
    /// <summary>
    /// Inserted into sound names as "spell_" + id + "_hitchar".
    /// </summary>
    Spells _spellID;
    //...............................................................
    public bool hasFrost;
    //...............................................................
    Transform _oldParent;
    //...............................................................
    bool _canHit = false;
    //...............................................................
    public int bulletID;
    //...............................................................
    public ItemParticle reffParticleShoot;
    public ItemParticle reffParticleTrail;
    public ItemParticle reffParticleHitWall;
    public ItemParticle reffParticleHitChar;
    public ItemParticle reffParticleHitBonus;
    //...............................................................
    public BulletState state;
    //...............................................................
    float _xValue;
    float _yValue;
    float _velocityX;
    float _velocityY;
    float _prevXValue;
    float _prevYValue;
    float _angleBullet;
    float _speed;
    //...............................................................
    float _power;
    //...............................................................
    float _lifeTimeTotal = 0;
    /// <summary>
    /// Above 0 while the post-hit countdown runs; EnterFrame then only counts down.
    /// </summary>
    float _lifeTimeValue = 0;
    //...............................................................
    private BulletCollisionLayer bulletCollisionLayer;

    private ItemAudioSource _itemAudioSourceShoot;
    //...............................................................
    void Awake() {
        gameObject.SetActive(false);
        // Hit effects get one second before Disable.
        _lifeTimeTotal = 1;
	}
	//...............................................................
	public void Activate(float angle, float power, Vector3 position, Spells spellID, float speed, bool miss = false) {
        // Saved so Disable can undo the reparenting done on wall, body and head hits.
        _oldParent = transform.parent;

        _lifeTimeValue = 0;
        _speed = speed;

        _power = power;
        _spellID = spellID;

        _xValue = position.x;
        _yValue = position.y;

        _prevXValue = _xValue;
        _prevYValue = _yValue;

        gameObject.SetActive(true);
        EnableVisual(true);

        reffParticleTrail.TriggerAction();

        transform.position = position;
        transform.eulerAngles = new Vector3(0, 0, angle);

        // Runs after EnableVisual(true), so a miss shot ends with this collider off even though
        // _canHit stays true.
        GetComponent<CircleCollider2D>().enabled = !miss;

        angle *= Mathf.Deg2Rad;
        // Unit vector, e.g. 90 degrees gives (0, 1), straight up.
        _velocityX = Mathf.Cos(angle);
        _velocityY = Mathf.Sin(angle);

        reffParticleShoot.transform.position = position;
        reffParticleShoot.TriggerAction();

        state = BulletState.ACTIVE;
    } 

    /// <summary>
    /// Only enemy and player types set a layer; any other type keeps the previous value.
    /// </summary>
    public void SetCharID(CharTypes charType) {
		if (charType == CharTypes.Enemy_Boss || charType == CharTypes.Enemy_Minion) {
            bulletCollisionLayer = BulletCollisionLayer.Enemy;
        }
        else if (charType == CharTypes.Player) {
            bulletCollisionLayer = BulletCollisionLayer.Player;
        }
	}

    public Spells SpellID {
        get {
            return _spellID;
        }
    }

    public float Power {
        get {
            return _power;
        }
    }
    //...............................................................
    void OnTriggerEnter2D(Collider2D collision) {
        
        // Ignores triggers after a hit, or after EnableVisual(false) has turned the bullet off at
        // the inner limits.
        if (state != BulletState.ACTIVE || !_canHit) return;

        if (_itemAudioSourceShoot != null) {
            _itemAudioSourceShoot.StopSound(0.4f);
            _itemAudioSourceShoot = null;
        }

        if (collision.tag == "Wall") {
            // Sticks to the wall, so it moves with the wall during the countdown that Hit(Wall)
            // starts.
            transform.SetParent(collision.gameObject.transform);

            EnableVisual(false);

            state = BulletState.PROGRESS;

            reffParticleTrail.StartRemove();

            Hit(BulletHit.Wall);
            
        } else if (collision.tag == "Body") {
            // The Body collider sits three parents below the object carrying Character.
            GameObject collisionObject = collision.gameObject.transform.parent.parent.parent.gameObject;
            Character character = collisionObject.GetComponent<Character>();

            if (bulletCollisionLayer == character.bulletCollisionLayer) return;
            
            if (character.charState != CharState.DYING && character.charState != CharState.DEAD) {
                // Only a bullet that hits stays on the hit object; one passing its own side or a
                // dying character flies on unattached.
                transform.SetParent(collision.gameObject.transform);

                EnableVisual(false);

                state = BulletState.PROGRESS;

                reffParticleTrail.StartRemove();

                // Body and head hits pass bulletID; area hits pass -1.
                character.Hit(BulletHit.Body, this, bulletID);
            }
        } else if (collision.tag == "Head") {
            GameObject collisionObject = collision.gameObject.transform.parent.parent.parent.gameObject;
            Character character = collisionObject.GetComponent<Character>();

            if (bulletCollisionLayer == character.bulletCollisionLayer) return;


            if (character.charState != CharState.DYING && character.charState != CharState.DEAD) {
                transform.SetParent(collision.gameObject.transform);

                EnableVisual(false);

                state = BulletState.PROGRESS;

                reffParticleTrail.StartRemove();

                character.Hit(BulletHit.Head, this, bulletID);
            }
        } else if (collision.tag == "PlayerArea") {
            // Area colliders sit only two parents below the Character.
            GameObject collisionObject = collision.gameObject.transform.parent.parent.gameObject;
            Character character = collisionObject.GetComponent<Character>();

            if (bulletCollisionLayer == character.bulletCollisionLayer) return;


            if (character.charState != CharState.DYING && character.charState != CharState.DEAD) {

                EnableVisual(false);

                state = BulletState.PROGRESS;

                reffParticleTrail.StartRemove();

                // Reported as a Head hit, and the bullet is not reparented.
                character.Hit(BulletHit.Head, this, -1);
            }
        }
	}
	//...............................................................
	public void Hit(BulletHit place) {
		reffParticleTrail.gameObject.SetActive(false);
		reffParticleShoot.gameObject.SetActive(false);

		if (place == BulletHit.Wall) {
			reffParticleHitWall.TriggerAction();
        } else if(place == BulletHit.Body) {
            ManagerSounds.PlayEffect("spell_" + _spellID + "_hitchar");
            reffParticleHitChar.TriggerAction();
        } else if (place == BulletHit.Head) {
            ManagerSounds.PlayEffect("spell_" + _spellID + "_hitchar");
            reffParticleHitChar.TriggerAction();
        } else if (place == BulletHit.Bonus) {
            ManagerSounds.PlayEffect("spell_" + _spellID + "_hitchar");
            reffParticleHitBonus.TriggerAction();
        }
		_lifeTimeValue = _lifeTimeTotal;
	}
	//...............................................................
	public void Hit(BulletHit place, Vector3 targetP) {
		reffParticleTrail.gameObject.SetActive(false);
		reffParticleShoot.gameObject.SetActive(false);

		if (place == BulletHit.Wall) {
			targetP -= new Vector3(_velocityX, _velocityY, 0) * 3;
            transform.position = targetP;
			reffParticleHitWall.TriggerAction();
        } else if(place == BulletHit.Body) {
            ManagerSounds.PlayEffect("spell_" + _spellID + "_hitchar");
            reffParticleHitChar.TriggerAction();
        } else if (place == BulletHit.Head) {
            ManagerSounds.PlayEffect("spell_" + _spellID + "_hitchar");
            reffParticleHitChar.TriggerAction();
        } else if (place == BulletHit.Bonus) {
            ManagerSounds.PlayEffect("spell_" + _spellID + "_hitchar");
            reffParticleHitBonus.TriggerAction();
        }
		_lifeTimeValue = _lifeTimeTotal;
	}
	//...............................................................
	public void Disable() {
        // Clears the countdown, deactivates the object, stops every particle, marks it PASSIVE and
        // restores the saved parent.
        _lifeTimeValue = 0;

        gameObject.SetActive(false);
        EnableVisual(false);

        state = BulletState.PASSIVE;

        reffParticleShoot.JustStop();
        reffParticleTrail.JustStop();
        reffParticleHitWall.JustStop();
        reffParticleHitChar.JustStop();
        reffParticleHitBonus.JustStop();

        transform.SetParent(_oldParent);
    }
    //...............................................................
    public void EnableVisual(bool bl) {
        // Ties hit eligibility to visibility: the sprite, the collider and _canHit switch
        // together.
        _canHit = bl;

        if (GetComponent<SpriteRenderer>() != null) {
            GetComponent<SpriteRenderer>().enabled = bl;
        }

        if (GetComponent<Collider2D>() != null) {
            GetComponent<Collider2D>().enabled = bl;
        }
    }
    //...............................................................
    public void EnterFrame() {

        

        if (0 < _lifeTimeValue) {
            _lifeTimeValue -= Time.deltaTime;

            if (_lifeTimeValue <= 0) {
                Disable();
            }

            // Returns so a bullet that has hit stops moving while its effects play.
            return;
        }

        if (state != BulletState.ACTIVE) return;

        float deltaFrame = Time.deltaTime * _speed;

        _xValue += _velocityX * deltaFrame;
        _yValue += _velocityY * deltaFrame;

        float xDistance = _xValue - _prevXValue;
        float yDistance = _yValue - _prevYValue;

        // 57.29578 is degrees per radian. Each step follows the velocity, so the heading equals
        // the launch angle, e.g. (0, 1) gives 90.
        _angleBullet = Mathf.Atan2(yDistance, xDistance) * 57.2957801818848f;

        _prevXValue = _xValue;
        _prevYValue = _yValue;

        transform.position = new Vector3(_xValue, _yValue, 0);
        transform.eulerAngles = new Vector3(0, 0, _angleBullet);

        //Out of bounds
        if (_xValue< ManagerParams.LeftX2 || ManagerParams.RightX2  < _xValue || ManagerParams.TopY2  < _yValue) {
            // Past the outer limits on the left, right or top, the bullet is disabled at once; the
            // bottom is handled below.
            Disable();
        }

        //Bottom out of bounds
        if (_yValue < -ManagerParams.CameraHalfHeight * 1.1f) {
            // Below 1.1 camera half-heights it counts as a wall hit and starts the one-second
            // countdown instead of disabling.
            Hit(BulletHit.Wall);
        }

        if (_canHit) {
            //Hit Limits
            if (_xValue < ManagerParams.LeftX1 || ManagerParams.RightX1 < _xValue || _yValue < ManagerParams.BottomY1 || ManagerParams.TopY1 < _yValue) {
                // Past the inner limits it turns invisible and unhittable but keeps flying until
                // the outer limits disable it.
                EnableVisual(false);
            }
        }  
    }
    //...............................................................
}
