// Stand-in for the HOTween tweening library: tweens named Vector3, Quaternion and Color properties of a target on unscaled time.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Holoville.HOTween.Core;

namespace Holoville.HOTween.Core
{
	public class TweenDelegate
	{
		public delegate void TweenCallback();
	}
}

namespace Holoville.HOTween
{
	public enum EaseType
	{
		EaseInCubic,
		EaseOutCubic
	}

	public enum Axis
	{
		X,
		Y,
		Z
	}

	public class TweenParms
	{
		internal readonly List<KeyValuePair<string, object>> props = new List<KeyValuePair<string, object>>();
		internal EaseType ease;
		internal float delay;
		internal TweenDelegate.TweenCallback onComplete;

		/// <summary>
		/// Returns void, whereas the library's TweenParms methods return the TweenParms so calls
		/// can be chained.
		/// </summary>
		public void Prop(string propName, object endVal) { props.Add(new KeyValuePair<string, object>(propName, endVal)); }

		public void Ease(EaseType easeType) { ease = easeType; }

		public void Delay(float delay) { this.delay = delay; }

		public void OnComplete(TweenDelegate.TweenCallback function) { onComplete = function; }
	}

	public static class HOTween
	{
		static readonly List<Tween> tweens = new List<Tween>();

		static HOTween()
		{
			UnityEngine.Engine.Updating += Update;
			UnityEngine.Engine.Resetting += tweens.Clear;
		}

		public static void To(object target, float duration, TweenParms parms) { Add(target, duration, parms, false); }

		public static void From(object target, float duration, TweenParms parms) { Add(target, duration, parms, true); }

		static void Add(object target, float duration, TweenParms parms, bool from)
		{
			Tween tween = new Tween { target = target, duration = duration, parms = parms };
			foreach (KeyValuePair<string, object> prop in parms.props) {
				MemberInfo member = (MemberInfo)target.GetType().GetProperty(prop.Key, BindingFlags.Public | BindingFlags.Instance)
					?? target.GetType().GetField(prop.Key, BindingFlags.Public | BindingFlags.Instance);
				tween.members.Add(member);
				if (from) {
					tween.ends.Add(Get(target, member));
					tween.starts.Add(prop.Value);
					Set(target, member, prop.Value);
				} else {
					tween.ends.Add(prop.Value);
				}
			}
			tween.started = from;
			tweens.Add(tween);
		}

		static void Update()
		{
			foreach (Tween tween in tweens.ToArray()) {
				if (tween.target is UnityEngine.Object && (UnityEngine.Object)tween.target == null) {
					tweens.Remove(tween);
					continue;
				}
				// Advances on unscaled time, so timeScale 0 doesn't stop these tweens; the library
				// by default follows scaled time.
				tween.elapsed += Time.unscaledDeltaTime;
				if (tween.elapsed < tween.parms.delay) {
					continue;
				}
				if (!tween.started) {
					tween.started = true;
					foreach (MemberInfo member in tween.members) {
						tween.starts.Add(Get(tween.target, member));
					}
				}
				float t = tween.duration > 0f ? Mathf.Clamp01((tween.elapsed - tween.parms.delay) / tween.duration) : 1f;
				float eased = tween.parms.ease == EaseType.EaseInCubic ? t * t * t : (t - 1f) * (t - 1f) * (t - 1f) + 1f;
				for (int i = 0; i < tween.members.Count; i++) {
					Set(tween.target, tween.members[i], Lerp(tween.starts[i], tween.ends[i], eased));
				}
				if (t >= 1f) {
					tweens.Remove(tween);
					if (tween.parms.onComplete != null) {
						try {
							tween.parms.onComplete();
						} catch (Exception e) {
							UnityEngine.Debug.LogException(e);
						}
					}
				}
			}
		}

		/// <summary>
		/// Only Vector3, Quaternion and Color are interpolated; any other value falls to the Color
		/// cast and throws, while the library also tweens floats and other types.
		/// </summary>
		static object Lerp(object a, object b, float t)
		{
			if (a is Vector3) {
				return Vector3.Lerp((Vector3)a, (Vector3)b, t);
			}
			if (a is Quaternion) {
				return Quaternion.Slerp((Quaternion)a, (Quaternion)b, t);
			}
			return Color.Lerp((Color)a, (Color)b, t);
		}

		static object Get(object target, MemberInfo member)
		{
			return member is PropertyInfo ? ((PropertyInfo)member).GetValue(target) : ((FieldInfo)member).GetValue(target);
		}

		static void Set(object target, MemberInfo member, object value)
		{
			if (member is PropertyInfo) {
				((PropertyInfo)member).SetValue(target, value);
			} else {
				((FieldInfo)member).SetValue(target, value);
			}
		}

		class Tween
		{
			public object target;
			public float duration;
			public TweenParms parms;
			public float elapsed;
			public bool started;
			public readonly List<MemberInfo> members = new List<MemberInfo>();
			public readonly List<object> starts = new List<object>();
			public readonly List<object> ends = new List<object>();
		}
	}
}
