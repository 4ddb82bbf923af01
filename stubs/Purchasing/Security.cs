// Stand-in for Unity IAP's receipt validation namespace (UnityEngine.Purchasing.Security): the
// game imports it (UILoadingHeart) but calls none of its validators. A namespace is only seen by
// another assembly when it holds a type, so it holds an empty internal marker.
namespace UnityEngine.Purchasing.Security
{
	internal static class ImportedOnly
	{
	}
}
