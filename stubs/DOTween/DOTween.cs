// Stand-in for DOTween (DG.Tweening): tweens that change a value over the engine's frames, with
// delays, loops, eases and completion callbacks, advanced by a hidden "[DOTween]" object.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public delegate void TweenCallback();

	public enum Ease { Linear, OutQuad }

	public enum LoopType { Restart, Yoyo, Incremental }

	public enum RotateMode { Fast }

	public static class DOTween
	{
		static readonly List<Tween> sTweens = new List<Tween>();
		static DOTweenHost sHost;

		/// <summary>Tweens that are alive and neither paused nor complete (a waiting delay counts).</summary>
		public static int TotalPlayingTweens()
		{
			Check();
			int count = 0;
			foreach (Tween t in sTweens)
				if (t.IsPlaying())
					count++;
			return count;
		}

		/// <summary>Forgets the tweens of an earlier run whose host was destroyed.</summary>
		static void Check()
		{
			if (!ReferenceEquals(sHost, null) && sHost == null)
			{
				sHost = null;
				sTweens.Clear();
			}
		}

		internal static void Add(Tween tween)
		{
			Check();
			if (ReferenceEquals(sHost, null))
			{
				GameObject go = new GameObject("[DOTween]");
				UnityEngine.Object.DontDestroyOnLoad(go);
				sHost = go.AddComponent<DOTweenHost>();
			}
			sTweens.Add(tween);
		}

		internal static void Remove(Tween tween)
		{
			sTweens.Remove(tween);
		}

		internal static List<Tween> Snapshot()
		{
			return new List<Tween>(sTweens);
		}

		internal static void Tick(float dt)
		{
			foreach (Tween t in Snapshot())
			{
				try
				{
					t.Tick(dt);
				}
				catch (Exception e)
				{
					Debug.LogException(e);
				}
			}
		}
	}

	sealed class DOTweenHost : MonoBehaviour
	{
		void Update()
		{
			DOTween.Tick(Time.deltaTime);
		}
	}

	/// <summary>Up to four floats: a number, a vector or a colour being tweened.</summary>
	struct V4
	{
		public float x, y, z, w;

		public V4(float x, float y = 0f, float z = 0f, float w = 0f)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public V4(Vector3 v) : this(v.x, v.y, v.z) { }
		public V4(Color c) : this(c.r, c.g, c.b, c.a) { }
		public Vector3 V3 { get { return new Vector3(x, y, z); } }
		public Color C { get { return new Color(x, y, z, w); } }
		public static V4 operator +(V4 a, V4 b) { return new V4(a.x + b.x, a.y + b.y, a.z + b.z, a.w + b.w); }
		public static V4 operator -(V4 a, V4 b) { return new V4(a.x - b.x, a.y - b.y, a.z - b.z, a.w - b.w); }
		public static V4 operator *(V4 a, float k) { return new V4(a.x * k, a.y * k, a.z * k, a.w * k); }
	}

	/// <summary>
	/// Moves a value from what the target has when the tween starts (after its delay) to an end
	/// value. Plays at once unless paused; killed when complete or when its target is destroyed.
	/// </summary>
	public class Tween
	{
		internal readonly UnityEngine.Object target;
		internal bool started, killed;
		readonly float mDuration;
		readonly Func<V4> mGet;
		readonly Action<V4, float> mSet;
		readonly V4 mEnd;
		readonly Func<V4, V4, V4> mChange;
		V4 mStart, mDelta;
		float mDelay, mDelayLeft, mPosition;
		int mLoops = 1;
		LoopType mLoopType;
		Ease mEase = Ease.OutQuad;
		bool mPlaying = true, mComplete;
		TweenCallback mOnComplete;

		/// <param name="set">Gets the value and the eased progress of the current loop.</param>
		/// <param name="change">Turns start and end into the change to apply (default end - start).</param>
		internal Tween(UnityEngine.Object target, float duration, Func<V4> get, Action<V4, float> set, V4 end, Func<V4, V4, V4> change = null)
		{
			this.target = target;
			mDuration = duration;
			mGet = get;
			mSet = set;
			mEnd = end;
			mChange = change;
			DOTween.Add(this);
		}

		public Tween Pause()
		{
			mPlaying = false;
			return this;
		}

		public Tween Play()
		{
			mPlaying = true;
			return this;
		}

		/// <summary>Stops the tween for good where it is.</summary>
		public void Kill()
		{
			if (killed)
				return;
			killed = true;
			DOTween.Remove(this);
		}

		/// <summary>False once killed: when complete, or at the frame after its target is destroyed, too.</summary>
		public bool IsActive()
		{
			return !killed;
		}

		/// <summary>Puts the start value back and pauses, ready to play from the beginning.</summary>
		public Tween Rewind(bool includeDelay = true)
		{
			if (started)
				Goto(0f);
			mPosition = 0f;
			mDelayLeft = includeDelay ? mDelay : 0f;
			mComplete = false;
			mPlaying = false;
			return this;
		}

		public Tween OnComplete(TweenCallback action)
		{
			mOnComplete = action;
			return this;
		}

		public Tween SetDelay(float delay)
		{
			if (!started)
				mDelay = mDelayLeft = delay;
			return this;
		}

		/// <summary>Loops -1 repeat for ever; 0 counts as 1.</summary>
		public Tween SetLoops(int loops, LoopType loopType = LoopType.Restart)
		{
			mLoops = loops < 0 ? -1 : Math.Max(loops, 1);
			mLoopType = loopType;
			return this;
		}

		public Tween SetEase(Ease ease)
		{
			mEase = ease;
			return this;
		}

		internal bool IsPlaying()
		{
			return !killed && mPlaying && !mComplete && target != null;
		}

		internal void Tick(float dt)
		{
			if (killed)
				return;
			if (target == null)
			{
				Kill();
				return;
			}
			if (!mPlaying || mComplete)
				return;
			if (mDelayLeft > 0f)
			{
				mDelayLeft -= dt;
				if (mDelayLeft > 0f)
					return;
				dt = -mDelayLeft;
				mDelayLeft = 0f;
			}
			if (!started)
				Startup();
			mPosition += dt;
			if (mLoops > 0 && mPosition >= mDuration * mLoops)
				Complete();
			else
				Goto(mPosition);
		}

		void Startup()
		{
			started = true;
			mStart = mGet();
			mDelta = mChange != null ? mChange(mStart, mEnd) : mEnd - mStart;
		}

		void Complete()
		{
			Goto(mDuration * mLoops);
			mComplete = true;
			killed = true;
			DOTween.Remove(this);
			if (mOnComplete != null)
				mOnComplete();
		}

		/// <summary>Sets the target to the tween's value at a time from its start (delay not counted).</summary>
		void Goto(float at)
		{
			int loop;
			float p;
			if (mDuration <= 0f)
			{
				loop = Math.Max(mLoops - 1, 0);
				p = 1f;
			}
			else
			{
				loop = (int)(at / mDuration);
				p = at / mDuration - loop;
				if (mLoops > 0 && loop >= mLoops)
				{
					loop = mLoops - 1;
					p = 1f;
				}
			}
			if (mLoopType == LoopType.Yoyo && loop % 2 == 1)
				p = 1f - p;
			float e = Evaluate(mEase, p);
			float k = mLoopType == LoopType.Incremental ? loop + e : e;
			mSet(mStart + mDelta * k, e);
		}

		static float Evaluate(Ease ease, float t)
		{
			return ease == Ease.Linear ? t : 1f - (1f - t) * (1f - t);
		}
	}
}
