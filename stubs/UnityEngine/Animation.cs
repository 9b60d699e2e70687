// Stand-in of the engine's legacy Animation: named states over clips. A playing state's time
// advances by deltaTime x speed (a negative speed runs it back), wraps for looping clips and
// stays at the end for the others, which then stop. A clip may carry curves of the transform's
// local position and rotation, which its playing state applies to the object.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

	public struct Keyframe
	{
		public float time, value;
		public Keyframe(float _time, float _value) { time = _time; value = _value; }
	}

	public class AnimationCurve
	{
		public Keyframe[] keys;
		public AnimationCurve(params Keyframe[] _keys) { keys = _keys; }
		// linear between keys, held outside them
		public float Evaluate(float t)
		{
			// Unlike Unity, which interpolates cubically by key tangents, this stub does not.
			if (keys.Length == 0) return 0;
			if (t <= keys[0].time) return keys[0].value;
			for (int i = 1; i < keys.Length; i++)
				if (t <= keys[i].time)
				{
					Keyframe a = keys[i - 1], b = keys[i];
					return a.value + (b.value - a.value) * (t - a.time) / (b.time - a.time);
				}
			return keys[keys.Length - 1].value;
		}
	}

	public sealed class AnimationClip : Object
	{
		public float length = 1f;
		public WrapMode wrapMode;
		/// <summary>
		/// SetCurve ignores relativePath and type, which Unity uses to pick the animated object and
		/// component.
		/// </summary>
		internal readonly Dictionary<string, AnimationCurve> curves = new Dictionary<string, AnimationCurve>();
		// curves of Transform "localPosition.x" ... and "localRotation.x" ... on the clip's object
		public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve) { curves[propertyName] = curve; }

		internal void Apply(Transform t, float fTime)
		{
			AnimationCurve c;
			if (curves.TryGetValue("localPosition.x", out c))
				t.localPosition = new Vector3(c.Evaluate(fTime), curves["localPosition.y"].Evaluate(fTime), curves["localPosition.z"].Evaluate(fTime));
			if (curves.TryGetValue("localRotation.x", out c))
				t.localRotation = Quaternion.Normalize(new Quaternion(c.Evaluate(fTime), curves["localRotation.y"].Evaluate(fTime),
					curves["localRotation.z"].Evaluate(fTime), curves["localRotation.w"].Evaluate(fTime)));
		}
	}

	public sealed class AnimationState
	{
		public string name;
		public AnimationClip clip;
		public float time, speed = 1f, weight;
		public bool enabled;
		public WrapMode wrapMode;
		public float length { get { return clip.length; } }

		internal void Advance(float dt)
		{
			time += dt * speed;
			WrapMode w = wrapMode == WrapMode.Default ? clip.wrapMode : wrapMode;
			// PingPong wraps like Loop here, whereas Unity plays the clip back and forth.
			if (w == WrapMode.Loop || w == WrapMode.PingPong)
			{
				if (length > 0) { time %= length; if (time < 0) time += length; }
			}
			else if (time >= length || time <= 0)
			{
				time = Mathf.Clamp(time, 0, length);
				if (w != WrapMode.ClampForever) enabled = false;
			}
		}
	}

	public class Animation : Behaviour, IEnumerable
	{
		public AnimationClip clip;
		public bool playAutomatically = true;
		public WrapMode wrapMode;
		bool bEverPlayed;
		readonly List<AnimationState> states = new List<AnimationState>();

		public void AddClip(AnimationClip _clip, string newName)
		{
			states.RemoveAll(s => s.name == newName);
			states.Add(new AnimationState { name = newName, clip = _clip, wrapMode = wrapMode });
			if (clip == null) clip = _clip;
		}
		public AnimationState this[string name]
		{
			get { foreach (AnimationState s in states) if (s.name == name) return s; return null; }
		}
		public IEnumerator GetEnumerator() { return states.GetEnumerator(); }

		public bool isPlaying { get { return states.Exists(s => s.enabled); } }
		public bool IsPlaying(string name) { AnimationState s = this[name]; return s != null && s.enabled; }

		public bool Play() { return clip != null && Play(StateOf(clip).name); }
		public bool Play(string name) { return Play(name, PlayMode.StopSameLayer); }
		public bool Play(string name, PlayMode mode)
		{
			AnimationState s = this[name];
			if (s == null) return false;
			// PlayMode is ignored and every other state stops, whereas Unity's StopSameLayer
			// spares other layers.
			foreach (AnimationState o in states) if (o != s) { o.enabled = false; o.weight = 0; }
			Start(s, 1f);
			return true;
		}
		/// <summary>
		/// No fade: the new state starts at once, whereas Unity fades over fadeLength, 0.3 seconds
		/// by default.
		/// </summary>
		public void CrossFade(string name) { Play(name); }
		public void CrossFade(string name, float fadeLength) { Play(name); }
		public void CrossFade(string name, float fadeLength, PlayMode mode) { Play(name, mode); }
		/// <summary>
		/// The weight is set at once, whereas Unity fades it toward targetWeight.
		/// </summary>
		public void Blend(string name, float targetWeight)
		{
			AnimationState s = this[name];
			if (s != null) Start(s, targetWeight);
		}
		public void Stop() { foreach (AnimationState s in states) { s.enabled = false; s.time = 0; } }
		public void Stop(string name) { AnimationState s = this[name]; if (s != null) { s.enabled = false; s.time = 0; } }

		void Start(AnimationState s, float fWeight)
		{
			bEverPlayed = true;
			// a state stopped at its end starts over
			if (!s.enabled && s.speed >= 0 && s.time >= s.length) s.time = 0;
			if (!s.enabled && s.speed < 0 && s.time <= 0) s.time = s.length;
			s.enabled = true;
			s.weight = fWeight;
			s.clip.Apply(transform, s.time);
		}
		AnimationState StateOf(AnimationClip c)
		{
			foreach (AnimationState s in states) if (s.clip == c) return s;
			AddClip(c, c.name);
			return this[c.name];
		}

		internal void Advance(float dt)
		{
			if (!bEverPlayed && playAutomatically && clip != null) Play();
			foreach (AnimationState s in states.ToArray())
			{
				if (!s.enabled) continue;
				s.Advance(dt);
				s.clip.Apply(transform, s.time);
			}
		}

		internal override void CopyFrom(Object src, Dictionary<Object, Object> map)
		{
			base.CopyFrom(src, map);
			Animation o = (Animation)src;
			clip = o.clip; playAutomatically = o.playAutomatically; wrapMode = o.wrapMode;
			foreach (AnimationState s in o.states)
				states.Add(new AnimationState { name = s.name, clip = s.clip, time = s.time, speed = s.speed, weight = s.weight, enabled = s.enabled, wrapMode = s.wrapMode });
		}
	}
}
