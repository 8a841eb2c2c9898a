// The jobs of the Menus scene, as a player meets them: start, main menu, level select, store,
// leaderboard, achievements, settings, credits and the FPS counter.
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
	// Job 1.
	[Fact]
	public void FirstLaunchGetsAnIdThenShowsTheSplashAndTheMainMenu()
	{
		Engine.LoadScene("Menus");
		Run(1);
		Assert.True(Shows("Splash") && Shows("Logo"), Seen());
		// The code the service holds for this device must match the one saved in Player_Id.
		string code = Regex.Match(Get("/playerid.php?action=get&device=device-0001"), "<code>(.+)</code>").Groups[1].Value;
		Assert.Equal(code, PlayerPrefs.GetString("Player_Id"));
		// A default of 1 makes this pass only if the first level's Locked key was really written
		// as 0.
		Assert.Equal(0, PlayerPrefs.GetInt("World 0 Level 1 Locked", 1));
		Run(4);
		Assert.Contains("Welcome to", Texts());
		Assert.True(Shows("Play") && !Shows("Splash"), Seen());
		Relaunch();
		Run(5);
		// After the relaunch the id is unchanged, so a second launch keeps the saved one.
		Assert.Equal(code, PlayerPrefs.GetString("Player_Id"));
		Assert.Contains("Ride the wheels, escape the water", Texts());
	}

	// Job 2.
	[Fact]
	public void MainMenuShowsNewsSocialLinksGiftizAndAsksBeforeQuitting()
	{
		ToMainMenu();
		// The 3 shown on the menu is gone once the news is closed, and News_0002 is stored as 1.
		Assert.Contains("3", Texts());
		Press("News");
		Assert.Contains("News", Texts());
		Assert.Contains("New levels are waiting in the second world.", Texts());
		Press("News_Close");
		Assert.DoesNotContain("3", Texts());
		Assert.Equal(1, PlayerPrefs.GetInt("News_0002"));
		Press("Banner");
		Press("FaceBook");
		Press("Twitter");
		Assert.True(Printed("open url: https://www.facebook.com/") && Printed("open url: http://twitter.com/"), Seen());
		Press("Giftiz_Invisible");
		Assert.True(Printed("giftiz: button clicked"));
		Engine.Key(KeyCode.Escape);
		Run(0.5f);
		Assert.Contains("alert: Quit / Do you really want to quit the game? [Yes] [No]", Engine.Output);
		EtceteraAndroid.answerAlert("No");
		Run(0.5f);
		Assert.False(Engine.QuitRequested);
		Engine.Key(KeyCode.Escape);
		Run(0.5f);
		EtceteraAndroid.answerAlert("Yes");
		// This is checked without running a frame, so answering Yes must request the quit within
		// the answer call itself.
		Assert.True(Engine.QuitRequested);
	}

	// Job 3.
	[Fact]
	public void LevelSelectPagesTabsLockedWorldPopupAndTreasureLevel()
	{
		// Unlocks the fifth world, World 4 in zero-based keys, and marks the treasures of all four
		// of its levels, which the 4/4 later shows.
		PlayerPrefs.SetInt("World 4 Locked", 0);
		for(int l = 0; l < 4; ++l)
			PlayerPrefs.SetInt("World 4 Level " + l + " Treasure", 1);
		ToMainMenu();
		Press("Play");
		Assert.True(new[] { "Level 1", "Level 2", "Level 3", "Level 4" }.All(OnScreen), Seen());
		// Padlocks are counted only where their left edge lies on the 640-wide screen, which
		// leaves out cards on other pages.
		Assert.Equal(2, Engine.Draws.Count(d => d.Texture == "PadLock" && d.Rect.x >= 0 && d.Rect.x < 640));
		// A level played from its card comes back to the page with the background where it was.
		float background = Drawn("Menu_Background").Rect.x;
		Tap(470, 260, 2);
		Press("Start");
		Ride(30);
		Press("Button_Ok");
		Press("Button_Menu", 2);
		Assert.Equal(background, Drawn("Menu_Background").Rect.x);
		Engine.Swipe(500, 500, -300, 0);
		Run(2);
		// A page holds four levels, so the swipe brings Level 5 and drops Level 1.
		Assert.True(OnScreen("Level 5") && !OnScreen("Level 1"), Seen());
		Assert.Equal(4, Engine.Draws.Count(d => d.Texture == "PadLock" && d.Rect.x >= 0 && d.Rect.x < 640));
		Tap(320, 785);
		Assert.True(Shows("Worlds_Popup") && Shows("Watch the trailer"), Seen());
		Press("Watch the trailer");
		Assert.True(Printed("movie: " + m_site + "/movies/"), Seen());
		Press("Popup_Close");
		Assert.False(Shows("Worlds_Popup"));
		Press("World_5");
		Run(1);
		// The fifth world opens at Level 17, after four worlds of four levels: 4 × 4 + 1.
		Assert.True(OnScreen("Level 17") && OnScreen("Treasure") && Texts().Contains("4/4"), Seen());
		Tap(320, 785, 2);
		Assert.Equal("FirstTime", Application.loadedLevelName);
	}

	// Job 9.
	[Fact]
	public void StoreBuysAndEquipsACharacterBuysABonusAndRefusesWithoutCoins()
	{
		PlayerPrefs.SetInt("Player_Coins", 520);
		PlayerPrefs.SetInt("Shop 1 buyable", 1);
		ToMainMenu();
		Press("Store");
		Assert.True(Texts().Contains("Characters") && Texts().Contains("Bonuses") && Texts().Contains("Super jump"), Seen());
		// The first Buy is the Super jump bonus, Shop 2, for 20 coins: 520 - 20 = 500.
		Press("Buy");
		Assert.Equal(1, PlayerPrefs.GetInt("Shop 2 owned"));
		Assert.Contains("500", Texts());
		Press("Tab_Characters_Off");
		Assert.True(Texts().Contains("Inventor") && !Shows("Buy"), Seen());
		Press("Arrow_Right");
		Assert.True(Texts().Contains("Apprentice") && Shows("Buy"), Seen());
		// The Apprentice, Shop 1, costs the remaining 500, and buying it equips it in place of
		// Shop 0.
		Press("Buy");
		Assert.Equal(0, PlayerPrefs.GetInt("Player_Coins"));
		Assert.Equal(1, PlayerPrefs.GetInt("Shop 1 equiped"));
		Assert.Equal(0, PlayerPrefs.GetInt("Shop 0 equiped"));
		Press("Tab_Bonuses_Off");
		// With 0 coins the purchase is refused, and Shop 2 stays at 1.
		Press("Buy");
		Assert.Contains("Not enough coins.", Texts());
		Press("OK");
		Assert.DoesNotContain("Not enough coins.", Texts());
		Assert.Equal(1, PlayerPrefs.GetInt("Shop 2 owned"));
		Press("Back", 2);
		// After Shop 1 was equipped, the menu character uses the Character_02 textures.
		Assert.True(Shows("Character_02_Idle") || Shows("Character_02_Blink"), Seen());
	}

	// Job 10.
	[Fact]
	public void LeaderboardShowsPagesFromTheServiceWithTheOwnRow()
	{
		ToMainMenu();
		string me = PlayerPrefs.GetString("Player_Id");
		for(int i = 1; i <= 12; ++i)
			Get("/sendplayer.php?code=P" + i + "&name=PLAYER" + i + "&score=" + (1300 - i * 100) + "&w1=" + (1300 - i * 100) + "&cups=" + i);
		// ME's 650 falls between PLAYER6 at 700 and PLAYER7 at 600, so ME ranks 7, the same number
		// as its cups.
		Get("/sendplayer.php?code=" + me + "&name=ME&score=650&w1=650&cups=7");
		Press("LeaderBoard", 2);
		Assert.True(new[] { "Rank", "Name", "Score", "PLAYER1", "1200", "PLAYER6", "ME", "650" }.All(Texts().Contains), Seen());
		Assert.Contains("7", Texts());
		Assert.True(Shows("LeaderBoard_Row_Me"), Seen());
		Assert.DoesNotContain("PLAYER11", Texts());
		Press("Page_Down", 2);
		// Texts holds whole strings, so PLAYER1 is not matched by PLAYER11; the second page
		// reaches rank 13, the last of 12 players plus ME.
		Assert.True(Texts().Contains("PLAYER11") && Texts().Contains("13") && !Texts().Contains("PLAYER1"), Seen());
		Press("Page_Up", 2);
		Assert.Contains("PLAYER1", Texts());
	}

	// Job 11.
	[Fact]
	public void AchievementsListShowsLockedSpecialAndUnlockedEntriesByPage()
	{
		// The float of 1 stored for Achievement_3 is what the Achievement_03 picture below is
		// checked against.
		PlayerPrefs.SetFloat("Achievement_3", 1);
		ToMainMenu();
		Press("LeaderBoard", 2);
		Press("Achievements", 2);
		Assert.True(Texts().Contains("All of them") && Texts().Contains("Unlock every other achievement."), Seen());
		Assert.True(Texts().Contains("-----") && Texts().Contains("???"), Seen());
		Assert.True(Shows("Achievement_03") && Shows("Achievement_Locked"), Seen());
		Assert.DoesNotContain("Coins of world 1", Texts());
		Press("Page_Down");
		Assert.True(Texts().Contains("Coins of world 1") && !Texts().Contains("All of them"), Seen());
	}

	// Job 12.
	[Fact]
	public void SettingsToggleSoundResetMoreGamesLanguageRestoreAndShowIdAndVersion()
	{
		// A score of 500 is stored so the Reset dialog can be seen to keep it on No and clear it
		// on Yes.
		PlayerPrefs.SetInt("World 0 Level 0 Score", 500);
		ToMainMenu();
		Press("Settings", 2);
		Assert.True(Texts().Contains("ID: " + PlayerPrefs.GetString("Player_Id")) && Texts().Contains("Version 1.00"), Seen());
		Press("Music_On");
		Assert.True(Shows("Music_Off") && PlayerPrefs.GetInt("Sound") == 0, Seen());
		Press("Effects_On");
		Assert.True(Shows("Effects_Off") && PlayerPrefs.GetInt("SoundFx") == 0, Seen());
		Press("Reset");
		Assert.Contains("Reset all your progress?", Texts());
		Press("No");
		Assert.Equal(500, PlayerPrefs.GetInt("World 0 Level 0 Score"));
		Press("Reset");
		Press("Yes");
		Assert.Equal(0, PlayerPrefs.GetInt("World 0 Level 0 Score"));
		Press("More games");
		Assert.True(Printed("open url: market://search?q="), Seen());
		Press("Restore purchases");
		Assert.Contains("alert: Restore / Your purchases have been restored. [OK]", Engine.Output);
		Press("Language");
		// The labels switch to French and Player_Language becomes 1; pressing Langue switches them
		// back.
		Assert.True(Texts().Contains("Langue") && Texts().Contains("Plus de jeux"), Seen());
		Assert.Equal(1, PlayerPrefs.GetInt("Player_Language"));
		Press("Langue");
		Assert.Contains("Language", Texts());
	}

	// Job 13.
	[Fact]
	public void CreditsScrollTheNamesAndOpenTheWebSite()
	{
		ToMainMenu();
		Press("Settings", 2);
		Press("Credits", 2);
		Assert.True(Texts().Contains("Web site") && Texts().Contains("The Game"), Seen());
		Run(5);
		Assert.Contains("Game design: the studio", Texts());
		// Open-url lines are counted before the press, so only the one the press adds is checked.
		int urls = Engine.Output.Count(l => l.StartsWith("open url: "));
		Press("Web site");
		Assert.Equal(urls + 1, Engine.Output.Count(l => l.StartsWith("open url: ")));
		Press("Back", 2);
		Assert.Contains("More games", Texts());
	}

	// Job 18.
	[Fact]
	public void FpsCounterShowsTheFramesOfTheLastSeconds()
	{
		ToMainMenu();
		Assert.Contains("FPS:0", Texts());
		// The sleep passes over two seconds of wall clock, which in Time only realtimeSinceStartup
		// follows, since deltaTime stays at a fixed 1/30.
		Thread.Sleep(2100);
		Run(0.1f);
		int fps = int.Parse(Texts().First(t => t.StartsWith("FPS:")).Substring(4));
		// The range is wide because a frame rate measured against the wall clock depends on the
		// machine.
		Assert.InRange(fps, 1, 1000);
	}
}
