// Stand-in for the namespaces of JSON products that src/ imports and uses nothing from:
// SimpleJSON (UIDiamondView.cs), JsonFx.Json (UIFreeSkinView.cs), PelviRio.JsonObject
// (UIPlanet.cs, UIPlayerIcon.cs) and Tiny.Data (UIRating.cs). A namespace is only seen by another
// assembly when it holds a type, so each holds an empty internal marker.
namespace SimpleJSON
{
	internal static class ImportedOnly
	{
	}
}

namespace JsonFx.Json
{
	internal static class ImportedOnly
	{
	}
}

namespace PelviRio.JsonObject
{
	internal static class ImportedOnly
	{
	}
}

namespace Tiny.Data
{
	internal static class ImportedOnly
	{
	}
}
