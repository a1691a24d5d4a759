/*
 * Checks BBJSONParser: numbers decode as doubles, escapes are unescaped, objects and arrays become
 * Hashtable and ArrayList, encoded output decodes back to the same values, and malformed text
 * decodes to null without throwing.
 */
using System.Collections;
using Xunit;

public class JsonTests
{
	[Fact]
	public void DecodesEveryNumberAsDoubleAndRoundTrips()
	{
		Hashtable table = (Hashtable)BBJSONParser.JsonDecode("{\"a\": 3, \"b\": [1.5, \"x\\n\\u0041\", true, null], \"c\": {\"d\": -2e1}}");

		Assert.IsType<double>(table["a"]);
		ArrayList list = (ArrayList)table["b"];
		Assert.Equal(new object[] { 1.5, "x\nA", true, null }, list.ToArray());
		Assert.Equal(-20.0, ((Hashtable)table["c"])["d"]);

		Hashtable again = (Hashtable)BBJSONParser.JsonDecode(BBJSONParser.JsonEncode(table));
		Assert.Equal(3.0, again["a"]);
		Assert.Equal("x\nA", ((ArrayList)again["b"])[1]);
		// An integer is encoded with no decimal point, and the output has no spaces.
		Assert.Equal("{\"n\":2}", BBJSONParser.JsonEncode(new Hashtable { { "n", 2 } }));
	}

	[Theory]
	[InlineData("")]
	[InlineData("{\"a\": }")]
	[InlineData("[1, 2")]
	[InlineData("not json")]
	[InlineData("{\"a\": 1} trailing")]
	[InlineData("\"\\u12G4\"")]
	[InlineData("\"\\u 41A\"")]
	public void TextThatIsNotJsonGivesNull(string text)
	{
		Assert.Null(BBJSONParser.JsonDecode(text));
	}
}
