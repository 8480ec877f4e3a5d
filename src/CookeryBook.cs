/*
 * Groups recipes by name under a label and one AudioSource. ExecuteRecipe runs the named recipe on
 * that shared source, or logs a warning with the book's name when no recipe has that name.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A named set of recipes that play on one AudioSource.
/// </summary>
public class CookeryBook
{
	private string m_strName;
	private AudioSource m_Source;
	private Dictionary<Recipe.ERecipeName, Recipe> m_Recipes = new Dictionary<Recipe.ERecipeName, Recipe>();

	public CookeryBook(string strName, AudioSource source)
	{
		m_strName = strName;
		m_Source = source;
	}

	public void AddRecipe(Recipe recipe)
	{
		// A recipe whose name is already present replaces the earlier one.
		m_Recipes[recipe.Name] = recipe;
	}

	public void ExecuteRecipe(Recipe.ERecipeName eName)
	{
		Recipe recipe;
		if (m_Recipes.TryGetValue(eName, out recipe))
		{
			recipe.Execute(m_Source);
		}
		else
		{
			Debug.LogWarning("CookeryBook " + m_strName + " has no recipe " + eName);
		}
	}
}
