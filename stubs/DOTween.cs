// Stand-in for DOTween: the delayed calls that the scripts make, run by the engine stand-in's
// frame loop on its clock.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
	public delegate void TweenCallback();

	public class Tween
	{
		internal float at;
		internal TweenCallback callback;
	}

	public static class DOTween
	{
		internal static readonly List<Tween> tweens = new List<Tween>();

		/// <summary>
		/// Stops every tween; with complete true their callbacks run first.
		/// </summary>
		public static int KillAll(bool complete = false)
		{
			Tween[] killed = tweens.ToArray();
			tweens.Clear();
			if (complete)
				foreach (Tween tween in killed)
					tween.callback();
			return killed.Length;
		}

		internal static void Update()
		{
			foreach (Tween tween in tweens.Where(t => t.at <= EngineLoop.now).ToArray())
			{
				tweens.Remove(tween);
				tween.callback();
			}
		}
	}

	public static class DOVirtual
	{
		public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
		{
			Tween tween = new Tween { at = EngineLoop.now + delay, callback = callback };
			DOTween.tweens.Add(tween);
			return tween;
		}
	}
}
