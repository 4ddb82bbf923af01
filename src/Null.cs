/// <summary>
/// An empty class with a parameterless constructor that holds no state.
/// </summary>
public class Null
{
	public Null()
	{}
}
