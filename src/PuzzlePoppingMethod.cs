/// <summary>
/// How a node is popped (PuzzleNodeInstance.CreatePoppingMethod); a node may refuse some ways
/// (PuzzleNodeInstance.CanPop).
/// </summary>
public class PuzzlePoppingMethod
{
	public enum ElimitateType
	{
		PuzzleItem,
		SelfPop,
		Skill,
	}

	public PuzzlePoppingMethod(ElimitateType type)
	{
		Type = type;
	}

	public ElimitateType Type { get; private set; }
}
