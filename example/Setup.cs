using System;
using UnityEngine;

/// <summary>
/// Starts the game as a fresh run of the engine would: seeds Random, starts the game-server
/// stand-in and points WWW at it, registers the scenes and prefabs and loads the menu.
/// </summary>
public static class Setup {
	public static GameServer Server;

	public static void Start(int seed, string scene = "Menu") {
		Host.Reset();
		UnityEngine.Random.seed = seed;
		if (Server == null) {
			Server = GameServer.Start();
			Environment.SetEnvironmentVariable("WWW_HOSTS", "games.example=" + Server.Address);
		}
		// Statics that a fresh process starts with.
		Game.AITrains.Clear();
		Game.gameData = null;
		FeatureManager.exceptionFlag = true;
		Prefabs.Register();
		Host.RegisterScene("Menu", MenuScene.Build);
		Host.RegisterScene("TrackSet1", LevelScene.Build);
		Host.LoadScene(scene);
	}
}
