/// <summary>
/// Commands NetworkHost sends to the game server. The cheat panel picks one by dropdown index, so
/// the dropdown options follow this order.
/// </summary>
public enum CmdType
{
    UploadData,
}
