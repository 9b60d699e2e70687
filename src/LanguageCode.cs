/*
 * Codes of the shipped languages; LocalizationSettings.GetLanguageEnum finds one by its name.
 */
using UnityEngine;

public enum LanguageCode {
  EN
}
