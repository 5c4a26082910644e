// The online scenes (MPMenu, MPLobby, MPLevel_1, MPLeaderboard), built in code as Unity's scene files would hold them.
using System.Collections.Generic;
using CnControls;
using UnityEngine;
using UnityEngine.UI;

public static partial class Boot
{
    static partial void RegisterOnline()
    {
        Engine.RegisterScene("MPMenu", () =>
        {
            var ui = B.Go("Canvas").transform;
            B.Add<MPMainMenu>("MPMainMenu", ui).Set("roomName", B.Add<InputField>("RoomName", ui)).Set("isOpen", B.Toggle("IsOpen", ui));
            B.Text("PlayersCount", ui).gameObject.AddComponent<PlayersCount>();
            B.Loading(ui);
        });
        Engine.RegisterScene("MPLobby", () =>
        {
            var ui = B.Go("Canvas").transform;
            var go = B.Go("MPLobby");
            go.AddComponent<PhotonView>().viewID = 1;
            var lobby = go.AddComponent<MPLobby>();
            lobby.skins = new List<GameObject>(Prefabs.MPSkins);
            var gameUI = B.Panel("GameUI", ui, false);
            var timerLabel = B.Text("TimerLabel", ui, "STARTING");
            timerLabel.gameObject.SetActive(false);
            lobby.Set("timerLabel", timerLabel).Set("waitingPlayers", B.Text("WaitingPlayers", ui)).Set("timer", B.Timer(ui))
                .Set("gameTimer", B.Text("GameTimer", ui)).Set("gameUI", gameUI).Set("joyStick", B.Add<SimpleJoystick>("Joystick", gameUI.transform));
            B.Add<MPJumpButton>("JumpButton", gameUI.transform);
            B.Loading(ui);
        });
        Engine.RegisterScene("MPLevel_1", () =>
        {
            var ui = B.Go("Canvas").transform;
            var go = B.Go("MPGame");
            go.AddComponent<PhotonView>().viewID = 1;
            var game = go.AddComponent<MPGame>();
            game.skins = new List<GameObject>(Prefabs.MPSkins);
            var level = Object.Instantiate(Prefabs.MPLevels[0].gameObject).GetComponent<LevelInfo>();
            level.name = "Level";
            int id = 2;
            foreach (var view in level.GetComponentsInChildren<PhotonView>(true)) view.viewID = id++;
            game.currentLevel = level;
            var gameUI = B.Panel("GameUI", ui, false);
            B.Button("PauseButton", gameUI.transform, game.Pause);
            B.Button("PushButton", gameUI.transform, () => game.player.GetComponent<MPCharacterController>().Push(), "Push");
            var pause = B.Go("PausePanel", ui);
            B.Button("ResumePauseButton", pause.transform, game.ClosePause);
            pause.SetActive(false);
            game.leaderBoard = B.Add<GridLayoutGroup>("LeaderBoard", ui).gameObject;
            game.leaderBoardText = Prefabs.LeaderboardText;
            game.Set("timer", B.Timer(ui)).Set("gameTimer", B.Text("GameTimer", ui)).Set("gameUI", gameUI).Set("pausePanel", pause)
                .Set("loadingPlayers", B.Text("LoadingPlayers", ui, "WAITING FOR PLAYERS").gameObject).Set("nextLevelName", "MPLeaderboard")
                .Set("joyStick", B.Add<SimpleJoystick>("Joystick", gameUI.transform));
            var changer = B.Add<MPLevelChanger>("MPLevelChanger");
            changer.levels = new List<LevelInfo>(Prefabs.MPLevels);
            changer.currentLevel = level;
            changer.Set("mainMenuLevel", Prefabs.MenuLevel).Set("backgroundSprite", B.Add<SpriteRenderer>("Background"));
            B.WinText(ui);
            B.Add<MPJumpButton>("JumpButton", gameUI.transform);
            B.Loading(ui);
        });
        Engine.RegisterScene("MPLeaderboard", () =>
        {
            var ui = B.Go("Canvas").transform;
            var board = B.Add<MPLeaderboard>("MPLeaderboard", ui);
            board.leaderBoard = B.Add<GridLayoutGroup>("LeaderBoard", ui).gameObject;
            board.leaderBoardText = Prefabs.LeaderboardText;
            board.multMoney = B.Button("DoubleMoneyButton", ui, board.MultMoney, "x2").gameObject;
            board.money = B.Text("Money", ui);
            B.Button("MainMenuButton", ui, board.MainMenu, "MENU");
            B.Loading(ui);
        });
    }
}
