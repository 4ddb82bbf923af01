/// <summary>
/// One entry of a level ranking from the server. Score is the number as text, and Image is the
/// URL of the player's picture.
/// </summary>
public class FriendScore
{
    public string UDID = string.Empty;
    public string Name = string.Empty;
    public string Score = string.Empty;
    public string Image = string.Empty;
}
