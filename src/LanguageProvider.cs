using UnityEngine;

public class LanguageProvider : ILanguageProvider
{
	private static ILanguageProvider instance;
	public LanguageProvider() {}

	public static ILanguageProvider GetInstance()
	{
		// Created on first call, then shared.
		if (instance == null)
		{
			instance = new LanguageProvider();
		}

		return instance;
	}

	public SystemLanguage GetLanguage()
	{
		// Always Japanese; the device language setting is ignored.
		return SystemLanguage.Japanese;
	}

	void Start()
	{
	}

	void Update ()
	{

	}
}
