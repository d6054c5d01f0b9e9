/*
 * Checks a JSON parser by its output: nested values, escapes read and written back, and null for
 * missing keys, wrong types and malformed text.
 */
using Boomlagoon.JSON;
using Xunit;

public class JSONTests
{
	[Fact]
	public void ParsesNestedObjectsAndArraysAndKeepsQuotesInToString()
	{
		JSONObject json = JSONObject.Parse(" {\"Jugadores\": [ {\"Apellido\": \"Zidane\", \"Equipos\": [\"Cannes\", \"Juventus\"]}, 7, -1.5e2, true, null ] } ");
		JSONArray players = json.GetArray("Jugadores");

		Assert.Equal(5, players.Length);
		Assert.Equal("Zidane", players[0].Obj.GetString("Apellido"));
		// ToString keeps a string's quotes, unlike GetString.
		Assert.Equal("\"Juventus\"", players[0].Obj.GetArray("Equipos")[1].ToString());
		Assert.Equal(JSONValueType.Number, players[2].Type);
		// Whitespace is dropped and -1.5e2 prints as -150.
		Assert.Equal("[{\"Apellido\":\"Zidane\",\"Equipos\":[\"Cannes\",\"Juventus\"]},7,-150,true,null]", players.ToString());
	}

	[Fact]
	public void ReadsEscapesAndWritesThemBack()
	{
		JSONObject json = JSONObject.Parse("{\"a\": \"Espa\\u00f1ol \\\"x\\\"\\\\\\/\\n\"}");

		Assert.Equal("Español \"x\"\\/\n", json.GetString("a"));
		Assert.Equal("{\"a\":\"Español \\\"x\\\"\\\\/\\u000a\"}", json.ToString());
	}

	[Fact]
	public void MissingKeysAndTextThatIsNoObjectGiveNull()
	{
		JSONObject json = JSONObject.Parse("{\"n\": 1, \"s\": \"x\"}");

		Assert.Null(json.GetString("missing"));
		// A key holding another type also reads as null.
		Assert.Null(json.GetString("n"));
		Assert.Null(json.GetArray("s"));
		Assert.Null(JSONObject.Parse("[1, 2]"));
		// An unclosed object, a missing colon, trailing text and empty input all give null.
		Assert.Null(JSONObject.Parse("{\"a\": 1"));
		Assert.Null(JSONObject.Parse("{\"a\" 1}"));
		Assert.Null(JSONObject.Parse("{} x"));
		Assert.Null(JSONObject.Parse(""));
	}
}
