/*
 * When the animator state this behaviour is attached to is entered, calls ShowShield on the
 * animator object's UITutorialMask, if it has one.
 */
using UnityEngine;

public class GameAnimationMaskStartBehaviour : StateMachineBehaviour
{
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        GameObject obj = animator.gameObject;
        UITutorialMask script = obj.gameObject.GetComponent<UITutorialMask>();
        if (script != null)
        {
            script.ShowShield();
        }
    }
}
