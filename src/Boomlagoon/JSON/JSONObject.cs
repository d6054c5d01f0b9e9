using System;
using System.Collections.Generic;
using System.Linq;

namespace Boomlagoon.JSON
{
	/// <summary>
	/// A JSON object: its values by key.
	/// </summary>
	public class JSONObject
	{
		internal readonly Dictionary<string, JSONValue> values = new Dictionary<string, JSONValue>();

		/// <summary>
		/// The object that the whole text holds, or null for text that is not a JSON object.
		/// </summary>
		public static JSONObject Parse(string text)
		{
			try {
				int i = 0;
				JSONValue value = JSONValue.Parse(text, ref i);
				JSONValue.SkipSpace(text, ref i);
				return i == text.Length ? value.Obj : null;
			} catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentOutOfRangeException) {
				return null;
			}
		}

		JSONValue get(string key, JSONValueType type) => values.TryGetValue(key, out JSONValue value) && value.Type == type ? value : null;

		/// <summary>
		/// The string without its quotes, or null for a key that is missing or of another type.
		/// </summary>
		public string GetString(string key) => get(key, JSONValueType.String)?.Str;

		public JSONArray GetArray(string key) => get(key, JSONValueType.Array)?.Array;

		public override string ToString() => "{" + string.Join(",", values.Select(v => JSONValue.Quote(v.Key) + ":" + v.Value)) + "}";
	}
}
