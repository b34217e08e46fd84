/*
 * Holds references to a character's blow system, hand sprite, right hand, wand and animator.
 * Start, Init and Reset have empty bodies.
 */
using UnityEngine;

public class ItemChar : MonoBehaviour {
    public BlowSystem Blow_System;
    //...............................................................
    public SpriteRenderer SR_Hand;
    public Transform Hand_Right;
    public ItemWand Wand;
    //...............................................................
    public Animator animator;
    //...............................................................

    void Start() {
    }
    
    public void Init() {
    }

    public void Reset() {
    }
}
