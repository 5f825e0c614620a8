using UnityEngine;

public class AudioManager : MonoBehaviour
{
	public static AudioManager SP;

	void Awake()
	{
		SP = this;
	}

	/// <summary>
	/// Plays the named clip from Resources on a new AudioSource, under parent when one is given,
	/// and returns it so the caller can place it. A sound effect is muted while SFX are off; a
	/// sound that does not loop is removed once its clip has played.
	/// </summary>
	public AudioSource PlaySound(string clipName, Transform parent, bool loop, float volume, bool isSFX, float pitch)
	{
		GameObject go = new GameObject(clipName);
		go.transform.parent = parent;
		AudioSource source = go.AddComponent<AudioSource>();
		source.clip = (AudioClip)Resources.Load(clipName, typeof(AudioClip));
		source.loop = loop;
		source.volume = volume;
		source.pitch = pitch;
		source.mute = isSFX && !PlayerManager.SP.enableSFX;
		source.Play();
		if (!loop)
			Destroy(go, source.clip.length / pitch);
		return source;
	}
}
