// Stand-in of the engine's audio: a source plays a clip in real time, unless the listener is
// paused; nothing is heard.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class AudioListener
	{
		public static bool pause;
		public static float volume = 1f;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f, pitch = 1f, time;
		public bool loop, playOnAwake = true;
		bool bPlaying;
		public bool isPlaying { get { return bPlaying && !AudioListener.pause; } }
		public void Play() { if (clip == null) return; time = 0; bPlaying = true; }
		public void Stop() { bPlaying = false; time = 0; }
		public void Pause() { bPlaying = false; }
		public void PlayOneShot(AudioClip _clip) { }
		public void PlayOneShot(AudioClip _clip, float volumeScale) { }
		internal void OnAwake() { if (playOnAwake) Play(); }
		internal void Advance()
		{
			if (!bPlaying || AudioListener.pause || clip == null) return;
			time += Time.fUnscaledDelta * pitch;
			if (time < clip.length) return;
			if (loop) time %= clip.length; else Stop();
		}
		internal override void CopyFrom(Object src, Dictionary<Object, Object> map)
		{
			base.CopyFrom(src, map);
			AudioSource o = (AudioSource)src;
			clip = o.clip; volume = o.volume; pitch = o.pitch; loop = o.loop; playOnAwake = o.playOnAwake;
		}
	}
}
