/*
 * Animates a tube. Each frame, SuckingFX and the child Canvas follow whether GameMain reports a
 * flying node. Suck fires the "Suck" animator trigger, and SuckDone plays SuckedFX and stops it
 * after a timer of 1.
 */
using PelviRio;
using UnityEngine;

public class UIPuzzleTube : MonoBehaviour
{
    [SerializeField]
    ParticleSystem SuckingFX;

    [SerializeField]
    ParticleSystem SuckedFX;

    Animator mAnimator;

    private void Awake()
    {
        mAnimator = GetComponent<Animator>();
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if(SuckingFX != null)
        {
            // Play and Stop are called only when the state changes, so a running effect is not
            // restarted every frame.
            if(!GameMain.Instance.HasFlyingNode() && SuckingFX.isPlaying)
            {
                SuckingFX.Stop();
                GetComponentInChildren<Canvas>().enabled = false;
            }
            else if(GameMain.Instance.HasFlyingNode() && !SuckingFX.isPlaying)
            {
                SuckingFX.Play();
                GetComponentInChildren<Canvas>().enabled = true;
            }
        }
    }

    public void Suck()
    {
        mAnimator.SetTrigger("Suck");
    }

    public void SuckDone()
    {
        SuckedFX.Play();
        UnityTimer.Start(GameMain.Instance, 1, () =>
        {
            SuckedFX.Stop();
        });
    }
}
