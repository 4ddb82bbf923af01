// Stand-in for BestHTTP: UIVersionView.cs imports the namespace and calls nothing from it, so it only holds a marker.
namespace BestHTTP
{
	internal static class ImportedOnly
	{
	}
}
