// The rules the jobs rest on, each group of related cases in one test: scores, cups and unlocking,
// achievements, the readers of the services' answers, the save sync, the language file and the
// error paths.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class RuleTests : GameTest
{
	// Waits SECONDS on the first wheel, then climbs to the finish.
	static void Win(string level, float wait = 0)
	{
		Relaunch(level);
		Run(1 + wait);
		Ride(30);
	}

	static int Cards(string texture) { return Engine.Draws.Count(d => d.Texture == texture && d.Rect.x >= 0 && d.Rect.x < 640); }

	[Fact]
	public void ScoresKeepTheBestCupsFollowTimeAndStarsAndWinsOrPurchasesUnlock()
	{
		Win("World_01_02");
		Assert.Equal(3, PlayerPrefs.GetInt("World 0 Level 1 Stars"));
		float time = PlayerPrefs.GetFloat("World 0 Level 1 Time");
		int score = PlayerPrefs.GetInt("World 0 Level 1 Score");
		Assert.InRange(time, 1, 60);
		Assert.Equal(1, PlayerPrefs.GetInt("World 0 Level 1 Cup"));
		Assert.Equal(0, PlayerPrefs.GetInt("World 0 Level 2 Locked"));

		// A slower win and a fall keep the best time and score.
		Win("World_01_02", 10);
		Assert.Equal(time, PlayerPrefs.GetFloat("World 0 Level 1 Time"));
		Assert.Equal(score, PlayerPrefs.GetInt("World 0 Level 1 Score"));
		Relaunch("World_01_02");
		Run(1);
		Ride(10, 90);
		Run(4);
		Assert.Equal(score, PlayerPrefs.GetInt("World 0 Level 1 Score"));

		// Over the level's time limit: the cups for finishing and for the stars, not the one for time.
		Relaunch("World_01_03");
		Data.m_worlds[0].m_levels[2].m_timeMax = 5;
		Run(1);
		Ride(30);
		Assert.InRange(PlayerPrefs.GetFloat("World 0 Level 2 Time"), 5, 60);
		Assert.Equal(0, PlayerPrefs.GetInt("World 0 Level 2 Cup"));
		Press("Button_Menu", 2);
		Assert.True(Cards("Cup") == 1, Seen());
		Assert.Equal(3, Cards("Cup_Off"));
		Assert.Equal(2, Cards("Cup_Item"));

		// The last level of a world opens nothing while the next world is locked.
		Win("World_01_04");
		Assert.Equal(1, PlayerPrefs.GetInt("World 1 Level 0 Locked"));

		// Paid: the second and third worlds open their first two levels and the second character.
		IABAndroid.testPurchaseSucceeded("worlds_02_03");
		Run(1);
		Assert.Contains("alert: Purchase / Thank you for your purchase! [OK]", Engine.Output);
		Assert.Equal(new[] { 0, 0, 0, 1, 0, 0, 1, 1, 1 }, new[] { "World 1 Locked", "World 1 Level 0 Locked", "World 1 Level 1 Locked", "World 1 Level 2 Locked", "World 2 Locked", "World 2 Level 1 Locked", "Shop 1 buyable", "World 3 Locked", "World Bought" }.Select(k => PlayerPrefs.GetInt(k)));
		int coins = PlayerPrefs.GetInt("Player_Coins");
		IABAndroid.testPurchaseSucceeded("coins_5000");
		IABAndroid.testPurchaseSucceeded("bonus_pack");
		IABAndroid.testPurchaseSucceeded("all_worlds");
		Assert.Equal(coins + 5000, PlayerPrefs.GetInt("Player_Coins"));
		Assert.Equal(new[] { 20, 10, 25, 5 }, Enumerable.Range(2, 4).Select(i => PlayerPrefs.GetInt("Shop " + i + " owned")));
		Assert.Equal(new[] { 0, 0, 1 }, new[] { "World 4 Locked", "World 4 Level 1 Locked", "World 5 Locked" }.Select(k => PlayerPrefs.GetInt(k)));

		// A win in an open world opens its next level.
		Win("World_02_02");
		Assert.Equal(0, PlayerPrefs.GetInt("World 1 Level 2 Locked"));
	}

	[Fact]
	public void AchievementsUnlockFromTheirCountersAndSlideInOnTheResults()
	{
		for(int l = 0; l < 3; ++l)
			PlayerPrefs.SetFloat("World 0 Level " + l + " Time", 20);
		PlayerPrefs.SetInt("World 0 Level 0 Stars", 3);
		PlayerPrefs.SetInt("World 0 Level 3 Locked", 0);
		PlayerPrefs.SetInt("Player_BWheelsStd", 499);
		Win("World_01_04");
		// Every level of world 1 finished (16), 10 cups (3), its last level within the reference
		// time (2), the 500th ride on a standard wheel (22); not the 60 cups (4).
		Assert.Equal(new[] { 1f, 1f, 1f, 1f, 0f }, new[] { 16, 3, 2, 22, 4 }.Select(i => PlayerPrefs.GetFloat("Achievement_" + i)));
		string[] badges = Enumerable.Range(0, 20 * 30).Select(i => { Engine.Step(); return Engine.Draws.FirstOrDefault(d => d.Texture != null && d.Texture.StartsWith("Achievement_")); })
			.Where(d => d != null).Select(d => d.Texture).Distinct().ToArray();
		Assert.Equal(new[] { "Achievement_16", "Achievement_03", "Achievement_02", "Achievement_22" }, badges);
	}

	[Fact]
	public void ServiceAnswersAreReadWhenWellFormedAndLeftAsideWhenBroken()
	{
		ToMainMenu();
		MB_LeaderBoard board = Data.GetLeaderBoard();
		string rows = string.Concat(Enumerable.Range(1, 12).Select(i => "<entry><rank>" + i + "</rank><name>P" + i + "</name><score>" + (100 - i) + "</score><cups>" + i + "</cups></entry>"));
		board.ReadXML("<leaderboard><pages>2</pages>" + rows + "</leaderboard>", false);
		Assert.Equal(2, board.GetTotalPages());
		Assert.Equal(Enumerable.Range(0, 10), board.GetPlayers().Select(p => p.m_rank));
		Assert.Equal("P10", board.GetPlayers()[9].m_name);
		board.ReadXML("<leaderboard><entry><rank>x</rank><name>BOB", false);
		Assert.True(board.GetPlayers()[0].m_rank == -1 && board.GetPlayers()[0].m_name == "P1" && board.GetTotalPages() == 2);
		board.ReadXML("<leaderboard><entry><rank>5</rank><name>ME</name></entry></leaderboard>", true);
		Assert.True(Data.m_player.m_rank == 4 && board.GetPlayers()[0].m_name == "P1");
		board.ReadXMLRank("<interface><increase>3</increase><status>200</status></interface>");
		Assert.True(board.GetRankDelta() == 3 && board.GetSentScoreOk() == MB_LeaderBoard.MB_ScoreAck.MB_ScoreAck_Ok);
		board.ReadXMLRank("<interface><increase>7");
		Assert.Equal(3, board.GetRankDelta());
		board.ReadXMLLevels("<levels><world-level><world>1</world><level>2</level><name>ACE</name><score>900</score></world-level>"
			+ "<world-level><world>9</world><level>1</level><name>FAR</name><score>5</score></world-level><world-level><world>1</world><level>1</level><name>CUT");
		Assert.True(Data.m_worlds[0].m_levels[1].m_nameBest == "ACE" && Data.m_worlds[0].m_levels[1].m_scoreBest == 900);
		Assert.Equal("", Data.m_worlds[0].m_levels[0].m_nameBest);

		MB_PlayerID id = Data.GetPlayerID();
		Assert.True(id.ReadXMLStatus("<player><status>200</status></player>"));
		Assert.False(id.ReadXMLStatus("<player><status>402</status></player>") || id.ReadXMLStatus("<player><status>") || id.ReadXMLStatus(""));
		id.ReadXMLFaceBook("<player><code>" + Data.m_player.m_id + "</code><status>200</status></player>");
		Assert.Equal(MB_PlayerID.MB_AckAnswer.MB_AckAnswer_None, id.GetAckAnswer());
		id.ReadXMLFaceBook("<player><code>OTHER</code><status>200</status></player>");
		Assert.Equal(MB_PlayerID.MB_AckAnswer.MB_AckAnswer_Ok, id.GetAckAnswer());
		id.ReadXMLFaceBook("<player><status>402</status></player>");
		Assert.Equal(MB_PlayerID.MB_AckAnswer.MB_AckAnswer_Error, id.GetAckAnswer());
		id.ReadXMLFaceBook("<player><code>");
		Assert.Equal(MB_PlayerID.MB_AckAnswer.MB_AckAnswer_Error, id.GetAckAnswer());

		MB_EtCaetera etc = Data.GetEtCaetera();
		etc.ReadXML("<news><push_request><id>9</id><content>LATE</content></push_request></news>");
		etc.ReadXML("<news><push_request><id>8</id><content>");
		Assert.Equal(3, etc.GetPushMessages().Count);
		etc.ReadXMLMovie("<video><url>http://movies.example/a.mp4</url></video>", false);
		etc.ReadXMLMovie("<video><url>", false);
		etc.ReadXMLMovie("<video><url>http://movies.example/t.mp4</url></video>", true);
		Assert.Equal("http://movies.example/a.mp4", etc.GetMovieURL());
		etc.PlayMovieURL(true);
		Assert.Contains("movie: http://movies.example/t.mp4", Engine.Output);
	}

	[Fact]
	public void SaveSyncRoundTripRestoresEveryValueOfTheSave()
	{
		Engine.LoadScene("World_01_03");
		Run(1);
		Ride(30);
		EtceteraAndroid.answerPrompt("ACE");
		Press("Button_Menu", 2);
		string id = PlayerPrefs.GetString("Player_Id");
		string[][] keys = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Resources", "Xml", "playerPrefsKeysFile.txt"))
			.Select(l => l.Split(':')).Where(k => k.Length == 2 && PlayerPrefs.HasKey(k[0])).ToArray();
		Func<string[], string> value = k => k[1] == "Int" ? "" + PlayerPrefs.GetInt(k[0]) : k[1] == "Float" ? "" + PlayerPrefs.GetFloat(k[0]) : PlayerPrefs.GetString(k[0]);
		string[] before = keys.Select(value).ToArray();
		Assert.True(keys.Length > 150 && before.Contains("ACE") && before.Contains("Version 1.00"), string.Join(",", before));
		Assert.NotEqual("0", value(keys.First(k => k[0] == "World 0 Level 2 Time")));

		PlayerPrefs.DeleteAll();
		PlayerPrefs.SetString("Player_Id", id);
		Data.GetSynchro().getPlayerPrefs("");
		Run(1);
		Assert.Equal(before, keys.Select(value));
	}

	[Fact]
	public void LanguageFileGivesEveryLanguageTheSameEntriesInTheOrderTheScriptsRead()
	{
		ToMainMenu();
		MB_PersistentData.MB_Language[] languages = Data.m_languages;
		Assert.Equal(new[] { "_En", "_Fr" }, languages.Select(l => l.m_language));
		// MISC (140), a title and a description for each shop item (10) and achievement (43), six
		// tutorial tips, ten credits lines.
		Assert.All(languages, l => Assert.Equal(140 + 20 + 86 + 6 + 10, l.m_texts.Count));
		Assert.All(languages, l => Assert.DoesNotContain(l.m_texts, t => t.Trim().Length == 0));
		Assert.Equal(Enumerable.Range(0, 10).Select(i => 140 + 2 * i), Data.m_shop.m_items.Select(i => i.m_nameIndex));
		Assert.Equal(Enumerable.Range(0, 43).Select(i => 161 + 2 * i), Data.m_achievements.Select(a => a.m_descriptionIndex));
		Assert.True(Data.m_firstTutorialIndex == 246 && Data.m_firstCreditsIndex == 252);
		Assert.Equal(new[] { "Welcome to", "Yes", "The save server could not be reached.", "No", "Inventor", "Unlock every other achievement.", "Tap the screen to jump off your wheel.", "Game design: the studio" },
			new[] { 41, 97, 135, 139, 140, 161, 246, 252 }.Select(Data.GetText));
		Data.SetLanguage(1);
		Assert.Equal(new[] { "Bienvenue dans", "Oui", "Le serveur de sauvegarde est injoignable.", "Non" }, new[] { 41, 97, 135, 139 }.Select(Data.GetText));
	}

	[Fact]
	public void WithoutTheServerAPaymentOrANameTheGameGoesOnAndSaysSo()
	{
		// The services are down at the first launch: no ID, no news, the menus still work.
		m_server.Stop();
		ToMainMenu();
		Assert.Equal("", PlayerPrefs.GetString("Player_Id"));
		Assert.True(Shows("Play") && !Shows("News"), Seen());
		Press("LeaderBoard", 2);
		Assert.True(Texts().Contains("PLAYERX") && !Texts().Contains("1"), Seen());

		// A linked account cannot download its save: the notice, closed by its button.
		Clean();
		PlayerPrefs.SetString("Player_Id", "A1B2C3D4");
		PlayerPrefs.SetString("FacebookID", "100000000000001");
		ToMainMenu();
		Assert.True(Texts().Contains("The save server could not be reached.") && Texts().Contains("OK"), Seen());
		Press("OK");
		Assert.DoesNotContain("The save server could not be reached.", Texts());

		// The payment is refused: an alert, and the worlds stay locked.
		Press("Play");
		Engine.Swipe(500, 500, -300, 0);
		Run(2);
		Tap(320, 785);
		Press("Buy_Worlds_2_3");
		Assert.True(Printed("purchase: worlds_02_03"), Seen());
		Assert.Contains("alert: Purchase / The purchase failed. [OK]", Engine.Output);
		Run(1);
		Assert.True(Shows("Buy_Worlds_2_3") && !Shows("Popup_Button_Off"), Seen());

		// An empty name keeps the one the player has, and the prompt does not come back.
		Clean();
		PlayerPrefs.DeleteAll();
		Win("World_01_03");
		EtceteraAndroid.answerPrompt("");
		Run(1);
		Assert.Contains("PLAYERX", Texts());
		Engine.Type("");
		Run(1);
		Assert.DoesNotContain("PLAYERX", Texts());
		Press("Button_Menu", 2);
		Assert.Equal("PLAYERX", PlayerPrefs.GetString("Player_Name"));
		Win("World_01_03");
		Assert.True(Obj("Results").active && Texts().Contains("PLAYERX") && !Printed("prompt: "), Seen());
	}
}
