using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AudioChannelItem{
	public string id;
	public AudioSource source;

	public AudioChannelItem(string i, AudioSource s){
		id = i;
		source = s;
	}

}
public class AudioChannelManager : MonoBehaviour {
	public static AudioChannelManager instance;
	public Dictionary<string, List<AudioChannelItem>> audioChannels = new Dictionary<string, List<AudioChannelItem>>();
	public Dictionary<string, float> audioTime = new Dictionary<string, float>();
	public float timeDelay = 1f;

	public void Awake(){
		instance = this;
	}

	/// <summary>
	/// Grants a play only if the same clip has been idle longer than timeDelay (when timeDelayed is
	/// set) and fewer than limit instances are active. On success it registers the source, and the
	/// source counts toward the limit until it stops.
	/// </summary>
	public bool CanPlay(string clipName, int limit, AudioSource source, bool timeDelayed){


		bool canPlay = false;

			if (timeDelayed) {
				if (audioTime.ContainsKey (clipName)) {
					// With the 1 second default, a clip last played at 10.0 can play again only
					// after 11.0.
					if (Time.time - audioTime [clipName] > timeDelay) {
						canPlay = true;
					}
				} else {
					canPlay = true;
				}
			} else {
				canPlay = true;
			}


		if (canPlay) {
			if (audioChannels.ContainsKey (clipName)) {
				if (audioChannels [clipName].Count >= limit) {
					canPlay = false;
				} else {
					canPlay = true;
				}
			} else {
				canPlay = true;
			}
		}


		if (canPlay) {
			AudioChannelItem item = new AudioChannelItem (clipName, source);

			if (audioChannels.ContainsKey (clipName)) {
				audioChannels [clipName].Add (item);

			} else {
				List<AudioChannelItem> i = new List<AudioChannelItem>();
				i.Add (item);
				audioChannels.Add (clipName, i);
			}

			if (audioTime.ContainsKey (clipName)) {
				audioTime [clipName] = Time.time;
			} else {
				audioTime.Add (clipName, Time.time);
			}


			StartCoroutine (WatchSource (item));
		}


		return canPlay;

	}

	/// <summary>
	/// Frees the channel slot once the source stops playing; the caller starts the source after
	/// the grant, so the first look is a step later. A null item or source is never registered
	/// for removal, so its slot stays taken.
	/// </summary>
	IEnumerator WatchSource(AudioChannelItem item){
		if (item != null && item.source != null) {
			yield return new WaitForFixedUpdate ();
			while (item.source.isPlaying) {
				yield return new WaitForFixedUpdate ();
			}
			audioChannels [item.id].Remove (item);
		}
	}
}
