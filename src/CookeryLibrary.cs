using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds the cookery books by name, each with its own AudioSource under one object that survives
/// scene loads.
/// 
/// This class is a Singleton
/// </summary>
public class CookeryLibrary
{
	private GameObject m_Holder = null;
	private Dictionary<string, CookeryBook> m_Books = new Dictionary<string, CookeryBook>();

	private static CookeryLibrary sInstance = null;
	public static CookeryLibrary Instance
	{
		get
		{
			if (sInstance == null)
			{
				sInstance = new CookeryLibrary();
			}
			return sInstance;
		}
	}

	/// <summary>
	/// Builds the books once; again only if their object has been destroyed.
	/// </summary>
	public void Initialize()
	{
		if (m_Holder != null)
		{
			return;
		}

		m_Holder = new GameObject("CookeryLibrary");
		Object.DontDestroyOnLoad(m_Holder);
		m_Books.Clear();

		CookeryBook soundFX = AddBook("SoundFX");
		soundFX.AddRecipe(new Recipe(Recipe.ERecipeName.eMenuDefaultOnClickAudio, Recipe.EAction.ePlay, false));
		soundFX.AddRecipe(new Recipe(Recipe.ERecipeName.eMenuPlayLevelAudio, Recipe.EAction.ePlay, false));
		soundFX.AddRecipe(new Recipe(Recipe.ERecipeName.eMenuStoryModeOnClickAudio, Recipe.EAction.ePlay, false));
		soundFX.AddRecipe(new Recipe(Recipe.ERecipeName.eMenuChapterWheelAudio, Recipe.EAction.ePlay, false));

		CookeryBook player = AddBook("Player");
		player.AddRecipe(new Recipe(Recipe.ERecipeName.ePlayerPlayFootStep, Recipe.EAction.ePlay, true));
		player.AddRecipe(new Recipe(Recipe.ERecipeName.ePlayerStopFootStep, Recipe.EAction.eStop, false));
		player.AddRecipe(new Recipe(Recipe.ERecipeName.ePlayerPlayFreeFall, Recipe.EAction.ePlay, true));
		player.AddRecipe(new Recipe(Recipe.ERecipeName.ePlayerStopFreeFall, Recipe.EAction.eStop, false));
		player.AddRecipe(new Recipe(Recipe.ERecipeName.ePlayerPlayZipLine, Recipe.EAction.ePlay, true));
		player.AddRecipe(new Recipe(Recipe.ERecipeName.ePlayerStopZipLine, Recipe.EAction.eStop, false));
	}

	private CookeryBook AddBook(string strName)
	{
		GameObject go = new GameObject(strName);
		go.transform.parent = m_Holder.transform;
		CookeryBook book = new CookeryBook(strName, go.AddComponent<AudioSource>());
		m_Books[strName] = book;
		return book;
	}

	/// <summary>
	/// Null for a name that has no book.
	/// </summary>
	public CookeryBook GetBook(string strName)
	{
		Initialize();
		CookeryBook book;
		m_Books.TryGetValue(strName, out book);
		return book;
	}
}
