/*
 * When the animator state this behaviour is attached to is exited, calls HideShield on the
 * animator object's UITutorialMask, if it has one.
 */
using UnityEngine;

public class GameAnimationMaskEndBehaviour : StateMachineBehaviour
{
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        GameObject obj = animator.gameObject;
        UITutorialMask script = obj.gameObject.GetComponent<UITutorialMask>();
        if (script != null)
        {
            script.HideShield();
        }
    }
}
