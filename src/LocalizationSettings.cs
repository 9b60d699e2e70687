/*
 * Localization settings asset plus a lookup from a language code text to LanguageCode.
 */
using UnityEngine;
using System;

[Serializable]
public class LocalizationSettings : ScriptableObject {
  public string[] sheetTitles;
  public bool useSystemLanguagePerDefault = true;
  public string defaultLangCode = "EN";

  public static LanguageCode GetLanguageEnum(string langCode){
    langCode = langCode.ToUpperInvariant();
    foreach (LanguageCode enumCode in Enum.GetValues(typeof(LanguageCode))) {
      // Matches the upper-cased input to enum names, so "en" finds EN; anything else logs an error
      // and returns EN.
      if (enumCode + "" == langCode) {
        return enumCode;
      }
    }
    
    Debug.LogError ("ERORR: There is no language: [" + langCode + "]");
  
    return LanguageCode.EN;
  }
}
