using System;
using UnityEngine;

/// <summary>
/// The player's character, the sibling of ItemEnemyNew. It walks in from the left (ScrollBy),
/// then stands, aims at the touch point and shoots its spell while the touch is held and its mana
/// pays the spell. Enemy bullets take its health unless its shield is on or its mana pays the
/// wand's shield; at zero it dies and reports "GameOver" to SceneGame. SceneGame drives it (and
/// its mana bar) through EnterFrame.
/// </summary>
public class ItemPlayer : Character
{
	private static ItemPlayer _instance;
	public static ItemPlayer Instance { get { return _instance; } }

	/// <summary>
	/// Receives "Ready" when the walk-in ends.
	/// </summary>
	public Action<string> CallBackAction;

	public float moveSpeed = 4f;
	// In the tutorial the player takes hits but loses no health.
	public bool tutorialMode;

	public Transform Content;

	public PanelPlayerMana Panel_PlayerMana;

	public float healthMax;
	public float healthValue;

	private DataHeroLiveStats _dataHeroStats;
	private DataSpellLiveStats _dataSpellStats;
	private DataWandLiveStats _dataWandStats;

	private float _scrollTargetX;
	private Vector3 _readyPosition;
	private float _shootTimeValue;
	private float _shootAngle;

	private void Awake()
	{
		_instance = this;
	}

	public void SetData(Chars charID, Wands wandID, Spells spellID)
	{
		this.charState = CharState.NONE;
		this.bulletCollisionLayer = BulletCollisionLayer.Player;

		this.LoadChar(charID);
		this.LoadWand(wandID);
		this.LoadSpell(spellID);

		// The dividers follow the maximum, so the bar is filled before its single Activate.
		this.FillMana();
		this.Panel_PlayerMana.Activate();
	}

	public override void Activate(Vector3 p)
	{
		this.gameObject.SetActive(true);

		this._itemSpell.DisableLiveBullets();

		this._xValue = p.x;
		this._yValue = p.y;
		this.transform.position = p;

		this.healthValue = this.healthMax;
		this.FillMana();
		this._shootTimeValue = 0;

		this.SetDirection(1);
		this._itemChar.Hand_Right.localEulerAngles = Vector3.zero;
		this._itemWand.Show();

		if (this.currentAnimState == CharAnimationState.Dead || this.currentAnimState == CharAnimationState.DeadHead)
		{
			this.SetCharacterAnimState(CharAnimationState.Reset);
		}
		this.SetCharacterAnimState(CharAnimationState.Idle);
		this.charState = CharState.IDLE;
	}

	/// <summary>
	/// Walks right by distance at moveSpeed, then stands and sends "Ready".
	/// </summary>
	public void ScrollBy(float distance)
	{
		this._scrollTargetX = this._xValue + distance;
		this.charState = CharState.SCROLL;
		this.SetCharacterAnimState(CharAnimationState.Walk);
	}

	public void EnterFrame()
	{
		this.Panel_PlayerMana.EnterFrame();

		if (this._shootTimeValue > 0)
		{
			this._shootTimeValue -= Time.deltaTime;
		}

		if (this.charState != CharState.SCROLL)
			return;

		this._xValue += this.moveSpeed * Time.deltaTime;
		bool arrived = this._scrollTargetX <= this._xValue;
		if (arrived)
		{
			this._xValue = this._scrollTargetX;
		}
		this.transform.position = new Vector3(this._xValue, this._yValue, this.transform.position.z);

		if (arrived)
		{
			this._readyPosition = this.transform.position;
			this.charState = CharState.IDLE;
			this.SetCharacterAnimState(CharAnimationState.Idle);
			if (this.CallBackAction != null)
			{
				this.CallBackAction("Ready");
			}
		}
	}

	/// <summary>
	/// Turns toward the screen point and points the arm (and the wand in its hand) at it.
	/// </summary>
	public void SetArmAngle(Vector3 screenPosition)
	{
		if (this.charState != CharState.IDLE)
			return;

		Vector3 target = Camera.main.ScreenToWorldPoint(screenPosition);
		this.SetDirection(target.x < this.transform.position.x ? -1 : 1);

		Transform hand = this._itemChar.Hand_Right;
		this._shootAngle = Mathf.Atan2(target.y - hand.position.y, target.x - hand.position.x) * Mathf.Rad2Deg;
		// Content is mirrored when facing left, so the local angle is mirrored too.
		float localAngle = this._charDirection == 1 ? this._shootAngle : 180 - this._shootAngle;
		hand.localEulerAngles = new Vector3(0, 0, localAngle);
	}

	/// <summary>
	/// Called every frame while the touch is held; shoots once per charShootInterval. The touch
	/// index goes on the bullet, so SceneGame can count kills per touch; a touch held from before
	/// the run (index -1) has no slot and does not shoot until the player presses again.
	/// </summary>
	public void TouchDown(int touchIndex)
	{
		if (this.charState != CharState.IDLE || touchIndex < 0)
			return;

		this.SetCharacterAnimState(CharAnimationState.Shoot);

		if (this._shootTimeValue > 0)
			return;
		// Each shot costs the spell's mana (none in the tutorial); short of it the touch waits.
		if (!this.tutorialMode && !this.Panel_PlayerMana.SubtractMana(this._dataSpellStats.manaCost))
			return;
		this._shootTimeValue = ManagerGame.Instance.GameStats.charShootInterval;

		ManagerSounds.PlayEffect2("spell_" + this._itemSpell.spellID + "_shoot");

		// Boosts: POWERSHOT doubles the shot's damage, BIGWAND doubles its size (and so its reach).
		DataPlayer player = ManagerGame.Instance.Player;
		float power = UnityEngine.Random.Range(this._dataSpellStats.damageMin, this._dataSpellStats.damageMax);
		if (player.dataBoostPowerShot.State == BoostState.ACTIVE)
		{
			power *= 2;
		}
		ItemBullet bullet = this._itemSpell.Shoot(this._shootAngle, this._itemWand.PointTarget.position, power, 1, false, touchIndex);
		bullet.transform.localScale = Vector3.one * (player.dataBoostBigWand.State == BoostState.ACTIVE ? 2 : 1);
	}

	public void TouchUp()
	{
		if (this.charState != CharState.IDLE)
			return;

		this.SetCharacterAnimState(CharAnimationState.Idle);
	}

	public override void Hit(BulletHit hitPlace, ItemBullet itemBullet, int bulletID = -1)
	{
		if (this.charState == CharState.DYING || this.charState == CharState.DEAD)
			return;

		itemBullet.Hit(BulletHit.Body);

		// The shield (the SHIELD boost) stops the bullet before it takes any health.
		if (this.tutorialMode || this.Item_Shield.IsOn)
			return;

		// The wand's shield takes the bullet while the mana covers its cost.
		if (this.Panel_PlayerMana.SubtractMana(this._dataWandStats.shieldCost))
		{
			this.Panel_PlayerMana.AnimateShield();
			return;
		}

		this.healthValue -= itemBullet.Power;
		if (0 < this.healthValue)
			return;

		this.Die(hitPlace, itemBullet);
	}

	/// <summary>
	/// Debug kill (the test UI's game-over button).
	/// </summary>
	public void KillPlayer()
	{
		if (this.charState == CharState.DYING || this.charState == CharState.DEAD)
			return;

		this.Die(BulletHit.Body, null);
	}

	private void Die(BulletHit hitPlace, ItemBullet itemBullet)
	{
		this.healthValue = 0;
		this.charState = CharState.DYING;

		this._itemWand.FadeOut();
		this.SetCharacterAnimState(hitPlace == BulletHit.Head ? CharAnimationState.DeadHead : CharAnimationState.Dead);

		SceneGame.Instance.CallBackPlayer("GameOver", hitPlace.ToString(), itemBullet);
	}

	/// <summary>
	/// After the tutorial the player is put back where the tutorial walk-in ended, ready to play.
	/// </summary>
	public void ReadyFromTutorial()
	{
		this.tutorialMode = false;

		this._xValue = this._readyPosition.x;
		this._yValue = this._readyPosition.y;
		this.transform.position = this._readyPosition;

		this.charState = CharState.IDLE;
		this.SetCharacterAnimState(CharAnimationState.Idle);
	}

	/// <summary>
	/// Full health and mana again (level up, start after the tutorial).
	/// </summary>
	public void Refresh()
	{
		this.healthValue = this.healthMax;
		this.FillMana();
		this._itemWand.Show();
	}

	/// <summary>
	/// The bar full at the hero's mana, refilling at the wand's regen, its shield marker at the wand's cost.
	/// </summary>
	private void FillMana()
	{
		this.Panel_PlayerMana.FillMana(this._dataHeroStats.mana, this._dataWandStats.manaRegen);
		this.Panel_PlayerMana.SetShieldValue(this._dataWandStats.shieldCost);
	}

	public void SetDirection(int direction)
	{
		if (this._charDirection == direction)
			return;

		this._charDirection = direction;
		this.Content.localScale = new Vector3(direction, 1, 1);
	}

	#region data model

	public void LoadChar(Chars charID)
	{
		if (this._itemChar)
		{
			GameObject.Destroy(this._itemChar.gameObject);
			this._itemChar = null;
		}

		this.dataChar = ManagerGame.Instance.GetCharByID(charID);

		// Health from the hero's stats at its level, extra levels included (as the shop shows).
		this._dataHeroStats = DataHeroLiveStats.Create(ManagerGame.Instance.GetHeroStats(this.dataChar.StatsType));
		this._dataHeroStats.MultiplyPower(ManagerGame.Instance.CharMult(this.dataChar.Level + this.dataChar.LevelAdditional));
		this.healthMax = this._dataHeroStats.health;
		this.healthValue = this.healthMax;

		this.LoadItemChar(charID, this.Content);
	}

	public void LoadWand(Wands wandID)
	{
		// Mana regen from the wand's stats at its level, extra levels included; its shield cost as is.
		DataWand dataWand = ManagerGame.Instance.GetWandByID(wandID);
		this._dataWandStats = DataWandLiveStats.Create(ManagerGame.Instance.GetWandStats(dataWand.StatsType));
		this._dataWandStats.MultiplyPower(ManagerGame.Instance.CharMult(dataWand.Level + dataWand.LevelAdditional));
	}

	public void LoadSpell(Spells spellID)
	{
		if (this._itemSpell != null)
		{
			GameObject.Destroy(this._itemSpell.gameObject);
			this._itemSpell = null;
		}

		// Damage from the spell's stats at its level, extra levels included.
		DataSpell dataSpell = ManagerGame.Instance.GetSpellByID(spellID);
		this._dataSpellStats = DataSpellLiveStats.Create(ManagerGame.Instance.GetSpellStats(dataSpell.StatsType));
		this._dataSpellStats.MultiplyPower(ManagerGame.Instance.CharMult(dataSpell.Level + dataSpell.LevelAdditional));

		GameObject prefab = UnityEngine.Resources.Load<GameObject>("Spells/Game/Prefabs/ItemSpell_" + spellID);
		GameObject instance = GameObject.Instantiate<GameObject>(prefab);
		this._itemSpell = instance.GetComponent<ItemSpell>();
		this._itemSpell.spellID = spellID;
		this._itemSpell.SetCharType(CharTypes.Player);
		this._itemSpell.Init();
	}

	#endregion
}
