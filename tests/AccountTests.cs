// The jobs of the player's account: the Facebook link with the ID service, and the save sync.
using System;
using UnityEngine;
using Xunit;

public class AccountTests : GameTest
{
	const string Account = "100000000000001";

	// Job 15.
	[Fact]
	public void FacebookConnectLinksTheAccountImportsItsSaveOnAnotherDeviceAndLogsOut()
	{
		PlayerPrefs.SetInt("Player_Coins", 777);
		ToMainMenu();
		string first = PlayerPrefs.GetString("Player_Id");
		Press("Settings", 2);
		Press("Connect with Facebook", 2);
		Assert.True(Printed("facebook login: " + Account), Seen());
		Assert.Equal(Account, PlayerPrefs.GetString("FacebookID"));
		Assert.True(Texts().Contains("Log out") && !Texts().Contains("Connect with Facebook"), Seen());

		// Another phone signs in to the same account: its save or the account's?
		string prefs = Environment.GetEnvironmentVariable("PLAYERPREFS");
		string firstSave = System.IO.File.ReadAllText(prefs);
		Clean();
		PlayerPrefs.DeleteAll();
		Environment.SetEnvironmentVariable("DEVICE_ID", "device-0002");
		ToMainMenu();
		string second = PlayerPrefs.GetString("Player_Id");
		Assert.NotEqual(first, second);
		Assert.Equal(0, PlayerPrefs.GetInt("Player_Coins"));
		Press("Settings", 2);
		Press("Connect with Facebook", 2);
		Assert.True(Texts().Contains("This device and your account hold different saves. Import the account's save, or export this device's save to the account?") && Texts().Contains("Export"), Seen());
		Press("Import", 2);
		Assert.Contains("ID: " + first, Texts());
		Assert.Equal(777, PlayerPrefs.GetInt("Player_Coins"));
		Assert.Contains("<code>" + first + "</code>", Get("/playerid.php?action=get&device=device-0002"));

		Press("Log out");
		Assert.Contains("Log out of your account?", Texts());
		Press("Yes", 3);
		Assert.True(Printed("facebook logout") && Texts().Contains("Connect with Facebook"), Seen());
		Assert.Equal("", PlayerPrefs.GetString("FacebookID"));
		Assert.Equal(0, PlayerPrefs.GetInt("Player_Coins"));
		Assert.True(PlayerPrefs.GetString("Player_Id") != first && Texts().Contains("ID: " + PlayerPrefs.GetString("Player_Id")), Seen());

		// Only that phone left the account: the first one's next start still has the account's save.
		System.IO.File.WriteAllText(prefs, firstSave);
		Clean();
		Environment.SetEnvironmentVariable("DEVICE_ID", null);
		ToMainMenu();
		Assert.True(PlayerPrefs.GetInt("Player_Coins") == 777 && PlayerPrefs.GetString("FacebookID") == Account, Seen());
		Assert.Equal(first, PlayerPrefs.GetString("Player_Id"));
	}

	// Job 16.
	[Fact]
	public void EachSaveUploadsThePrefsAndALinkedAccountDownloadsThemAtStart()
	{
		Engine.LoadScene("World_01_03");
		Run(1);
		Ride(30);
		string id = PlayerPrefs.GetString("Player_Id");
		int score = PlayerPrefs.GetInt("World 0 Level 2 Score");
		Assert.True(score > 0);
		Assert.Contains("<World_0_Level_2_Score>" + score + "</World_0_Level_2_Score>", Get("/GMS/game/playerPrefs/" + id + ".xml"));

		// The phone lost its save but keeps the linked account.
		Clean();
		PlayerPrefs.DeleteAll();
		PlayerPrefs.SetString("Player_Id", id);
		PlayerPrefs.SetString("FacebookID", Account);
		ToMainMenu();
		Press("Play");
		Assert.True(OnScreen("" + score), Seen());
		Assert.Equal(score, PlayerPrefs.GetInt("World 0 Level 2 Score"));

		// The server has no save for this player: the phone keeps its own.
		Clean();
		PlayerPrefs.SetString("Player_Id", "NOSAVE");
		PlayerPrefs.SetString("FacebookID", Account);
		ToMainMenu();
		Assert.Equal(score, PlayerPrefs.GetInt("World 0 Level 2 Score"));
	}
}
