/*
 * Reports the device's operating system language through one shared provider instance that is
 * created on first request.
 */
using UnityEngine;

public class LanguageProvider : ILanguageProvider
{
	private static ILanguageProvider instance;
	public LanguageProvider() {}

	public static ILanguageProvider GetInstance()
	{
		// Builds the instance only on the first call; later calls return the same object.
		if (instance == null)
		{
			instance = new LanguageProvider();
		}

		return instance;
	}

	public SystemLanguage GetLanguage()
	{
		return Application.systemLanguage;
	}

	void Start()
	{
	}

	void Update ()
	{

	}
}
