/*
 * Uses every BaseBackground behaviour unchanged and adds nothing of its own.
 */
using UnityEngine;

public class EvilBackground : BaseBackground
{
}
