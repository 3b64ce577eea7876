/*
 * Runs one level. For level ID 1, Init wires the scripted tutorial: a guide player, two guide
 * enemies with their vision cones, and a list of path points. Any other level spawns pooled
 * enemies at birth points from the level's enemy-count table. StartGame inits those enemies,
 * resets the death count and gold, and may place a key pickup on a random walkable grid node. Each
 * enemy death adds gold and despawns the enemy; when none remain, it marks the level complete and
 * moves the game to End, and GameEnd despawns what is left and the key.
 */
using System.Collections.Generic;
using AStarFindPath;
using cfg.comon;
using UnityEngine;

public class LevelItem : MonoBase
{
    public List<Transform> listEnemyBirthPoint = new List<Transform>();
    public Transform PlayerBirthPoint;
    public Transform EnemyParent;
    public List<TriggerBoxBase> listTriggerBox = new List<TriggerBoxBase>();
    [HideInInspector]
    public List<EnemyBase> listEnemy = new List<EnemyBase>();
    private LevelDataItem dataTemp;
    private bool isComplete = false;


    public LevelDataItem DataTemp
    {
        get
        {
            return dataTemp;
        }
    }

    public bool IsComplete
    {
        get => isComplete;
        private set => isComplete = value;
    }
    public Transform LeftBottom;
    public Transform RightTop;
    public Transform Plane;
    public AStarFindPath.Grid grid;
    public FindPath findPath;
    private double rewardGold = 0;
    [HideInInspector]
    public List<Vector3> listPlayerPath = new List<Vector3>();
    private Transform playerPath, enemyPath;

    private Vector3 enemyEndPoint;

    #region 新手引导
    private GuidePlayerControl GuidePlayer;
    public Transform[] GuideEnemyArray = new Transform[2];
    private System.Action GuideComplete;
    #endregion

    public double RewardGold
    {
        get => rewardGold;
    }

    private SectorDetect[] sectorDetect = new SectorDetect[2];

    #region 新手
    public void GuideMove(System.Action GuideComplete)
    {
        this.GuideComplete = GuideComplete;
        // The guide player walks to the path point picked by GameManager.GuideIndex; the stored
        // callback is run by MoveComplete.
        GuidePlayer.Move(listPlayerPath[SingletonMono<GameManager>.Instance.GuideIndex], MoveComplete);
    }

    void MoveComplete()
    {
        // Index 0 defeats the first guide enemy. Index 2 defeats the second, completes the level
        // and sets the game to End before the callback runs. Any other index only runs the
        // callback.
        if (SingletonMono<GameManager>.Instance.GuideIndex == 0)
        {
            GuideEnemyArray[0].gameObject.SetActive(false);
            OnGuideEnemyDie();
        }
        else if (SingletonMono<GameManager>.Instance.GuideIndex == 2)
        {
            GuideEnemyArray[1].gameObject.SetActive(false);
            OnGuideEnemyDie();
            IsComplete = true;
            SingletonMono<GameManager>.Instance.ChangeState(GameState.End);
        }
        GuideComplete();

    }

    void OnGuideEnemyDie()
    {
        // Guide enemies pay the Monogred reward times the level's RewardMultiple, the same formula
        // OnEnemyDie uses with each enemy's own data.
        double goldCount = DataModuleManger.GetDataModule<EnemyDataModule>().GetData(EnemyType.Monogred).RewardGold * dataTemp.DataTemp.RewardMultiple;
        rewardGold += goldCount;

        RectTransform rt = SingleBase<UIManager>.getInstance.GetView<MainUI>().rt;
        Transform enemyTransform = null;
        if(SingletonMono<GameManager>.Instance.GuideIndex == 0)
        {
            enemyTransform = GuideEnemyArray[0];
            sectorDetect[0].gameObject.SetActive(false);
        }
        else if (SingletonMono<GameManager>.Instance.GuideIndex == 2)
        {
            enemyTransform = GuideEnemyArray[1];
            sectorDetect[1].gameObject.SetActive(false);
        }
        // Both points are converted into MainUI space so the gold animation runs from the enemy to
        // the player.
        Vector3 enemyScreenPoint = GameTool.WorldToUI(enemyTransform.position,rt);
        Vector3 playerScreenPoint = GameTool.WorldToUI(SingletonMono<PlayerControl>.Instance.transform.position,rt);
        SingleBase<UIManager>.getInstance.GetView<MainUI>().ShowGoldAnimation(goldCount, enemyScreenPoint, playerScreenPoint);
        SingleBase<SoundManager>.getInstance.PlaySound(SoundName.KillEnemy);
        SingleBase<SoundManager>.getInstance.PlaySound(SoundName.Die);
        SingleBase<SoundManager>.getInstance.Vibrate();

    }
    #endregion

    public void Init(LevelDataItem dataTemp)
    {

        this.dataTemp = dataTemp;
        int index = 0;

        // Level ID 1 is the tutorial: it uses objects placed in the level instead of pooled
        // enemies, and the camera follows the guide player.
        if (dataTemp.DataTemp.ID == 1)
        {
            playerPath = transform.Find("Point/PlayerPath");
            enemyPath = transform.Find("Point/EnemyPath");

            for (int i = 0; i < playerPath.childCount; i++)
            {
                // Each child of PlayerPath contributes the position of its "end" child, in child
                // order, giving the stops that GuideIndex selects.
                listPlayerPath.Add(playerPath.GetChild(i).Find("end").position);
            }

            enemyEndPoint = enemyPath.Find("end").position;

            GuidePlayer = PlayerBirthPoint.Find("GuidePlayer").GetComponent<GuidePlayerControl>();

            GuidePlayer.Init(PlayerBirthPoint.position);
            // The first two children of EnemyParent are taken as the guide enemies, and both cones
            // use the Monogred data.
            GuideEnemyArray[0] = EnemyParent.GetChild(0);
            GuideEnemyArray[1] = EnemyParent.GetChild(1);

            sectorDetect[0] = transform.Find("EnemyParent/Enemy1SectorDetect").GetComponent<SectorDetect>();
            sectorDetect[1] = transform.Find("EnemyParent/Enemy2SectorDetect").GetComponent<SectorDetect>();

           
            EnemyDataItem enemyData = DataModuleManger.GetDataModule<EnemyDataModule>().GetData(EnemyType.Monogred);


            sectorDetect[0].Init(enemyData, GuideEnemyArray[0]);
            sectorDetect[0].SetColor(EnemyState.Normal);

            sectorDetect[1].Init(enemyData, GuideEnemyArray[1]);
            sectorDetect[1].SetColor(EnemyState.Normal);

            SingletonMono<CameraFollow>.Instance.Init(GuidePlayer.transform, LeftBottom, RightTop, Plane);

        }
        else
        {
            grid = Plane.GetComponent<AStarFindPath.Grid>();

            SingletonMono<CameraFollow>.Instance.Init(SingletonMono<PlayerControl>.Instance.transform, LeftBottom, RightTop, Plane);

            foreach (KeyValuePair<int, int> kv in dataTemp.DicEnemy)
            {
                for (int i = 0; i < kv.Value; i++)
                {
                    Transform birthPoint;
                    // The first enemies take birth points in order; once the points run out,
                    // extras pick a random point and may share it. Example: with 3 points and 5
                    // enemies, enemies 0 to 2 get points 0 to 2 and enemies 3 and 4 get random
                    // ones.
                    if (index >= listEnemyBirthPoint.Count)
                    {
                        int rangeIndex = UnityEngine.Random.Range(0, listEnemyBirthPoint.Count);
                        birthPoint = listEnemyBirthPoint[rangeIndex];
                    }
                    else
                    {
                        birthPoint = listEnemyBirthPoint[index];
                    }
                    // Table keys are one-based: key 2 maps to the enum value 1 and the prefab
                    // "Enemy2".
                    EnemyType enumEnemyType = (EnemyType)(kv.Key - 1);
                    EnemyDataItem enemyData = DataModuleManger.GetDataModule<EnemyDataModule>().GetData(enumEnemyType);
                    EnemyBase enemyBase = PoolManager.Spawn<EnemyBase>("Enemy"+ kv.Key, "Prefab/Game/Enemy/", Vector3.zero, EnemyParent);
                    enemyBase.transform.position = birthPoint.position;

                    // Only data is set here; the enemy's Init runs in StartGame.
                    enemyBase.EnemyData = enemyData;
                    listEnemy.Add(enemyBase);
                    
                    index++;
                }
            }

        }


    }

    public void StartGame()
    {
        // In the tutorial listEnemy stays empty and its enemies are plain transforms, so only
        // other levels init enemies.
        if(dataTemp.DataTemp.ID != 1)
        {
            for (int i = 0; i < listEnemy.Count; i++)
            {
                listEnemy[i].Init();
            }
        }
       
        triggerCount = 0;
        // Snapshot of the starting count; triggerCount then counts deaths against it.
        enemyTotal = listEnemy.Count;
       rewardGold = 0;
        IsComplete = false;


        // A key appears only when MapControl.GetHasKeyItem returns true for this level ID and the
        // level data has IsKey set to 1.
        if(MapControl.GetHasKeyItem(DataTemp.DataTemp.ID) && DataTemp.DataTemp.IsKey == 1)
        {
            int index = Random.Range(0, grid.listCanWalkNode.Count);
            Node node = grid.listCanWalkNode[index];
            keyItem = PoolManager.Spawn<Transform>("KeyPoint", "Prefab/Game/Level/Trigger/", Vector3.zero);
            keyItem.transform.position = node._worldPos;
        }
        SDKManager.LogEvent("enterlevel", dataTemp.DataTemp.ID.ToString());
    }

    #region 
    private int enemyTotal = 0;
    public int EnemyTotal
    {
        get
        {
            return enemyTotal;
        }
    }

    private int triggerCount = 0;

    public int TriggerCount
    {
        get
        {
            return triggerCount;
        }
    }
    #endregion


    public void OnEnemyDie(EnemyBase enemy)
    {
        triggerCount++;

        // Gold is the enemy's RewardGold times the level's RewardMultiple; for example, 10 with a
        // multiple of 1.5 adds 15.
        double goldCount = enemy.EnemyData.RewardGold * dataTemp.DataTemp.RewardMultiple;
        rewardGold += goldCount;
        RectTransform rt = SingleBase<UIManager>.getInstance.GetView<MainUI>().rt;
        Vector3 enemyScreenPoint = GameTool.WorldToUI(enemy.transform.position, rt);
        Vector3 playerScreenPoint = GameTool.WorldToUI(SingletonMono<PlayerControl>.Instance.transform.position, rt);
        SingleBase<UIManager>.getInstance.GetView<MainUI>().ShowGoldAnimation(goldCount, enemyScreenPoint, playerScreenPoint);
        // Despawned before removal from the list; OnDespawn also unhooks the enemy's event
        // handlers.
        enemy.OnDespawn();

        listEnemy.Remove(enemy);
        // The last death marks completion before the state change, so GameManager's End handling
        // sees IsComplete true and takes the win path.
        if (listEnemy.Count == 0)
        {
            IsComplete = true;
            SingletonMono<GameManager>.Instance.ChangeState(GameState.End);
            return;
        }
    }

    /// <summary>
    /// 游戏结束时所执行的
    /// </summary>
    public void GameEnd()
    {
        // Each remaining enemy is returned to the pool before the list is emptied.
        for (int i = 0; i < listEnemy.Count; i++)
        {
            listEnemy[i].OnDespawn();
        }
        listEnemy.Clear();
        DesKeyItem();
    }


    /// <summary>
    /// 运算起点到终点的路径
    /// </summary>
    public List<Vector3> FindPath(Vector3 StarPos, Vector3 EndPos, float CornerPointLength,float CornerOffest,int SmoothNum, bool IsObliqueLine = true)
    {
        // Passes the path settings through to findPath unchanged; IsObliqueLine defaults to true.
        return findPath.FindingPath(StarPos, EndPos, CornerPointLength,CornerOffest,SmoothNum, IsObliqueLine);
    }

    Transform keyItem = null;

    public void DesKeyItem()
    {
        // Does nothing when no key was spawned for this level.
        if(keyItem!=null)
            PoolManager.Despawn(keyItem.gameObject);
    }
}
