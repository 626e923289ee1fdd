// Stand-in for the Dordevel localisation: Localizator.Translate looks the key up in the English
// strings file Resources/Strings/English.json beside the binaries (a flat JSON object key → text);
// an unknown key comes back as itself. Only English ships, so the language is not used.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace Dordevel
{
	public enum CaseType
	{
		Normal,
		Uppercase
	}

	public static class Localizator
	{
		static Dictionary<string, string> strings;

		public static string Translate(string key)
		{
			strings ??= JsonSerializer.Deserialize<Dictionary<string, string>>(
				File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "Strings", "English.json")));
			return strings.TryGetValue(key, out var text) ? text : key;
		}

		public static string Translate(string key, SystemLanguage language) => Translate(key);

		public static string Translate(string key, CaseType caseType, SystemLanguage language)
		{
			var text = Translate(key);
			return caseType == CaseType.Uppercase ? text.ToUpperInvariant() : text;
		}
	}
}
