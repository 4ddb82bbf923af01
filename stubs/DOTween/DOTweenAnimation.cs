// Stand-in for DOTween's DOTweenAnimation component (DG.Tweening): a tween set up in fields (as a
// prefab would fill them) on its own object, made at Start and restarted by calls.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	public enum DOTweenAnimationType { None, LocalMove, Scale, LocalRotate, Fade, Color }

	public class DOTweenAnimation : MonoBehaviour
	{
		public string id = string.Empty;
		public DOTweenAnimationType animationType;
		public float duration = 1f;
		public float delay;
		public Ease easeType = Ease.OutQuad;
		public int loops = 1;
		public LoopType loopType;
		/// <summary>The end value is added to the start value instead of replacing it.</summary>
		public bool isRelative;
		public bool autoPlay = true;
		public Vector3 endValueV3;
		public float endValueFloat;
		public Color endValueColor = Color.white;

		Tween mTween;

		void Start()
		{
			if (mTween == null)
			{
				Create();
				if (!autoPlay && mTween != null)
					mTween.Pause();
			}
		}

		/// <summary>Plays the tween again from its start; fromHere takes the start from the target's present state.</summary>
		public void DORestart(bool fromHere = false)
		{
			if (mTween == null || mTween.killed)
				Create();
			if (mTween == null)
				return;
			if (fromHere)
				mTween.started = false;
			mTween.Restart();
		}

		/// <summary>Restarts every animation's tween that has this id.</summary>
		public void DORestartById(string id)
		{
			if (this.id == id && (mTween == null || mTween.killed))
				Create();
			foreach (Tween t in DOTween.Snapshot())
				if (t.stringId == id && !t.killed)
					t.Restart();
		}

		void Create()
		{
			Image image = animationType == DOTweenAnimationType.Fade || animationType == DOTweenAnimationType.Color ? GetComponent<Image>() : null;
			switch (animationType)
			{
				case DOTweenAnimationType.LocalMove:
					mTween = transform.DOLocalMove(endValueV3, duration);
					break;
				case DOTweenAnimationType.Scale:
					mTween = transform.DOScale(endValueV3, duration);
					break;
				case DOTweenAnimationType.LocalRotate:
					mTween = transform.DOLocalRotate(endValueV3, duration);
					break;
				case DOTweenAnimationType.Fade:
					mTween = image != null ? image.DOFade(endValueFloat, duration) : null;
					break;
				case DOTweenAnimationType.Color:
					mTween = image != null ? image.DOColor(endValueColor, duration) : null;
					break;
				default:
					mTween = null;
					break;
			}
			if (mTween == null)
				return;
			mTween.SetDelay(delay).SetLoops(loops, loopType).SetEase(easeType);
			mTween.relative = isRelative;
			mTween.autoKill = false;
			mTween.stringId = id;
		}
	}
}
