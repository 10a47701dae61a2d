/*
 * When triggered, makes the linked AI character attack unless it is dead, looking it up on myCont
 * if aiChar is unset, then clears triggered.
 */
using UnityEngine;

public class AttackTrigger : TriggerBase
{
    public DestructableAICharacter aiChar;
    public Transform myCont;

    protected override void DoAction()
    {
        if (!aiChar)
        {
            Debug.Log("NO FISH");
            aiChar = myCont.GetComponent<DestructableAICharacter>();
        }

        if (!aiChar)
        {
            Debug.Log("still NO FISH");
            return;
        }

        if (!aiChar.isDead)
        {
            aiChar.Attack();
        }

        triggered = false;
    }
}
