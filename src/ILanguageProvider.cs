/*
 * Lets code ask for the system language from a swappable source.
 */
using UnityEngine;

public interface ILanguageProvider {
	SystemLanguage GetLanguage();
}
