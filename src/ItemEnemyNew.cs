/*
 * A flying enemy that patrols sideways, aims its arm and head at the player and fires spells on a
 * timer. SetData loads the character and spell, and Activate then rolls per-spawn speed, bob
 * amplitude, health and shoot delay. EnterFrame, driven from outside each frame, moves the enemy,
 * turns it at the outer bounds, aims through LookAt and shoots only inside the inner band. Hit
 * sends damage to the health bar, frost to FreezeIt and deaths to Kill, which disables the object
 * half a second later.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class ItemEnemyNew : Character
{
	public PanelEnemyHealthBar Panel_HealthBar;

	public float EnemyHealthMax;
	public float EnemyHealthRegenPercent;

	[SerializeField]
	private AnimationCurve headAngleAnimation;

	public SpriteRenderer SR_Frost2;
	public GameObject BossBack;


	public float headAngleMin;
	public float headAngleMax;
	private float _headAngle;
	private float _lineValue;

	private float _moveSpeed;

	public float shootTimeMin;
	public float shootTimeMax;

	private float _amplitude;
	public float amplitudeSpeed;

	private float _timeShootValue;
	private float _timeSwingValue;

	protected int _direction;

	private float _armAngle;

	public float speedMin;
	public float speedMax;

	public float amplitudeMin;
	public float amplitudeMax;

	public Transform Head;
	private Transform _targetObject;

	public List<int> hitBulletArray;
	public Transform Content;
	private float _sceneHalfWidth;

	[SerializeField]
	private DataEnemyLiveStats _dataEnemyStats;
	public bool isFrozen = false;
	private float _frostDamageCountDown = 0;
	private Sequence _frostSequence;


	public void SetData( Chars charID, Wands wandID, Spells spellID)
	{
		this.charState = CharState.NONE;

		this.LoadChar( charID);
		this.LoadWand( wandID);
		this.LoadSpell( spellID);

		this._sceneHalfWidth = ManagerParams.CameraHalfWidth;
	}

	public override void Activate(Vector3 p)
	{
		this.gameObject.SetActive( true);
		this.SetCharacterAnimState(CharAnimationState.Idle);

		// Speed grows with the level's enemy multiplier divided by the fly coefficient; for
		// example, base 2, multiplier 1 and coefficient 4 give 2 × 1.25 = 2.5.
		this._moveSpeed = this._dataEnemyStats.moveSpeed * ( 1f + ManagerGame.Instance.CurrentLevel.CurrentDataLevel.EnemyMultiplier / ManagerGame.Instance.GameStats.enemyFlyCoefficient);

		this.hitBulletArray = new List<int>();

		this._amplitude = UnityEngine.Random.Range( this.amplitudeMin, this.amplitudeMax);
		// These overwrite any inspector values, so the head tilt range is always -1 to -50
		// degrees.
		this.headAngleMin = -1;
		this.headAngleMax = -50;

		
		this._headAngle = this.headAngleMin;
		this._lineValue = 0;

		this._targetObject = ItemPlayer.Instance.Point_Center;
		// Resetting to 0 keeps the SetDirection call below from being skipped by its equality
		// check, so Content is re-mirrored on every spawn.
		this._direction = 0;

		this._timeSwingValue = 0;
		// The first delay comes from the loaded enemy's stats, as shootTimeMin/Max do below.
		this._timeShootValue = UnityEngine.Random.Range( this._dataEnemyStats.intervalMin, this._dataEnemyStats.intervalMax);


		this._xValue = p.x;
		this._yValue = p.y;
		this.transform.position = p;

		this.shootTimeMin = this._dataEnemyStats.intervalMin;
		this.shootTimeMax = this._dataEnemyStats.intervalMax;


		// hp
		this.EnemyHealthMax = UnityEngine.Random.Range( this._dataEnemyStats.healthMin, this._dataEnemyStats.healthMax);
		this.EnemyHealthRegenPercent = this._dataEnemyStats.healthRegen;
		this.Panel_HealthBar.FillHealth( this.EnemyHealthMax, this.EnemyHealthMax * this.EnemyHealthRegenPercent);
		this.Panel_HealthBar.Activate();

		this._itemWand.Show();

		// An enemy spawned in the left half of the viewport starts moving right; otherwise it
		// moves left.
		if ( UnityEngine.Camera.main.WorldToViewportPoint( p).x < 0.5f)
		{
			SetDirection( 1);	
		} else {
			SetDirection( -1);							
		}


		this._itemChar.Blow_System.Reset();
		this.charState = CharState.IDLE;


		this._frostDamageCountDown = 0;
		this.isFrozen = false;
		this.SR_Frost2.gameObject.SetActive( false);
	}

	private void ShootInstance()
	{
		float _ShootAngle = this._itemWand.transform.eulerAngles.z ;
		// Facing left mirrors Content, so the wand's angle is turned half a turn to match the
		// mirrored wand.
		if ( this._direction == -1)
		{
			_ShootAngle += 180;
		}
		
			// missChance
			float _rand = UnityEngine.Random.Range( 0f, 1f);
			bool _miss = false;
			// On a miss the angle is pushed by 10 to 20 degrees and the shot is flagged with _miss.
			if ( _rand <= this._dataEnemyStats.missChance) 
			{
				_ShootAngle += UnityEngine.Random.Range( 10f, 20f);
				_miss = true;
			}


		ManagerSounds.PlayEffect2( "spell_" + this._itemSpell.spellID + "_shoot");


		float _power = UnityEngine.Random.Range( this._dataEnemyStats.damageMin, this._dataEnemyStats.damageMax);

		this._itemSpell.Shoot( 
			_ShootAngle, 
			this._itemWand.PointTarget.position,
			_power,
			1,
			_miss,
			-1
		);
	}

	public override void Hit(BulletHit hitPlace, ItemBullet itemBullet, int bulletID = -1)
	{
		// Only an idle enemy takes hits; a dying, dead or unloaded one ignores them, so a body
		// cannot be killed twice.
		if ( this.charState != CharState.IDLE)
			return;

		if ( itemBullet.hasFrost)
		{
			this.FreezeIt( true);
		}

		// Each accepted hit logs its bullet ID, which AllBulletsSame and LastBulletID read later.
		this.hitBulletArray.Add( bulletID);

		// SubtractHealth returning true means the enemy survived this hit.
		if ( this.Panel_HealthBar.SubtractHealth( itemBullet.Power)) 
		{
			// only hit but still alive
			itemBullet.Hit( BulletHit.Body);
			SceneGame.Instance.CallBackEnemy( "Hit", this);
		} else {
				// dead
			this.charState = CharState.DYING;
			this.Panel_HealthBar.Hide();

			this.Kill( hitPlace, itemBullet);
		}
	}

	// if frozen
	public void FreezeIt( bool bl)
	{
		// A call with the current state does nothing, so a frost hit on an enemy that is already
		// frozen does not restart its one-second countdown.
		if ( this.isFrozen == bl)
			return;

		this.isFrozen = bl;
		// Killing the renderer's tweens and the sequence first stops a running pulse or fade-out
		// from competing with the new one.
		this.SR_Frost2.DOKill();
		this._frostSequence.Kill();
		if ( this.isFrozen)
		{
			// One second of frost: EnterFrame counts it down, halves movement speed in the
			// meantime and unfreezes at zero.
			this._frostDamageCountDown = 1;
			this.SR_Frost2.gameObject.SetActive( true);

			this.SR_Frost2.color = new Color( 1, 1, 1, 0.5f);
			this._frostSequence = DOTween.Sequence();

			this._frostSequence.Append( this.SR_Frost2.DOFade( 1, 0.2f));
			this._frostSequence.Append( this.SR_Frost2.DOFade( 0.5f, 0.2f));

			// The two 0.2-second fades loop forever, pulsing alpha between 0.5 and 1 until
			// FreezeIt(false) kills the sequence.
			this._frostSequence.SetLoops( -1);
		} else {
			this.SR_Frost2.DOFade( 0, 0.1f).OnComplete( () => {
				this.SR_Frost2.gameObject.SetActive( false);
			});
		}
	}

	public bool AllBulletsSame()
	{
		// An empty or single-entry list counts as all the same.
		if ( this.hitBulletArray.Count > 1)
		{
			int _id = this.hitBulletArray[ 0];
			for ( int i = 1; i < this.hitBulletArray.Count; i ++)
			{
				if ( _id != this.hitBulletArray[ i])
					return false;
			}
		}
		return true;
	}

	public int LastBulletID
	{
		get
		{
			// Needs at least one recorded hit; on an empty list this index is out of range.
			return this.hitBulletArray[ this.hitBulletArray.Count - 1];
		}
	}

	public void Kill( BulletHit hitPlace, ItemBullet itemBullet)
	{
		this._itemWand.FadeOut();

		// Only Head and Body fire a callback and a death animation; any other hit place still
		// fades the wand, starts the blow effect and disables later.
		if ( hitPlace == BulletHit.Head)
		{
			// killed: head
			itemBullet.Hit( BulletHit.Bonus);
			SceneGame.Instance.CallBackEnemy( "Killed_Head", this);
			this.SetCharacterAnimState(CharAnimationState.DeadHead);

		} else if ( hitPlace == BulletHit.Body)
		{
			// killed: body
			itemBullet.Hit( BulletHit.Bonus);			
			SceneGame.Instance.CallBackEnemy( "Killed_Body", this);
			this.SetCharacterAnimState(CharAnimationState.Dead);
		} 

		this._itemChar.Blow_System.Activate();


		// During this half second EnterFrame keeps ticking Blow_System because the state is DYING;
		// afterwards the enemy is marked DEAD and disabled.
		ManagerTime.Instance.Delay( 0.5f, () => {
			this.charState = CharState.DEAD;
			this.Disable();
		});
	}

	public void Disable()
	{
		this._itemSpell.DisableLiveBullets();

		this.charState = CharState.DEAD;

		this.gameObject.SetActive( false);

		this._itemChar.Reset();
	}
	
	private void LookAt()
	{
		// This is the direction from the target to the hand; atan2 of the negated y and the x
		// gives the arm's z angle, converted to degrees below.
		Vector2 diff = ( this._itemChar.Hand_Right.position - this._targetObject.position).normalized;

		float rot_z = Mathf.Atan2(-diff.y, diff.x);
		rot_z *= 180 / Mathf.PI;
		if ( this._direction == 1)
		{
			// Facing right, the angle becomes 180 minus the angle, to match the unflipped Content.
			rot_z *= -1;
			rot_z += 180;

			// Distance from LeftX0 as a fraction of the camera's full width; for example, half
			// width 5, LeftX0 of -5 and x of 0 give 5 / 10 = 0.5, which the curve maps to a tilt
			// between headAngleMin and headAngleMax.
			this._lineValue =  ( ManagerParams.LeftX0 - this._xValue) / ( ManagerParams.CameraHalfWidth * 2);
			this._lineValue = Mathf.Abs( this._lineValue);
			this._headAngle = Mathf.Lerp( this.headAngleMin, this.headAngleMax, this.headAngleAnimation.Evaluate( this._lineValue));
		} else {
			this._lineValue =  ( ManagerParams.RightX0 - this._xValue) / ( ManagerParams.CameraHalfWidth * 2);
			this._lineValue = Mathf.Abs( this._lineValue);
			// The mirrored side measures from RightX0 and negates the tilt.
			this._headAngle = -Mathf.Lerp( this.headAngleMin, this.headAngleMax, this.headAngleAnimation.Evaluate( this._lineValue));
		}


		this.Head.eulerAngles = new Vector3( 0, 0, this._headAngle);

				
		this._armAngle = rot_z;
		this._itemChar.Hand_Right.localEulerAngles = new Vector3( 0, 0, this._armAngle);
	}


	public override void EnterFrame( float v = 0f, bool shoot = true)
	{
		// The blow effect keeps updating while the enemy is dying or dead; everything below runs
		// only while IDLE.
		if ( this.charState == CharState.DYING || this.charState == CharState.DEAD)
		{
			this._itemChar.Blow_System.EnterFrame();
		}

		if ( this.charState != CharState.IDLE)
			return;

		this.Panel_HealthBar.EnterFrame();


		float _speedCoef = 1;
		this._frostDamageCountDown -= Time.deltaTime;
		// FreezeIt(false) is called on every frame once the countdown has run out, but it returns
		// at once unless the enemy is frozen.
		if ( this._frostDamageCountDown > 0)
		{
			_speedCoef = 0.5f;
		} else {
			this.FreezeIt( false);
		}

		// The vertical bob is the sine of an accumulated phase times the per-spawn amplitude,
		// added to the fixed spawn height.
		float _ySwing = Mathf.Sin( this._timeSwingValue) * this._amplitude;
		this._timeSwingValue += Time.deltaTime * this.amplitudeSpeed;

		// MOVE
		this._xValue += this._moveSpeed * Time.deltaTime * this._direction * _speedCoef;
		this.transform.position = new Vector3( this._xValue, this._yValue + _ySwing, this.transform.position.z);

		this.LookAt();

		// Past the outer LeftX2 or RightX2 bound the enemy turns back; SetDirection ignores the
		// repeat calls while it is still outside.
		if ( this._xValue < ManagerParams.LeftX2)
		{
			this.SetDirection( 1);
		} else if ( this._xValue > ManagerParams.RightX2)
		{
			this.SetDirection( -1);
		}

		// SHOOT
		if ( shoot)
		{
			bool _canShoot = false;
			// The countdown and the shot only run while x lies between LeftX0 and RightX0, so a
			// timer paused outside that band resumes where it stopped.
			if ( ManagerParams.LeftX0 <= this._xValue && this._xValue <= ManagerParams.RightX0)
			{
				_canShoot = true;
			}

			if ( _canShoot)
			{
				this._timeShootValue -= Time.deltaTime;
				if ( this._timeShootValue <= 0)
				{
					this._timeShootValue = UnityEngine.Random.Range( this.shootTimeMin, this.shootTimeMax);
					this.ShootInstance();
				}

			}
		}
	}

	public void SetDirection( int direction)
	{
		if ( this._direction == direction)
			return;

		this._direction = direction;
      	// An x scale of 1 or -1 on Content mirrors the whole character for its facing.
      	this.Content.localScale = new Vector3( this._direction, 1, 1);
	}





	public override void SetCharacterAnimState( CharAnimationState newState)
	{
		// Only records the state; nothing here plays an animation.
		if ( this.currentAnimState == newState)
			return;

		this.currentAnimState = newState;
	}

	#region data model

	public void LoadChar( Chars charID)
	{
        // Loading a new character destroys the old instance first, so reloads never stack models.
        if (this._itemChar)
        {
            GameObject.Destroy(this._itemChar.gameObject);
			this._itemChar = null;
		}

		//DataChar
		this.dataChar = ManagerGame.Instance.GetCharByID( charID);
		// Bosses and minions both use the Enemy collision layer and differ only in the BossBack
		// backdrop; a Player-type char leaves BossBack as it was.
		if ( this.dataChar.CharType == CharTypes.Enemy_Boss)
		{
			this.BossBack.SetActive( true);
			this.bulletCollisionLayer = BulletCollisionLayer.Enemy;
		} else if ( this.dataChar.CharType == CharTypes.Enemy_Minion) {
			this.BossBack.SetActive( false);
			this.bulletCollisionLayer = BulletCollisionLayer.Enemy;
		} else if ( this.dataChar.CharType == CharTypes.Player)
		{
			this.bulletCollisionLayer = BulletCollisionLayer.Player;
		}

		// Stats
		DataEnemyBaseStats _dataEnemyBaseStats = ManagerGame.Instance.GetEnemyStats( this.dataChar.StatsType);
		// Live stats are built from the base stats for this char's StatsType, then scaled by the
		// current level's multiplier.
		this._dataEnemyStats = DataEnemyLiveStats.Create( _dataEnemyBaseStats);
		this._dataEnemyStats.MultiplyPower( ManagerGame.Instance.CurrentLevel.CurrentDataLevel.EnemyMultiplier);

		// ItemChar
		GameObject _instance = this.LoadItemChar( charID, this.Content);

		this._itemChar.Blow_System.Init();

		// The head is found by the child path body/head, so a char prefab without that path fails
		// here.
		this.Head = _instance.transform.Find( "body").Find( "head");
	}

	public void RefreshStats()
	{
		this._dataEnemyStats.MultiplyPower( ManagerGame.Instance.CurrentLevel.CurrentDataLevel.EnemyMultiplier);
	}


	public void LoadWand( Wands wandID)
    {
    }



	public void LoadSpell( Spells spellID)
	{
		if ( this._itemSpell != null)
		{
            GameObject.Destroy(this._itemSpell.gameObject);
			this._itemSpell = null;
		}

		// The prefab path ends in the spell enum's name, and the new instance is not parented to
		// the enemy.
		GameObject _prefab = UnityEngine.Resources.Load<GameObject>( "Spells/Game/Prefabs/ItemSpell_" + spellID);
		GameObject _instance = GameObject.Instantiate<GameObject>( _prefab);
		this._itemSpell = _instance.GetComponent<ItemSpell>();
		this._itemSpell.spellID = spellID;

		// Reads dataChar, so LoadChar must run before this.
		this._itemSpell.SetCharType( this.dataChar.CharType);

		this._itemSpell.Init();
	}



	public void UnloadAll()
    {
		// NONE makes Hit and EnterFrame ignore the enemy until SetData and Activate run again.
		this.charState = CharState.NONE;

        if (this._itemChar)
        {
            GameObject.Destroy(this._itemChar.gameObject);
			this._itemChar = null;
		}

		if ( this._itemSpell != null)
		{
            GameObject.Destroy(this._itemSpell.gameObject);
			this._itemSpell = null;
		}
    }

	#endregion
}
