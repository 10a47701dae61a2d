/*
 * Base for 2D trigger areas: entering calls ApplyAction with the other collider and leaving calls
 * RemoveAction. Both are empty here, so a subclass overrides whichever one it needs.
 */
using UnityEngine;

public class Zone : MonoBehaviour {

    public virtual void OnTriggerEnter2D(Collider2D other)
    {
        ApplyAction(other);
    }

    public virtual void OnTriggerExit2D(Collider2D other)
    {
        RemoveAction(other);
    }

    public BoxCollider2D boxCollider;

    public virtual void ApplyAction(Collider2D other)
    {
    }


    public virtual void RemoveAction(Collider2D other)
    {
    }


}
