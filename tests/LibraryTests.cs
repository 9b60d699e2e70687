/*
 * Unit tests for the helper library: JSON parsed into Hashtables and ArrayLists, XMLNode paths
 * with parts separated by '>', XML unescaping, language code lookup and the shipped texts. The
 * assembly attribute runs the tests of the whole assembly one at a time, since tests share static
 * state such as Engine.Log, PlayerPrefs and the time scale.
 */
using System.Collections;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class LibraryTests
{
	[Fact]
	public void ParseJSONReadsNestedObjectsAndArraysAndKeepsCommasInQuotes()
	{
		Hashtable root = JSON.ParseJSON("{\"a\":{\"b\":\"1\",\"c\":[\"x,y\",\"z\"]},\"d\":\"2\"}");
		Hashtable a = (Hashtable)root["a"];
		Assert.Equal("1", a["b"]);
		ArrayList c = (ArrayList)a["c"];
		Assert.Equal(new object[] { "x,y", "z" }, c.ToArray());
		Assert.Equal("2", root["d"]);
		Assert.Equal(2, root.Count);
		Assert.Equal(2, a.Count);

		// laid out on lines, with an empty array, an escaped quote and a nested object last
		root = JSON.ParseJSON("{\n  \"e\": [],\n  \"f\": {\"g\": \"say \\\"hi\\\", \\\"}\"}\n}\n");
		Assert.Empty((ArrayList)root["e"]);
		// The escaped quotes stay in the value with their backslashes, and neither the comma nor
		// the brace inside the string ends it.
		Assert.Equal("say \\\"hi\\\", \\\"}", ((Hashtable)root["f"])["g"]);
		Assert.Equal(2, root.Count);
		Assert.Single((Hashtable)root["f"]);
	}

	static XMLNode Sample()
	{
		XMLNode child = new XMLNode();
		child["name"] = "first";
		XMLNodeList list = new XMLNodeList();
		list.Add(child);
		XMLNode root = new XMLNode();
		root["items"] = list;
		root["title"] = "t";
		return root;
	}

	[Fact]
	public void XMLNodePathsWalkKeysAndIndexes()
	{
		XMLNode root = Sample();
		// The path walks a key, then index 0 of a node list, then a key on that child.
		Assert.Equal("first", root.GetValue("items>0>name"));
		Assert.Single(root.GetNodeList("items"));
	}

	[Fact]
	public void XMLNodePathCutShortByAValueReturnsTheValueAndLogs()
	{
		string sLogged = null;
		Engine.Log = s => sLogged = s;
		// When the path goes on past a plain string, that string is returned, and a message
		// containing "truncated" is logged.
		Assert.Equal("t", Sample().GetValue("title>more"));
		Assert.Contains("truncated", sLogged);
	}

	[Fact]
	public void UnescapeXMLKeepsAnEscapedEntity()
	{
		// Only one level of escaping is undone, so "&amp;lt;" becomes "&lt;" and not "<".
		Assert.Equal("&lt; <'\"", "&amp;lt; &lt;&apos;&quot;".UnescapeXML());
	}

	[Fact]
	public void GetLanguageEnumFindsALowerCaseCodeAndFallsBackToEnglish()
	{
		string sLogged = null;
		Engine.Log = s => sLogged = s;
		Assert.Equal(LanguageCode.EN, LocalizationSettings.GetLanguageEnum("en"));
		Assert.Null(sLogged);
		// An unknown code falls back to EN and logs the code in upper case.
		Assert.Equal(LanguageCode.EN, LocalizationSettings.GetLanguageEnum("xx"));
		Assert.Contains("XX", sLogged);
	}

	[Fact]
	public void LanguageGetReadsTheShippedTexts()
	{
		Assert.Equal("Play", Language.Get("MAIN_PLAY"));
	}
}
