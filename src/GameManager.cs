/*
 * Holds the global game state. Every assignment through ChangeState runs that state's handler and
 * then broadcasts OnGameStateChange with the state. Ready sets up the map, main UI and player, and
 * Gameing starts the map, player info and player control and closes all UI. End tears the level
 * down and either records a win and opens results a second later, or logs a failure and goes
 * straight back to Ready.
 */
using System.Collections;
using System.Collections.Generic;
using cfg.comon;
using UnityEngine;

public class GameManager : SingletonMono<GameManager>
{
    private GameState _gameState = GameState.None;

    public int GuideIndex = 0;

    public GameState GameState
    {
        get => _gameState;
        // There is no equality check, so setting the same state again reruns its handler and
        // event.
        private set
        {
            _gameState = value;
            RefreshGameState();
        }
    }

    public bool IsNewUserGuide
    {
        get
        {
            // Persisted in PlayerPrefs; defaults to true when nothing is stored yet.
            return PlayerPrefsTools.GetData("NewUserGuide", true);
        }
        set
        {
            PlayerPrefsTools.SetData("NewUserGuide",value);
        }
    }

    public void ChangeState(GameState state)
    {
        GameState = state;
    }

    void RefreshGameState()
    {
        // A handler may change the state again (a loss goes on to Ready); the event still tells of
        // the state it was raised for.
        GameState state = GameState;
        switch (state)
        {
            case GameState.Ready:
                OnGameReady();
                break;
            case GameState.Gameing:
                OnGameing();
                break;
            case GameState.End:
                OnGameEnd();
                break;
        }

        EventManager.Call("OnGameStateChange", state);
    }

    /// <summary>
    /// 游戏准备状态
    /// </summary>
    private void OnGameReady()
    {
        SingletonMono<MapControl>.Instance.Init();
        SingleBase<UIManager>.getInstance.Open<MainUI>();


        SingletonMono<PlayerControl>.Instance.Init();
    }
    /// <summary>
    /// 开始游戏
    /// </summary>
    private void OnGameing()
    {
      
        SingletonMono<MapControl>.Instance.StartGame();
        SingleBase<PlayerInfo>.getInstance.StartGame();
        SingletonMono<PlayerControl>.Instance.StartGame();
        SingleBase<UIManager>.getInstance.OnCloseAll();

        
    }
    /// <summary>
    /// 游戏结束
    /// </summary>
    private void OnGameEnd()
    {
        
        SingletonMono<MapControl>.Instance.GameEnd();
        SingletonMono<PlayerControl>.Instance.OnGameEnd();
        // Captured here so the delayed coroutine shows the level that just ended.
        var levelItem = SingletonMono<MapControl>.Instance.CurrLevelItem;
        // Level 1 clears the guide flag whether it was won or lost.
        if (SingletonMono<MapControl>.Instance.CurrLevelItem.DataTemp.DataTemp.ID == 1)
        {
            IsNewUserGuide = false;
        }
        if (SingletonMono<MapControl>.Instance.CurrLevelItem.IsComplete)
        {
            SDKManager.LogEvent("completeLevel", SingletonMono<MapControl>.Instance.CurrLevelItem.DataTemp.DataTemp.ID.ToString());

            SingleBase<PlayerInfo>.getInstance.LevelComplete();

            TaskManager.CreateTask(YieldOpenResult(levelItem));
     
        }
        else
        {
            // Ready runs inside End's handling, so listeners get OnGameStateChange for Ready
            // before the one for End.
            ChangeState(GameState.Ready);
            SDKManager.LogEvent("faildLevel", SingletonMono<MapControl>.Instance.CurrLevelItem.DataTemp.DataTemp.ID.ToString());
        }

       
       
    }

    IEnumerator YieldOpenResult(LevelItem levelItem)
    {
        yield return new WaitForSeconds(1);
        // With three or more keys the box reward screen comes first and opens the result screen
        // from its callback; otherwise the result opens directly.
        if (SingleBase<PlayerInfo>.getInstance.GetItemCount(ItemType.Key) >= 3)
        {
            System.Action action = delegate
            {
                SingleBase<UIManager>.getInstance.Open<GameResultUI>().Show(levelItem);
            };
            SingleBase<UIManager>.getInstance.Open<BoxRewardUI>().Show(action);
        }
        else
        {
            SingleBase<UIManager>.getInstance.Open<GameResultUI>().Show(levelItem);
        }
    }

}
