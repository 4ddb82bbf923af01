/// <summary>
/// One player of the sunflower event ranking: Facebook id, name and picture URL, and the
/// sunflower score.
/// </summary>
public class RankUser
{
    public string facebookId = string.Empty;
    public string facebookName = string.Empty;
    public string facebookIcon = string.Empty;
    public int sunflowerScore;
}
