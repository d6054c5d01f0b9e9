/*
 * Reads JSON text by recursive descent over a shared cursor. Every helper takes the index i by
 * ref, reads from text[i] and leaves i just past what it consumed, so Parse can call itself for
 * each nested value and its caller carries on from there. Malformed text is not reported through a
 * result: the read that fails throws an exception. ToString and Quote turn a value back into JSON
 * text.
 */
using System;
using System.Globalization;
using System.Text;

namespace Boomlagoon.JSON
{
	/// <summary>
	/// One value of JSON text, of any JSONValueType. ToString gives it back as JSON text, so a
	/// string keeps its quotes.
	/// </summary>
	public class JSONValue
	{
		public JSONValueType Type { get; private set; }
		public JSONObject Obj { get; private set; }
		internal JSONArray Array;
		internal string Str;
		double number;
		bool boolean;

		public override string ToString()
		{
			switch (Type) {
			case JSONValueType.String: return Quote(Str);
			// The invariant culture keeps the decimal point a dot whatever the machine's locale,
			// so 2.5 prints as "2.5".
			case JSONValueType.Number: return number.ToString(CultureInfo.InvariantCulture);
			case JSONValueType.Object: return Obj.ToString();
			case JSONValueType.Array: return Array.ToString();
			case JSONValueType.Boolean: return boolean ? "true" : "false";
			default: return "null";
			}
		}

		internal static string Quote(string s)
		{
			StringBuilder b = new StringBuilder("\"");
			foreach (char c in s) {
				if (c == '"' || c == '\\') {
					b.Append('\\').Append(c);
				} else if (c < ' ') {
					b.Append("\\u").Append(((int)c).ToString("x4"));
				} else {
					b.Append(c);
				}
			}
			return b.Append('"').ToString();
		}

		/// <summary>
		/// Reads the value that starts at text[i] and moves i past it. Text that is not JSON
		/// throws a FormatException or an IndexOutOfRangeException.
		/// </summary>
		internal static JSONValue Parse(string text, ref int i)
		{
			JSONValue value = new JSONValue();
			SkipSpace(text, ref i);
			// Reading past the end throws here, for example on empty text, or on "[1," with
			// nothing after the comma.
			char c = text[i];
			if (c == '{') {
				value.Type = JSONValueType.Object;
				value.Obj = new JSONObject();
				i++;
				// Ends deals with an empty object first, so the loop always reads at least one key
				// and its value.
				if (!Ends(text, ref i, '}')) {
					do {
						SkipSpace(text, ref i);
						string key = ParseString(text, ref i);
						SkipSpace(text, ref i);
						Expect(text, ref i, ':');
						// When a key appears twice, its last value is kept.
						value.Obj.values[key] = Parse(text, ref i);
					} while (!Closes(text, ref i, '}'));
				}
			} else if (c == '[') {
				value.Type = JSONValueType.Array;
				value.Array = new JSONArray();
				i++;
				if (!Ends(text, ref i, ']')) {
					do {
						value.Array.values.Add(Parse(text, ref i));
					} while (!Closes(text, ref i, ']'));
				}
			} else if (c == '"') {
				value.Type = JSONValueType.String;
				value.Str = ParseString(text, ref i);
			} else if (Word(text, ref i, "true") || Word(text, ref i, "false")) {
				value.Type = JSONValueType.Boolean;
				// The word has already been consumed, so its first letter tells true from false.
				value.boolean = c == 't';
			} else if (Word(text, ref i, "null")) {
				value.Type = JSONValueType.Null;
			} else {
				int start = i;
				// Takes the longest run of number characters and leaves it to double.Parse to
				// judge: "-12.5e3" gives -12500, while an empty or malformed run, as for "x" or
				// for a trailing comma before ']', throws FormatException.
				while (i < text.Length && "+-.0123456789eE".IndexOf(text[i]) >= 0) {
					i++;
				}
				value.Type = JSONValueType.Number;
				value.number = double.Parse(text.Substring(start, i - start), NumberStyles.Float, CultureInfo.InvariantCulture);
			}
			return value;
		}

		internal static void SkipSpace(string text, ref int i)
		{
			while (i < text.Length && char.IsWhiteSpace(text[i])) {
				i++;
			}
		}

		static void Expect(string text, ref int i, char c)
		{
			// i moves on even when the character is wrong, which is why the message reports i - 1.
			if (text[i++] != c) {
				throw new FormatException("Expected '" + c + "' at " + (i - 1));
			}
		}

		static bool Ends(string text, ref int i, char close)
		{
			SkipSpace(text, ref i);
			if (text[i] != close) {
				return false;
			}
			i++;
			return true;
		}

		/// <summary>
		/// After an element: true past the closing bracket, false past a comma.
		/// </summary>
		static bool Closes(string text, ref int i, char close)
		{
			// With "[1 , 2]", after the 1 Ends skips the space and finds ',', Expect consumes it
			// and the loop reads 2; the next call then finds ']'.
			if (Ends(text, ref i, close)) {
				return true;
			}
			Expect(text, ref i, ',');
			return false;
		}

		static bool Word(string text, ref int i, string word)
		{
			if (string.CompareOrdinal(text, i, word, 0, word.Length) != 0) {
				return false;
			}
			i += word.Length;
			return true;
		}

		static string ParseString(string text, ref int i)
		{
			Expect(text, ref i, '"');
			StringBuilder b = new StringBuilder();
			// Starts after the opening quote and stops at the first unescaped quote, leaving i
			// just past it; a string with no closing quote runs off the end and throws.
			for (char c = text[i++]; c != '"'; c = text[i++]) {
				if (c != '\\') {
					b.Append(c);
					continue;
				}
				c = text[i++];
				switch (c) {
				case 'b': b.Append('\b'); break;
				case 'f': b.Append('\f'); break;
				case 'n': b.Append('\n'); break;
				case 'r': b.Append('\r'); break;
				case 't': b.Append('\t'); break;
				case 'u':
					b.Append((char)int.Parse(text.Substring(i, 4), NumberStyles.AllowHexSpecifier));
					i += 4;
					break;
				// Any other escaped character stands for itself, which covers \", \\ and \/.
				default: b.Append(c); break;
				}
			}
			return b.ToString();
		}
	}
}
