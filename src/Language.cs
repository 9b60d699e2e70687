/*
 * Localized texts by key. On first use it reads the LocalizationSettings asset, picks the language
 * code, and loads every sheet from Resources/Languages/<CODE>_<sheet title> (XML with
 * <entry name="KEY">text</entry> elements under one root) into a Hashtable.
 */
using UnityEngine;
using System.Collections;
using System.Xml;

public class Language {
  private static Hashtable texts;

  // A missing key logs an error and returns the key itself, so callers that concatenate or
  // display the result never get null.
  public static string Get (string key) {
    if (texts == null) {
      Load ();
    }
    string text = texts [key] as string;
    if (text == null) {
      Debug.LogError ("Language: no text for key [" + key + "]");
      return key;
    }
    return text;
  }

  private static void Load () {
    texts = new Hashtable ();
    LocalizationSettings settings = Resources.Load ("Languages/LocalizationSettings") as LocalizationSettings;
    if (settings == null) {
      Debug.LogError ("Language: Languages/LocalizationSettings not found");
      return;
    }
    string code = settings.defaultLangCode;
    if (settings.useSystemLanguagePerDefault) {
      code = SystemLanguageCode (Application.systemLanguage, code);
    }
    LanguageCode language = LocalizationSettings.GetLanguageEnum (code);
    if (settings.sheetTitles == null) {
      return;
    }
    foreach (string sheetTitle in settings.sheetTitles) {
      LoadSheet ("Languages/" + language + "_" + sheetTitle);
    }
  }

  // Two-letter code of a system language held by LanguageCode, else the given default.
  private static string SystemLanguageCode (SystemLanguage systemLanguage, string defaultCode) {
    switch (systemLanguage) {
    case SystemLanguage.English:
      return "EN";
    default:
      return defaultCode;
    }
  }

  // Path "entries>0>entry" reads the list of <entry> elements of the first <entries> root.
  private static void LoadSheet (string path) {
    TextAsset asset = Resources.Load (path) as TextAsset;
    if (asset == null) {
      Debug.LogError ("Language: sheet " + path + " not found");
      return;
    }
    XMLNodeList entries = ReadXML (asset.text).GetNodeList ("entries>0>entry");
    if (entries == null) {
      return;
    }
    foreach (XMLNode entry in entries) {
      string key = entry.GetValue ("@name");
      if (key != null) {
        texts [key] = entry.GetValue ("_text").UnescapeXML ();
      }
    }
  }

  // Each element becomes an XMLNode holding "@" + name for its attributes, "_text" for its text,
  // and one XMLNodeList per child element name; the returned node holds the root element the
  // same way, so "entries>0" is the root.
  private static XMLNode ReadXML (string xml) {
    XmlDocument document = new XmlDocument ();
    document.LoadXml (xml);
    XMLNode top = new XMLNode ();
    AddElement (top, document.DocumentElement);
    return top;
  }

  private static void AddElement (XMLNode parent, XmlElement element) {
    XMLNode node = new XMLNode ();
    foreach (XmlAttribute attribute in element.Attributes) {
      node ["@" + attribute.Name] = attribute.Value;
    }
    string text = string.Empty;
    foreach (XmlNode child in element.ChildNodes) {
      if (child is XmlElement) {
        AddElement (node, (XmlElement)child);
      } else if (child is XmlText || child is XmlCDataSection) {
        text += child.Value;
      }
    }
    node ["_text"] = text;
    XMLNodeList list = parent [element.Name] as XMLNodeList;
    if (list == null) {
      list = new XMLNodeList ();
      parent [element.Name] = list;
    }
    list.Add (node);
  }
}
