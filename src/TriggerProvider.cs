/*
 * Passes each 2D trigger entry to the handler in onTriggerEnter and does nothing if none is set.
 */
using System;
using UnityEngine;

public class TriggerProvider : MonoBehaviour
{
    public Action<Collider2D> onTriggerEnter;

    private void raiseOnTriggerEnter(Collider2D collider)
    {
        if (onTriggerEnter != null)
        {
            onTriggerEnter(collider);
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        raiseOnTriggerEnter(collision);
    }
}
