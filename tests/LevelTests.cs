// The jobs around a level, as a player meets them: the story scene, the pre-level screen, the play,
// the HUD, the results, the tutorial scene and the ads.
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests : GameTest
{
	/// <summary>
	/// Counts output lines equal to the whole given line, so a sound played twice gives 2, where
	/// Printed only tells whether it appeared.
	/// </summary>
	static int Count(string line) { return Engine.Output.Count(l => l == line); }

	// Job 4.
	[Fact]
	public void StoryScenePansItsPictureThenStartsTheLevelOrTheCreditsAfterTheLastWorld()
	{
		ToMainMenu();
		Press("Play");
		Tap(170, 260);
		Assert.Equal("FirstTime", Application.loadedLevelName);
		// The picture is 960 by 1440, one and a half times the 640 by 960 screen, and it starts
		// with its corner at the origin.
		Assert.Equal(new Rect(0, 0, 960, 1440), Drawn("FirstTime_00").Rect);
		Run(5);
		// After five seconds it has moved by the part that overhangs: 960 - 640 = 320 across and
		// 1440 - 960 = 480 down, so its far corner meets the screen's.
		Assert.Equal(new Rect(-320, -480, 960, 1440), Drawn("FirstTime_00").Rect);
		Press("Button_Start", 2);
		Assert.Equal("World_01_01", Application.loadedLevelName);
		Assert.Contains("Level  1", Texts());

		// The sixth world is the last one; finishing it should bring the story scene back and then
		// lead to Menus instead of a level.
		Relaunch("World_06_01");
		Run(1);
		Ride(5, 180, 180);
		// On the second valve wheel: each valve ridden has opened its own gate.
		Assert.True(Obj("StandardValva_01").transform.position.x < -60 && Obj("StandardValva_03").transform.position.x < -60, Seen());
		Ride(30, 180);
		Run(2);
		Assert.True(Application.loadedLevelName == "FirstTime" && Shows("FirstTime_02"), Seen());
		Press("Button_Start", 3);
		// The third story page leads to Menus, where the credits' Web site button is shown.
		Assert.Equal("Menus", Application.loadedLevelName);
		Assert.Contains("Web site", Texts());
	}

	// Job 5.
	[Fact]
	public void PreLevelScreenShowsTheLevelOwnScoreAndTheBestScoreWithItsHolder()
	{
		// A player named ACE with 900 is sent to the score service before the menu opens, so the
		// screen for level 2 shows 0 as the own score and 900 with ACE as the best.
		Get("/sendplayer.php?code=ACE&name=ACE&score=900&cl=1,2,900");
		ToMainMenu();
		Press("Play");
		Tap(470, 260, 2);
		Assert.Equal("World_01_02", Application.loadedLevelName);
		Assert.True(new[] { "Level  2", "Scores", "Your score", "Best score", "0", "900", "ACE" }.All(Texts().Contains), Seen());
		Run(2);
		// After two seconds the timer still reads 00:00, so the clock waits for Start; one second
		// after Start it reads 00:01.
		Assert.Contains("00:00", Texts());
		Press("Start");
		Assert.DoesNotContain("Best score", Texts());
		Run(1);
		Assert.Contains("00:01", Texts());
	}

	// Job 6.
	[Fact]
	public void PlayingClimbsTheWheelsToTheFinishAndLosesOnAFallOrUnderWater()
	{
		Engine.LoadScene("World_01_03");
		Run(1);
		Ride(30, 0, 30);
		Assert.Equal(2, Count("sound: Star"));
		Assert.Equal(1, Count("sound: Treasure"));
		Assert.True(Printed("sound: Wall") && Printed("sound: Victory"), Seen());
		Assert.Contains("Level complete", Texts());
		// Save keys count from zero while scene names count from one, so World_01_03 is stored as
		// World 0 Level 2.
		Assert.Equal(2, PlayerPrefs.GetInt("World 0 Level 2 Stars"));
		Assert.Equal(1, PlayerPrefs.GetInt("World 0 Level 2 Treasure"));

		Relaunch("World_01_03");
		Run(1);
		Ride(10, 90);
		Run(4);
		Assert.True(Printed("sound: GameOver") && Texts().Contains("Level failed"), Seen());

		// With Shop 5 owned, the character wears the Char_Scaph_ textures and shows no results at
		// 27 seconds but does by 37, and the item is used up back to 0.
		PlayerPrefs.SetInt("Shop 5 owned", 1);
		Relaunch("World_01_03");
		Run(27);
		Assert.False(Obj("Results").active);
		Assert.StartsWith("Char_Scaph_", Obj("Char").renderer.material.mainTexture.name);
		Run(10);
		Assert.True(Obj("Results").active && Texts().Contains("Level failed"), Seen());
		Assert.Equal(0, PlayerPrefs.GetInt("Shop 5 owned"));
	}

	// Job 7.
	[Fact]
	public void HudShowsTimerGaugeAndBonusesAndOffersPauseRestartShopAndMixedBonus()
	{
		PlayerPrefs.SetInt("Player_Coins", 100);
		Engine.LoadScene("World_01_02");
		Run(2.5f);
		Assert.True(Texts().Contains("00:02") && Shows("Gauge_Bar") && Shows("Cursor_01"), Seen());
		// Eight bonus counters start at 0x.
		Assert.Equal(8, Texts().Count(t => t == "0x"));
		Press("Button_Pause");
		Assert.True(new[] { "LEVEL 2", "Continue", "Restart", "Levels", "Menu" }.All(Texts().Contains), Seen());
		string time = Texts().First(t => t.StartsWith("00:"));
		Run(2);
		// The timer text taken while paused is still shown two seconds later, so the pause stops
		// the clock; after Continue the text has moved on.
		Assert.Contains(time, Texts());
		Press("Continue", 2);
		Assert.True(!Texts().Contains("Continue") && !Texts().Contains(time), Seen());
		Press("Button_Bonus");
		Assert.True(Texts().Contains("Buy all") && Texts().Contains("100") && Texts().Count(t => t == "Buy") == 4, Seen());
		Press("Buy");
		// This bonus costs 20 coins: 100 - 20 = 80.
		Assert.Equal(80, PlayerPrefs.GetInt("Player_Coins"));
		Assert.Equal(1, PlayerPrefs.GetInt("Shop 2 owned"));
		Press("Back");
		Assert.True(!Texts().Contains("Buy all") && Texts().Contains("1x"), Seen());
		Press("Button_Restart", 2);
		// The scene loads once from LoadScene and once from the restart.
		Assert.Equal(2, Count("scene: World_01_02"));
		Ride(8, 0, -30);
		Assert.True(new[] { "Mixed bonus!", "Two of each bonus", "They are in your stock.", "2x", "Diving mask" }.All(Texts().Contains), Seen());
		Press("Button_Mix_Ok");
		// The bonus bought earlier reads 3x, its one plus the two from the mixed bonus, and six
		// other counters read 2x.
		Assert.True(!Texts().Contains("Mixed bonus!") && Texts().Contains("3x") && Texts().Count(t => t == "2x") == 6, Seen());
	}

	// Job 8.
	[Fact]
	public void ResultsCountUpAwardCupsTakeTheNameSaveSendTheScoreAndShareAndOpenTheNextLevel()
	{
		Get("/sendplayer.php?code=RIVAL&name=RIVAL&score=10&w1=10");
		Engine.LoadScene("World_01_02");
		Run(1);
		Ride(30, 0, 30);
		Assert.True(Texts().Contains("Earn coins") && Texts().Contains("Share on Twitter"), Seen());
		Press("Button_Twitter", 2);
		Assert.True(Printed("twitter post: ") && Texts().Contains("Thanks for sharing on Twitter!"), Seen());
		Assert.Equal(7, PlayerPrefs.GetInt("Player_Coins"));
		Press("Button_Ok");
		Assert.True(new[] { "Treasure found!", "You found the treasure of this level.", "01 / 4", "3 levels left" }.All(Texts().Contains), Seen());
		Press("Button_Treasure_Ok");
		// The name prompt offers PLAYERX as the default; the answer ace is later stored and shown
		// as ACE.
		Assert.Contains("prompt: Your name / Enter your name for the leaderboard (PLAYERX) [ok] [cancel]", Engine.Output);
		EtceteraAndroid.answerPrompt("ace");
		Run(5);
		// World_01_02 is saved as World 0 Level 1.
		int score = PlayerPrefs.GetInt("World 0 Level 1 Score");
		Assert.True(score > 0 && Texts().Contains("" + score) && Texts().Contains("ACE") && Texts().Contains("2/2"), Seen());
		Assert.Equal(3, Engine.Draws.Count(d => d.Texture == "Cup_On"));
		Assert.Contains("Score submitted +1 places", Texts());
		// Level 2 in the save keys is World_01_03, the scene the Next button then loads.
		Assert.Equal(0, PlayerPrefs.GetInt("World 0 Level 2 Locked"));
		Press("Button_Next", 2);
		Assert.Equal("World_01_03", Application.loadedLevelName);
		Assert.Equal("ACE", PlayerPrefs.GetString("Player_Name"));
		// The rival's 10 sent at the start is passed, and ACE holds rank 1 with the saved score.
		Assert.Contains("<rank>1</rank><name>ACE</name><score>" + score, Get("/leaderboard.php?start=0"));
	}

	// Job 14.
	[Fact]
	public void TutorialSceneSwipesThroughTheTipsAndGoesBackToTheMenu()
	{
		ToMainMenu();
		Press("Tutorial", 2);
		Assert.Equal("Tutorials", Application.loadedLevelName);
		Assert.True(Texts().Contains("How to play") && OnScreen("Tap the screen to jump off your wheel."), Seen());
		Assert.False(OnScreen("Under water, a diving mask gives you more time to breathe."));
		Engine.Swipe(500, 500, -300, 0);
		Run(2);
		Assert.True(OnScreen("Under water, a diving mask gives you more time to breathe.") && !OnScreen("Tap the screen to jump off your wheel."), Seen());
		Press("Button_Back", 2);
		Assert.Equal("Menus", Application.loadedLevelName);
	}

	// Job 17.
	[Fact]
	public void AdsShowOnTheFinishLineAndTheResultsAndTapjoysBannerInTheLiteEdition()
	{
		// The variable is set for the whole process, and this test does not clear it.
		System.Environment.SetEnvironmentVariable("LITE", "1");
		Engine.LoadScene("World_01_03");
		Run(1);
		Assert.True(Printed("tapjoy banner shown at 0, 885"), Seen());
		Texture banner = Obj("Finish").renderer.material.mainTexture;
		// In the lite edition the finish line's texture is a 320 by 50 banner.
		Assert.True(banner.width == 320 && banner.height == 50);
		Assert.True(Obj("Bonus_Pub").active);
		Ride(30);
		Assert.True(Printed("tapjoy banner closed"), Seen());
		Tap(320, 900);
		// The tap on the banner's area opens the ad offer.
		Assert.Contains("open url: http://ads.example/offer?slot_uid=game-slot", Engine.Output);
	}
}
