// Stands in for the Game Center plugin binding: calls are printed.
using UnityEngine;

public static class GameCenterBinding
{
	public static void loadLeaderboardTitles()
	{
		Engine.Print("game center: load leaderboard titles");
	}

	public static void retrieveAchievementMetadata()
	{
		Engine.Print("game center: retrieve achievement metadata");
	}
}
