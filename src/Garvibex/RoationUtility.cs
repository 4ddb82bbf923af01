/*
 * Spins the object endlessly about its local Z axis with DOTween while enabled; each enable resets
 * the angle and restarts the tween.
 */
using UnityEngine;
using DG.Tweening;

namespace Garvibex
{
    public class RoationUtility : MonoBehaviour
    {
        public float m_RotSpeed = 0;
        public bool m_IsCW = false;

        void OnEnable()
        {
            this.transform.DOKill(false);

            this.transform.localEulerAngles = Vector3.zero;

            // The object turns counter-clockwise unless m_IsCW is set, and each half turn lasts
            // m_RotSpeed seconds, so larger values spin slower.
            float z = m_IsCW == false ? 180 : -180;

            this.transform.DOLocalRotate(new Vector3(0, 0, z), m_RotSpeed, RotateMode.Fast)
                .SetLoops(-1, LoopType.Incremental).SetEase(Ease.Linear);
        }

        void OnDisable()
        {
            this.transform.DOKill(false);
        }
    }
}
