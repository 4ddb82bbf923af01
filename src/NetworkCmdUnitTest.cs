using System;
using UnityEngine;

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

    public void SendRequest(CheatPanelMain.RequestStruct request)
    {
        throw new NotImplementedException();
    }
}
