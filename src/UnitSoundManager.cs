using UnityEngine;

/// <summary>
/// A unit's sounds: footsteps and its weapon. AudioChannelManager keeps each clip within limit
/// plays at once (footsteps also spaced in time).
/// </summary>
public class UnitSoundManager : MonoBehaviour {

	public enum UnitSoundType
	{
		foot,
		weapon
	}
	public AudioSource source;
	public AudioClip footClip;
	public AudioClip weaponClip;
	public int limit = 3;

	public void PlayUnitSound(UnitSoundType type)
	{
		AudioClip clip = type == UnitSoundType.foot ? footClip : weaponClip;
		if (AudioChannelManager.instance.CanPlay(clip.name, limit, source, type == UnitSoundType.foot))
		{
			source.PlayOneShot(clip, PlayerPrefs.GetFloat("SFX", 1f));
		}
	}
}
