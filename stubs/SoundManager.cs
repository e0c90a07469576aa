// Stand-in for the SoundManager plug-in. There is no art: a clip is blank and carries its name,
// which the engine stand-in writes out when the clip plays.
using UnityEngine;

public class SoundManager
{
	public static AudioClip Load(string name) => new AudioClip { name = name };

	public static void PlaySFX(AudioClip clip) => AudioSource.PlayClipAtPoint(clip, Vector3.zero);
}
