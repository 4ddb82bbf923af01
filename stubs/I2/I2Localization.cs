// Stand-in for I2 Localization (I2.Loc): terms come from Resources/I2Terms.json beside the game,
// a JSON object of term -> { language -> text } (or term -> text for every language); a term with
// no text in the current language gives the term itself.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace I2.Loc
{
	public static class LocalizationManager
	{
		static Dictionary<string, JsonElement> sTerms;
		static string sLanguage;

		static Dictionary<string, JsonElement> Terms
		{
			get
			{
				if (sTerms == null)
				{
					string file = Path.Combine(UnityEngine.Resources.Folder, "I2Terms.json");
					sTerms = File.Exists(file)
						? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(file))
						: new Dictionary<string, JsonElement>();
				}
				return sTerms;
			}
		}

		/// <summary>Starts as the first language in the file named after the system's language (e.g.
		/// "English (United States)" for English), else the system language's own name.</summary>
		public static string CurrentLanguage
		{
			get
			{
				if (sLanguage == null)
				{
					string system = UnityEngine.Application.systemLanguage.ToString();
					sLanguage = Languages().FirstOrDefault(l => l.StartsWith(system)) ?? system;
				}
				return sLanguage;
			}
			set { sLanguage = value; }
		}

		static IEnumerable<string> Languages()
		{
			return Terms.Values
				.Where(v => v.ValueKind == JsonValueKind.Object)
				.SelectMany(v => v.EnumerateObject().Select(p => p.Name))
				.Distinct();
		}

		internal static string Translate(string term)
		{
			if (term == null || !Terms.TryGetValue(term, out JsonElement texts))
			{
				return term;
			}
			if (texts.ValueKind == JsonValueKind.String)
			{
				return texts.GetString();
			}
			if (texts.ValueKind == JsonValueKind.Object && texts.TryGetProperty(CurrentLanguage, out JsonElement text) && text.ValueKind == JsonValueKind.String)
			{
				return text.GetString();
			}
			return term;
		}
	}

	public static class ScriptLocalization
	{
		public static string Get(string term)
		{
			return LocalizationManager.Translate(term);
		}
	}
}
