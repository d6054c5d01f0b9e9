using System.Collections.Generic;

namespace Boomlagoon.JSON
{
	/// <summary>
	/// A JSON array: its values in order.
	/// </summary>
	public class JSONArray
	{
		internal readonly List<JSONValue> values = new List<JSONValue>();

		public int Length => values.Count;

		public JSONValue this[int index] => values[index];

		public override string ToString() => "[" + string.Join(",", values) + "]";
	}
}
