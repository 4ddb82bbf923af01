// Stand-in for DOTween's shortcut extension methods (DG.Tweening): the DO... calls on transforms
// and UI images that src/ makes, each creating a Tween on that target.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	public static class ShortcutExtensions
	{
		public static Tween DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			return new Tween(target, duration, () => new V4(target.localPosition), (v, e) => target.localPosition = v.V3, new V4(endValue));
		}

		public static Tween DOLocalMoveX(this Transform target, float endValue, float duration)
		{
			return new Tween(target, duration, () => new V4(target.localPosition.x), (v, e) =>
			{
				Vector3 p = target.localPosition;
				target.localPosition = new Vector3(v.x, p.y, p.z);
			}, new V4(endValue));
		}

		/// <summary>Moves to endValue while hopping numJumps times up to jumpPower above the straight path.</summary>
		public static Tween DOLocalJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration)
		{
			return new Tween(target, duration, () => new V4(target.localPosition), (v, e) =>
			{
				float f = e * numJumps - Mathf.Floor(e * numJumps);
				target.localPosition = v.V3 + Vector3.up * (jumpPower * 4f * f * (1f - f));
			}, new V4(endValue));
		}

		public static Tween DOScale(this Transform target, Vector3 endValue, float duration)
		{
			return new Tween(target, duration, () => new V4(target.localScale), (v, e) => target.localScale = v.V3, new V4(endValue));
		}

		/// <summary>Fast: each axis turns the short way round (at most 180 degrees).</summary>
		public static Tween DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
		{
			return new Tween(target, duration, () => new V4(target.localEulerAngles), (v, e) => target.localEulerAngles = v.V3, new V4(endValue),
				(s, end) => new V4(Shortest(end.x - s.x), Shortest(end.y - s.y), Shortest(end.z - s.z)));
		}

		static float Shortest(float degrees)
		{
			degrees %= 360f;
			if (degrees > 180f)
				degrees -= 360f;
			else if (degrees < -180f)
				degrees += 360f;
			return degrees;
		}

		public static Tween DOFade(this Image target, float endValue, float duration)
		{
			return new Tween(target, duration, () => new V4(target.color.a), (v, e) =>
			{
				Color c = target.color;
				target.color = new Color(c.r, c.g, c.b, v.x);
			}, new V4(endValue));
		}

		public static Tween DOColor(this Image target, Color endValue, float duration)
		{
			return new Tween(target, duration, () => new V4(target.color), (v, e) => target.color = v.C, new V4(endValue));
		}

		/// <summary>Kills every tween on this target where it is; returns how many.</summary>
		public static int DOKill(this Component target, bool complete = false)
		{
			int count = 0;
			foreach (Tween t in DOTween.Snapshot())
			{
				if (ReferenceEquals(t.target, target) && !t.killed)
				{
					t.Kill();
					count++;
				}
			}
			return count;
		}
	}
}
