using UnityEngine;
using PelviRio;

/// <summary>
/// Cheat panel tool that sends one server command by hand, as the user whose UDID is set.
/// </summary>
public class NetworkCmdUnitTest : MonoBehaviour
{
    /// <summary>
    /// The user the test requests are sent as.
    /// </summary>
    private string mUDID = string.Empty;

    public void SetUDID(string udid)
    {
        mUDID = udid;
    }

    /// <summary>
    /// Logs the command with the user it is meant for, then has NetworkHost send it at once.
    /// </summary>
    public void SendRequest(CheatPanelMain.RequestStruct request)
    {
        GameDebug.Log("NetworkCmdUnitTest", mUDID, "Send " + request.cmdType);
        switch (request.cmdType)
        {
            case CmdType.UploadData:
                Singleton<NetworkHost>.Instance.UploadData();
                break;
        }
    }
}
