/*
 * Background that adds nothing of its own to BaseBackground.
 */
using UnityEngine;

public class SchoolBackground : BaseBackground
{
}
