/*
 * Kills any Destructable that enters, unless it is immune to death zones, by marking it as dead
 * from a fall and dealing 100000 damage. Colliders with no Destructable are ignored.
 */
using UnityEngine;

public class ZoneDeath : Zone {


    public bool spike;
    public override void ApplyAction(Collider2D other)
    {
        Destructable destructable = other.GetComponent<Destructable>();
        if(destructable!=null)
        {
            if(!destructable.immuneToDeathZone)
            {
                // A non-spike zone clears the player character's invTimer before the damage; spike
                // zones leave it unchanged.
                if(!spike)
                {
                    if(destructable.GetComponent<DestructablePlayerCharacter>())
                    {
                        destructable.GetComponent<DestructablePlayerCharacter>().invTimer = 0;
                    }
                }
                destructable.diedFromFall = true;
                destructable.TakeDamage(100000,true, false);
            }
        }
    }

}
