/*
 * Extension that turns the five standard XML entity references back into their characters.
 */
using UnityEngine;
using System;

public static class StringExtensions {
  public static string UnescapeXML (this string s) {
    if (string.IsNullOrEmpty (s))
      return s;
    string text = s;

    text = text.Replace ("&apos;", "'");
    text = text.Replace ("&quot;", "\"");
    text = text.Replace ("&gt;", ">");
    text = text.Replace ("&lt;", "<");
    // Runs last so "&amp;lt;" yields "&lt;", not "<".
    text = text.Replace ("&amp;", "&");
    return text;
  }
}
