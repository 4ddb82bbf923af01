using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The transition into the puzzle scene, shown on the current scene's fader layer.
/// </summary>
public class UILoadLevelManager : MonoBehaviour
{
    /// <summary>
    /// Seconds the transition covers the screen before the puzzle scene opens.
    /// </summary>
    const float FadeTime = 0.5f;

    /// <summary>
    /// Shows the transition on faderLayer and loads the level to play (the last visited level).
    /// What b chooses is not told by the callers (both pass true).
    /// </summary>
    public static void LoadLevle(Transform faderLayer, bool b)
    {
        UILoadLevelManager fader = GameAssetManager.LoadGameObject("UI/LoadLevel").GetComponent<UILoadLevelManager>();
        fader.transform.SetParent(faderLayer, false);
        fader.StartCoroutine(fader.crLoad());
    }

    IEnumerator crLoad()
    {
        yield return new WaitForSeconds(FadeTime);
        SceneManager.LoadScene("GameMain");
    }
}
