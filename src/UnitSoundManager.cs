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
		AudioChannelManager channels = AudioChannelManager.instacne;
		bool foot = type == UnitSoundType.foot;
		if (foot && !channels.CanPlay(clip.name, limit, source, true))
		{
			return;
		}
		source.PlayOneShot(clip, PlayerPrefs.GetFloat("SFX", 1f));
		// the channel counts a source only while it plays, so a shot asks once it has started;
		// past the limit it is stopped
		if (!foot && !channels.CanPlay(clip.name, limit, source, false))
		{
			source.Stop();
		}
	}
}
