using System.Collections.Generic;

/// <summary>
/// A player as the friend lists show it: server id, name, icon image bytes (PNG or JPG), and the
/// progress and total stars the friends ranking sorts by.
/// </summary>
public class FriendInfo
{
    public string UDID = string.Empty;
    public string Name = string.Empty;
    public List<byte> Icon = new List<byte>();
    public int Progress;
    public int TotalStar;
}
