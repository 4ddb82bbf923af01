// Stand-in for DOTween's DOTweenAnimation component (DG.Tweening): only the id and autoPlay that
// its one prefab sets; no prefab or script gives it an animation type, so it makes no tween.
using UnityEngine;

namespace DG.Tweening
{
	public class DOTweenAnimation : MonoBehaviour
	{
		public string id = string.Empty;
		public bool autoPlay = true;

		/// <summary>With no animation type there is no tween to play again.</summary>
		public void DORestart(bool fromHere = false) { }

		public void DORestartById(string id) { }
	}
}
