/*
 * Forwards a footstep call to the unit's sound manager as a foot sound.
 */
using UnityEngine;

public class FootStepManager : MonoBehaviour
{
	public UnitSoundManager soundManager;

	public void FootStep ()
	{
		soundManager.PlayUnitSound (UnitSoundManager.UnitSoundType.foot);
	}
}
