/*
 * Sets a Player-tagged character's speedOffset to amount, which defaults to 0.25, on entry, and
 * back to 1 on exit.
 */
using UnityEngine;

public class ZoneReduceSpeed : Zone {


    public float amount = 0.25f;

    public override void ApplyAction(Collider2D other)
    {
        if(other.tag == "Player")
        {
            other.GetComponent<DestructableCharacter>().speedOffset = amount;
        }
    }

    public override void RemoveAction(Collider2D other)
    {
        if(other.tag == "Player")
        {
            // Exit sets the offset to 1 rather than to its earlier value, so leaving one of two
            // overlapping zones restores full speed while the player is still inside the other.
            other.GetComponent<DestructableCharacter>().speedOffset = 1;
        }
    }

}
