/*
 * Background with no members of its own beyond BaseBackground.
 */
using UnityEngine;

public class SnowBackground : BaseBackground
{
    
}
