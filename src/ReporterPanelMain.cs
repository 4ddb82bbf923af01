/*
 * Wraps a Reporter log viewer on the same object as a single panel. Init creates it from a prefab
 * once and reactivates it on every call; Start hides the reporter, and OnPreStart sets its font
 * size from the screen width and attaches the current user id.
 */
using UnityEngine;

public class ReporterPanelMain : MonoBehaviour
{
    static ReporterPanelMain sSelf;
    public static ReporterPanelMain Instance
    {
        get
        {
            if (sSelf == null)
            {
                sSelf = FindObjectOfType<ReporterPanelMain>();
            }
            return sSelf;
        }
    }


    private Reporter reporter;

    // Use this for initialization
    void Start()
    {
        reporter = gameObject.GetComponent<Reporter>();
        reporter.show = false;
    }

    public static void Init(GameObject prefab)
    {
        if (sSelf == null)
        {
            var obj = Instantiate(prefab);
            sSelf = obj.GetComponent<ReporterPanelMain>();
        }
        sSelf.gameObject.SetActive(true);
    }

    /// <summary>
    /// Fetches the Reporter again in case Start has not run yet.
    /// </summary>
    void OnPreStart()
    {
        if (reporter == null)
        {
            reporter = gameObject.GetComponent<Reporter>();
        }
        // Screens narrower than 1100 pixels get size 16; wider ones get 20.
        if (Screen.width < 1100)  // set Samsung Galaxy S5 size
        {
            // set font size
            reporter.size = new Vector2(16, 16);
        }
        else
        {
            // set font size
            reporter.size = new Vector2(20, 20);
        }

        // Attaches the current user id to the reporter's user data.
        reporter.UserData = UserStatusManager.Instance.GetCurrentUserId();

    }

    void OnHideReporter()
    {

    }
    void OnShowReporter()
    {

    }
    void OnLog(Reporter.Log log)
    {

    }
}
