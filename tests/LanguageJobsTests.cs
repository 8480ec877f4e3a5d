using UnityEngine;
using Xunit;

/// <summary>
/// The language jobs: the device language at start, the language popup and the font switch.
/// </summary>
public class LanguageJobsTests : EngineTest
{
	[Fact]
	public void Language_TakesTheDeviceLanguageOnlyIfListed()
	{
		string[] listed = { "English", "French" };
		Engine.SystemLanguage = SystemLanguage.German;
		Make<SRC_Language>("Unlisted").languages = listed;
		Frames(1);
		Assert.Equal("English", Localization.instance.currentLanguage);

		Engine.SystemLanguage = SystemLanguage.French;
		Make<SRC_Language>("Listed").languages = listed;
		Frames(1);
		Assert.Equal("French", Localization.instance.currentLanguage);
	}

	[Fact]
	public void ChangeLanguage_SetsSavesAndSwitchesTheFonts()
	{
		UIFont cine = Make<UIFont>("FNT_Cine"), cineBold = Make<UIFont>("FNT_CineBold");
		UIFont play = Make<UIFont>("FNT_Play"), playBold = Make<UIFont>("FNT_PlayBold");
		Engine.RegisterResource("GUI/Font/FNT_Cine", cine);
		Engine.RegisterResource("GUI/Font/FNT_CineBold", cineBold);
		Engine.RegisterResource("GUI/Font/FNT_Play", play);
		Engine.RegisterResource("GUI/Font/FNT_PlayBold", playBold);
		Texture2D latinTexture = new Texture2D(2, 2), japaneseTexture = new Texture2D(2, 2);
		Engine.RegisterResource("GUI/Font/Latin", latinTexture);
		Engine.RegisterResource("GUI/Font/Japanese", japaneseTexture);
		UIFont font = Make<UIFont>("Font"), bold = Make<UIFont>("FontBold");

		SwitchFont switchFont = null;
		SRC_ChangeLanguage change = null;
		Engine.Build(() =>
		{
			switchFont = Make<SwitchFont>("SwitchFont");
			switchFont._fonts.Add(font);
			switchFont._fontsBold.Add(bold);
			switchFont.m_LatinMaterial = new Material((Shader)null);
			switchFont.m_Latin_material_prefab_path = "GUI/Font/Latin";
			switchFont.m_JapaneseMaterial = new Material((Shader)null);
			switchFont.m_Japanese_material_prefab_path = "GUI/Font/Japanese";
			change = Make<SRC_ChangeLanguage>("Language");
			change.lang = Make<UILabel>("Label", change.transform);
			change.popup = Make<UIPopupList>("Popup", change.transform);
			change.switchFont = switchFont;
		});
		Assert.Same(play, font.replacement);
		Assert.Same(playBold, bold.replacement);
		Assert.Same(latinTexture, switchFont.m_LatinMaterial.mainTexture);
		Frames(1);
		Assert.Equal("English", change.lang.text);
		Assert.Equal("English", change.popup.selection);

		change.popup.selection = "Japanese";
		Assert.Equal("Japanese", Localization.instance.currentLanguage);
		Assert.Equal("Japanese", PlayerPrefs.GetString("Language"));
		Assert.Same(cine, font.replacement);
		Assert.Same(cineBold, bold.replacement);
		Assert.Same(japaneseTexture, switchFont.m_JapaneseMaterial.mainTexture);
		Assert.Null(switchFont.m_LatinMaterial.mainTexture);
	}
}
