// Small replacement for the HOTween tween library (namespace Holoville.HOTween): only the members
// that the game calls. Tweens run from a hidden behaviour in the engine stand-in's frame loop.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Holoville.HOTween
{
	public enum EaseType { EaseOutSine, EaseInBounce, EaseInOutSine, EaseInOutCirc, EaseInCirc }

	public class TweenParms
	{
		internal List<KeyValuePair<string, object>> props = new List<KeyValuePair<string, object>>();
		internal EaseType ease = EaseType.EaseOutSine;
		internal float delay;

		public TweenParms Prop(string propName, object endValue)
		{
			props.Add(new KeyValuePair<string, object>(propName, endValue));
			return this;
		}

		public TweenParms Ease(EaseType easeType)
		{
			ease = easeType;
			return this;
		}

		public TweenParms Delay(float delay)
		{
			this.delay = delay;
			return this;
		}
	}

	public class Tweener
	{
		internal class Property { public MemberInfo member; public object start; public object end; }

		internal object target;
		internal float duration, delay, elapsed;
		internal EaseType ease;
		internal List<Property> props = new List<Property>();
		internal bool started, paused, killed;

		public void Play() { paused = false; }

		public void Pause() { paused = true; }

		public void Kill() { killed = true; }

		object Get(Property p) { return p.member is FieldInfo ? ((FieldInfo)p.member).GetValue(target) : ((PropertyInfo)p.member).GetValue(target); }

		void Set(Property p, object value)
		{
			if (p.member is FieldInfo) ((FieldInfo)p.member).SetValue(target, value);
			else ((PropertyInfo)p.member).SetValue(target, value);
		}

		internal void Update(float deltaTime)
		{
			if (paused || killed) return;
			elapsed += deltaTime;
			if (elapsed < delay) return;
			if (!started) {
				started = true;
				foreach (Property p in props) p.start = Get(p);
				if (HOTween.overwrite)
					foreach (Tweener other in HOTween.tweens.Where(t => t != this && t.started && !t.killed && t.target == target)) {
						other.props.RemoveAll(o => props.Any(p => p.member.Name == o.member.Name));
						if (other.props.Count == 0) other.killed = true;
					}
			}
			float t = Math.Min(1, (elapsed - delay) / duration);
			float e = HOTween.Ease(ease, t);
			// Only Vector3 and float values are interpolated here; any other property type fails
			// the float cast before the tween ends, whereas HOTween also tweens colours, integers
			// and other types.
			foreach (Property p in props) {
				if (t >= 1) Set(p, p.end);
				else if (p.end is Vector3) Set(p, (Vector3)p.start + ((Vector3)p.end - (Vector3)p.start) * e);
				else Set(p, (float)p.start + ((float)p.end - (float)p.start) * e);
			}
			if (t >= 1) killed = true;
		}
	}

	public static class HOTween
	{
		internal static List<Tweener> tweens = new List<Tweener>();
		internal static bool overwrite;
		static GameObject runner;

		public static void EnableOverwriteManager(bool enable) { overwrite = enable; }

		public static void Init()
		{
			if (runner != null) return;
			tweens.Clear();
			runner = new GameObject("HOTween");
			runner.AddComponent<Runner>();
		}

		public static Tweener To(object target, float duration, TweenParms parms)
		{
			Init();
			Tweener tween = new Tweener { target = target, duration = duration, delay = parms.delay, ease = parms.ease };
			foreach (KeyValuePair<string, object> prop in parms.props) {
				MemberInfo member = (MemberInfo)target.GetType().GetField(prop.Key) ?? target.GetType().GetProperty(prop.Key);
				Type type = member is FieldInfo ? ((FieldInfo)member).FieldType : ((PropertyInfo)member).PropertyType;
				tween.props.Add(new Tweener.Property { member = member, end = type == typeof(Vector3) ? prop.Value : Convert.ChangeType(prop.Value, type) });
			}
			tweens.Add(tween);
			return tween;
		}

		internal static float Ease(EaseType ease, float t)
		{
			switch (ease) {
				case EaseType.EaseOutSine: return (float)Math.Sin(t * Math.PI / 2);
				case EaseType.EaseInOutSine: return (float)(-0.5 * (Math.Cos(Math.PI * t) - 1));
				case EaseType.EaseInCirc: return (float)(1 - Math.Sqrt(1 - t * t));
				case EaseType.EaseInOutCirc: return t < 0.5f ? (float)((1 - Math.Sqrt(1 - 4 * t * t)) / 2) : (float)((Math.Sqrt(1 - Math.Pow(-2 * t + 2, 2)) + 1) / 2);
				default: return 1 - BounceOut(1 - t);
			}
		}

		static float BounceOut(float t)
		{
			if (t < 1 / 2.75f) return 7.5625f * t * t;
			if (t < 2 / 2.75f) return 7.5625f * (t -= 1.5f / 2.75f) * t + 0.75f;
			if (t < 2.5f / 2.75f) return 7.5625f * (t -= 2.25f / 2.75f) * t + 0.9375f;
			return 7.5625f * (t -= 2.625f / 2.75f) * t + 0.984375f;
		}

		class Runner : MonoBehaviour
		{
			void Update()
			{
				foreach (Tweener tween in tweens.ToList()) tween.Update(Time.deltaTime);
				tweens.RemoveAll(t => t.killed);
			}
		}
	}
}
