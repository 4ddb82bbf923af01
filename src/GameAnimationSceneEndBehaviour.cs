/*
 * When the animator state this behaviour is attached to is exited, calls ComicCompleteEvent on the
 * animator object's UIComic, if it has one.
 */
using UnityEngine;

public class GameAnimationSceneEndBehaviour : StateMachineBehaviour
{
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        GameObject obj = animator.gameObject;
        UIComic script = obj.gameObject.GetComponent<UIComic>();
        if (script != null)
        {
            script.ComicCompleteEvent();
        }
    }
}
