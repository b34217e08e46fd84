/*
 * Pools bullets for one spell. Init must run first to build both lists and pre-create five
 * bullets. Shoot reuses the oldest pooled bullet or makes a new one. Update ticks every live
 * bullet during play and returns passive ones to the pool. DisableLiveBullets sends all live
 * bullets back at once, and IsDone reports when none remain.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ItemSpell : MonoBehaviour
{
    public Spells spellID;
    public GameObject prefabBullet;

    private List<ItemBullet> _arrayLib;
    private List<ItemBullet> _arrayLive;

    private CharTypes _charType;

    public Action<BulletHit, ItemBullet> CallBackFinish;

    public bool hasFrost;

    private void Awake()
    {

    }

    public void Init()
    {
        _arrayLive = new List<ItemBullet>();
        _arrayLib = new List<ItemBullet>();

        ItemBullet bullet;
        for (int i = 0; i < 5; i++)
        {
            bullet = CreateBullet();
            _arrayLib.Add(bullet);
        }
    }

    public void SetCharType(CharTypes charType)
    {
        _charType = charType;
    }

    private ItemBullet CreateBullet()
    {
        ItemBullet item;
        var obj = GameObject.Instantiate(prefabBullet, transform);
        obj.transform.position = Vector3.zero;
        item = obj.GetComponent<ItemBullet>();
        // Bullets take the char type set at creation time, so the five made in Init keep whatever
        // value was current before SetCharType.
        item.SetCharID(_charType);
        return item;
    }


    public ItemBullet Shoot(float angle, Vector3 position, float power, float speedScale = 1, bool miss = false, int bulletID = -1)
    {
        ItemBullet bullet;
        if (_arrayLib.Count > 0)
        {
            bullet = _arrayLib[0];
            _arrayLib.RemoveAt(0);
        }
        else
        {
            bullet = CreateBullet();
        }

        _arrayLive.Add(bullet);
        bullet.bulletID = bulletID;
        bullet.hasFrost = hasFrost;
        // Base speed is 20 times speedScale, so a speedScale of 1.5 gives 30.
        bullet.Activate(angle, power, position, spellID, 20 * speedScale, miss);       
        return bullet;
    }

    public void DisableLiveBullets()
    {
        for (int i = _arrayLive.Count - 1; i >= 0; i--)
        {
            _arrayLive[i].Disable();
            _arrayLib.Add(_arrayLive[i]);
            _arrayLive.RemoveAt(i);
        }
    }

    private void Update()
    {
        // Live bullets are not ticked outside the GAME state, so they stay where they are.
        if (SceneGame.gameState != GameState.GAME)
        {
            return;
        }

        ItemBullet bullet;

        for (int i = 0; i < _arrayLive.Count; i++)
        {
            bullet = _arrayLive[i];
            bullet.EnterFrame();

            if (bullet.state == BulletState.PASSIVE)
            {
                _arrayLive.RemoveAt(i);
                _arrayLib.Add(bullet);
                // Step back after removal so the bullet shifted into slot i is still ticked.
                i--;
            }
        }
    }

    public bool IsDone { get { return _arrayLive.Count == 0 ? true : false; } }
}
