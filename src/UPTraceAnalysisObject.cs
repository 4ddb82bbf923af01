using UnityEngine;
using PelviRio;

/// <summary>
/// Scene-side state of the Polymer trace reports, kept on the shared GameInstance object.
/// </summary>
public class UPTraceAnalysisObject : Singleton<UPTraceAnalysisObject>
{
    /// <summary>
    /// The "F" flag of the shop and payment reports: whether the player is inside a level.
    /// </summary>
    public bool IsInLevel;
}
