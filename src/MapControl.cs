using UnityEngine;

/// <summary>
/// Loads the level of the current level number and hands the game's start and end on to it.
/// </summary>
public class MapControl : SingletonMono<MapControl>
{
    private LevelItem currLevelItem;
    public LevelItem CurrLevelItem => currLevelItem;

    /// <summary>
    /// Loads the current level's prefab in place of the one loaded before. A level number past the
    /// table's end stays on the table's last level.
    /// </summary>
    public void Init()
    {
        int level = PlayerInfo.getInstance.CurrLevel;
        LevelDataModule levelDataModule = DataModuleManger.GetDataModule<LevelDataModule>();
        LevelDataItem levelData = levelDataModule.GetData(level);
        while (levelData == null && level > 1)
        {
            level--;
            levelData = levelDataModule.GetData(level);
        }
        if (currLevelItem != null)
        {
            // Hidden at once so its colliders are gone before the new level's grid is built.
            currLevelItem.gameObject.SetActive(false);
            Destroy(currLevelItem.gameObject);
        }
        GameObject prefab = Resources.Load<GameObject>("Prefab/Level/" + levelData.DataTemp.Prefab);
        currLevelItem = Instantiate(prefab, transform).GetComponent<LevelItem>();
        currLevelItem.Init(levelData);
    }

    public void StartGame()
    {
        currLevelItem.StartGame();
    }

    public void GameEnd()
    {
        currLevelItem.GameEnd();
    }

    /// <summary>
    /// Whether the key of the level is still to be picked up: the level whose key was taken is kept.
    /// </summary>
    public static bool GetHasKeyItem(int levelId)
    {
        return PlayerPrefsTools.GetData("KeyItemLevel", 0) != levelId;
    }

    public static void SetHasKeyItem(bool hasKeyItem)
    {
        PlayerPrefsTools.SetData("KeyItemLevel", hasKeyItem ? 0 : Instance.CurrLevelItem.DataTemp.DataTemp.ID);
    }
}
