/*
 * Builds the story screen, and the marathon screen's chapter buttons, into panels MenuParts
 * already holds; one unlock popup serves both screens. The chapter wheel gets five rotated chapter
 * buttons. Each of five mission slots gets a normal and a selected button, wired so that selecting
 * one slot puts the rest back to normal. Several SRC_LevelSelRotate and SRC_MainMenu fields are
 * set by reflection from names built here, so those fields must keep the names these patterns
 * produce.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		/// <summary>
		/// The story screen (chapter wheel, mission buttons, briefing), the marathon screen's chapter buttons and the unlock popup both open.
		/// </summary>
		static partial void BuildStoryMenu(MenuParts parts)
		{
			GameObject story = parts.MainMenu.storyMode;
			SRC_PopUpMarathonUnlocked popUp = BuildUnlockLevelsPopUp(parts.UIRoot);
			// Added only when no InputManager exists yet, so a second one is not created.
			if (Object.FindObjectOfType(typeof(com.sellaria.InputManager)) == null)
			{
				Add<com.sellaria.InputManager>(Obj("InputManager", parts.UIRoot));
			}

			SRC_LevelSelRotate wheel = Add<SRC_LevelSelRotate>(Obj("Level Selection", story));
			wheel.turnTime = 0.3f;
			wheel.levelTitle = Loc("Chapter Title", story);
			wheel.levelBrief = Loc("Briefing", story);
			wheel.unlockLevel_Title = Loc("Unlock Title", story, "LevelSelection_Unlock_Title");
			wheel.unlockLevel = Loc("Unlock Text", story);
			wheel.unlockLevel_Boss = Loc("Unlock Boss", story);
			GameObject swipeArea = Button("Swipe Area", story);
			wheel.SwipeArea = Add<UIWidget>(swipeArea);

			// The wheel: chapter 1 in the selected slot (315 degrees), each next chapter one downward step away.
			float[] angles = { 315f, 0f, 45f, 90f, 270f };
			GameObject wheelRoot = Obj("Wheel", swipeArea);
			wheel.buttons = new GameObject[5];
			// Chapter i + 1 is turned by angles[i] about z and typed as EChapters value i.
			for (int i = 0; i < 5; i++)
			{
				GameObject button = Button("Chapter " + (i + 1), wheelRoot);
				button.transform.rotation = Quaternion.Euler(0f, 0f, angles[i]);
				Label("Number", button, (i + 1).ToString());
				SRC_EnableChild states = Add<SRC_EnableChild>(Obj("States", button));
				// The state children are in the order Selected, Centre, Side.
				states.children = new GameObject[] { Obj("Selected", states.gameObject), Obj("Centre", states.gameObject), Obj("Side", states.gameObject) };
				Add<UIChapterButton>(button).m_Type = (EChapters)i;
				wheel.buttons[i] = button;
			}

			// "0N Button Lvl": missions 1 to 4; 05 stands for mission 1 in chapter 1, where 01 hides.
			GameObject missions = Obj("Missions", story);
			List<GameObject> normals = new List<GameObject>();
			List<GameObject> selecteds = new List<GameObject>();
			for (int n = 1; n <= 5; n++)
			{
				GameObject lvl = Obj("0" + n + " Button Lvl", missions);
				// Slot 5 loads level 1, as slot 1 does.
				int iLevel = n < 5 ? n : 1;
				foreach (string strState in new string[] { "Normal", "Selected" })
				{
					GameObject state = Button(strState, lvl);
					GameObject font = Obj("Font_Resize1", state);
					// Slots 1 to 3 use the mission keys, slot 4 the secret key and slot 5 the
					// tutorial key.
					Loc("Title", font, n < 5 ? (n < 4 ? "LevelSelection_But_Mission" + n : "LevelSelection_But_Secret") : "LevelSelection_But_Tutorial");
					if (n < 5)
					{
						// For n = 2, the normal state sets mission2 and mission2Button, and the
						// selected state sets mission2_sel and mission2ButtonSel. Slot 5 sets no
						// fields. A missing field makes GetField return null and SetValue throw.
						string strField = "mission" + n + (strState == "Normal" ? "" : "_sel");
						typeof(SRC_LevelSelRotate).GetField(strField).SetValue(wheel, Loc("Chapter", font));
						typeof(SRC_LevelSelRotate).GetField("mission" + n + "Button" + (strState == "Normal" ? "" : "Sel")).SetValue(wheel, state);
					}
					Add<UIButton>(state);
					(strState == "Normal" ? normals : selecteds).Add(state);
				}
				// normals[n - 1] and selecteds[n - 1] are the buttons just added, since each slot
				// appends one per state.
				SRC_LevelBrief brief = Add<SRC_LevelBrief>(normals[n - 1]);
				brief.levelName = iLevel;
				brief.Title = wheel.levelBrief;
				brief.Brief = wheel.levelTitle;
				SRC_LevelSectionLoadLevel load = Add<SRC_LevelSectionLoadLevel>(selecteds[n - 1]);
				load.level = iLevel;
				load.m_BuyPopUp = popUp;
				// Selected variants start inactive.
				selecteds[n - 1].SetActive(false);
			}
			// A mission's normal button selects it: its selected variant shows, the others go back to normal.
			for (int n = 0; n < 5; n++)
			{
				SRC_ShowAndHide select = Add<SRC_ShowAndHide>(normals[n]);
				// Copies of both lists with slot n swapped. For n = 0, it shows selecteds[0] and
				// normals[1] to normals[4], and hides normals[0] and selecteds[1] to selecteds[4].
				List<GameObject> show = new List<GameObject>(normals);
				List<GameObject> hide = new List<GameObject>(selecteds);
				show[n] = selecteds[n];
				hide[n] = normals[n];
				select.ShowItems = show.ToArray();
				select.HideItems = hide.ToArray();
			}
			ShowHide(Button("Back", story), parts.MainMenu.mainMenu, story);

			GameObject endless = parts.MainMenu.endlessMode;
			for (int n = 1; n <= 5; n++)
			{
				GameObject button = Button("Marathon Lvl " + n, endless);
				UIMenuMarathonButton marathon = Add<UIMenuMarathonButton>(button);
				// MarathonLvl1 to MarathonLvl5 are taken as consecutive Unlock.EType values. Each
				// button is also stored by reflection in the SRC_MainMenu field of the same name.
				marathon.m_Level = Unlock.EType.MarathonLvl1 + (n - 1);
				marathon.m_LockedGUI = Obj("Locked", button);
				marathon.m_BuyPopUp = popUp;
				typeof(SRC_MainMenu).GetField("MarathonLvl" + n).SetValue(parts.MainMenu, marathon);
			}
		}

		/// <summary>
		/// The popup that sells a chapter's bonus mission or a marathon chapter; it sits over both screens.
		/// </summary>
		static SRC_PopUpMarathonUnlocked BuildUnlockLevelsPopUp(GameObject uiRoot)
		{
			GameObject pop = Hidden("PopUp Unlock Levels", uiRoot);
			SRC_PopUpMarathonUnlocked popUp = Add<SRC_PopUpMarathonUnlocked>(pop);
			popUp.m_ChapterName = Loc("Chapter Name", pop);
			// Two buy buttons, each with a price label stored in the matching credits or jewels
			// fields.
			foreach (UIUnlockLevelButton.EType eType in new UIUnlockLevelButton.EType[] { UIUnlockLevelButton.EType.BuyWithCredits, UIUnlockLevelButton.EType.BuyWithJewels })
			{
				GameObject button = Button(eType == UIUnlockLevelButton.EType.BuyWithCredits ? "Button Credits" : "Button Jewels", pop);
				Add<UIUnlockLevelButton>(button).m_Type = eType;
				UILabel price = Label("Price", button);
				if (eType == UIUnlockLevelButton.EType.BuyWithCredits)
				{
					popUp.m_ButtonCredits = button;
					popUp.m_CreditPriceLabel = price;
				}
				else
				{
					popUp.m_ButtonJewels = button;
					popUp.m_JewelPriceLabel = price;
				}
			}
			// Close is given the popup's own name.
			Click("Close", pop, EUIButtonFunctions.Close, pop.name);
			return popUp;
		}
	}
}
