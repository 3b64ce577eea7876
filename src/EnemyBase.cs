/*
 * Runs one pooled enemy. Init must come after EnemyData is set: it subscribes to the global
 * OnEnemyDie and OnEnemyCanSeePlayer events, spawns a vision cone for every type except Gold,
 * loads hp and enables the behavior tree. Update works only while the game is in Gameing and the
 * enemy lives: it counts down AttackCD and, during a chase window, feeds the player's position
 * into the tree's MovePoint variable. Damage from OnHit goes through the Hp setter into OnDie,
 * which reports to the current level and broadcasts the death position. OnDespawn unhooks the
 * events and returns the enemy and its cone to the pool.
 */
using BehaviorDesigner.Runtime;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class EnemyBase : MonoBase
{

    private EnemyState enemyState = EnemyState.None;
    private EnemyDataItem enemyData;
    private int hp;
    /// <summary>
    /// Starts true so that the Hp assignment in Init, made before IsDie is cleared, cannot trigger
    /// OnDie even when the configured hp is 0.
    /// </summary>
    private bool isDie = true;
    private Animator animator;

    private BehaviorTree behaviorTree;

    [Header("随机行为的最小时间间隔")]
    public float RandomBehaviorMinCd = 3f;
    [Header("随机行为的最大时间间隔")]
    public float RandomBehaviorMaxCd = 3f;

    [Header("发现敌人停顿x秒")]
    public float FindActorDelay = 0.1f;

    [Header("追主角的时长")]
    public float ChasePalyerDuration = 1f;

    /// <summary>
    /// Chase window clock: the enemy chases while it is below ChasePalyerDuration, and Init sets it
    /// equal to that so a new enemy is not chasing.
    /// </summary>
    private float chasePalyerTime = 0f;
    [Header("追击主角时获取主角坐标间隔时间")]
    public float GetPlayerPosTime = 1.5f;

    [Header("拐角点长度")]
    public float CornerPointLength = 0.8f;
    [Header("拐角点偏移量")]
    public float CornerOffest = 1;
    [Header("路径平滑值")]
    public int SmoothNum = 30;

    [HideInInspector]
    public float AttackCD = 0;

    /// <summary>
    /// Only the Normal entry is written, from VisualDistance in Init.
    /// </summary>
    private Dictionary<EnemyState, float> dicVisualDistance = new Dictionary<EnemyState, float>();

    [Header("随机行为池")]
    public List<RandomBehavior> listRandomBehaviors;
    [System.Serializable]
    public class RandomBehavior
    {
        [Header("行为")]
        public RandomBehaviro randomBehavior;
        [Header("行为参数1")]
        public float paramsValue1;
        [Header("行为参数2")]
        public float paramsValue2;
    }

    /// <summary>
    /// Seconds since MovePoint was last set to the player's position during a chase.
    /// </summary>
    private float getPlayerPosTime = 0;

    public Animator sheildShan;

    public Transform Exclamatory;
    public Transform Question;
    public GameObject[] objAttackEffect;

    public float dis = 1;

    private SectorDetect SectorDetect;
    [HideInInspector]
    public bool isCanChasePalyer = false;
    private float findActorDelay = 0;

    #region Get Set
    public EnemyState EnemyState
    {
        get
        {
            return enemyState;
        }

        private set
        {
            enemyState = value;
        }
    }

    public bool IsDie
    {
        get
        {
            return isDie;
        }

        private set
        {
            isDie = value;
        }
    }

    public EnemyDataItem EnemyData
    {
        get
        {
            return enemyData;
        }

        set
        {
            enemyData = value;
        }
    }

    public int Hp
    {
        get
        {
            return hp;
        }

        private set
        {
            // Damage below zero clamps to 0, and reaching 0 calls OnDie once; a further hit on a dead
            // enemy does not die again.
            hp = value;
            if (hp < 0)
            {
                hp = 0;
            }
            if (hp == 0 && !IsDie)
            {
                OnDie();
            }
        }
    }

    /// <summary>
    /// Position flattened to y = 0 so distance checks against the player measure across the ground
    /// plane only.
    /// </summary>
    public Vector3 GetPosition
    {
        get
        {
            Vector3 pos = transform.position;
            pos.y = 0;
            return pos;
        }
    }

    public Animator Animator
    {
        get
        {
            // The component is looked up on first use and cached; BehaviorTree below works the
            // same way.
            if (animator == null)
            {
                animator = transform.GetComponent<Animator>();
            }
            return animator;
        }
    }

    public BehaviorTree BehaviorTree
    {
        get
        {
            if (behaviorTree == null)
            {
                behaviorTree = transform.GetComponent<BehaviorTree>();
            }
            return behaviorTree;
        }
    }

    public float ChasePalyerTime
    {
        get
        {
            return chasePalyerTime;
        }

        // Assigning 0 opens a chase window and primes the refresh timer to the full interval, so
        // the next Update writes the player's position at once. With the defaults (window 1 s,
        // interval 1.5 s) the timer never reaches 1.5 again before the window ends, so each chase
        // sets MovePoint exactly once.
        set
        {
            chasePalyerTime = value;
            if (chasePalyerTime == 0)
            {
                getPlayerPosTime = GetPlayerPosTime;
            }
        }
    }
    #endregion

    public virtual void Init()
    {
        // Both handlers are removed again in OnDie and OnDespawn, so Init adds them afresh for
        // each life of the pooled object.
        EventManager.Add("OnEnemyDie", OnEnemyDie);
        EventManager.Add("OnEnemyCanSeePlayer", OnEnemyCanSeePlayer);
      
        SectorDetect = null;
        // Gold enemies get no cone, so SectorDetect stays null for them and every later use checks
        // for null.
        if (EnemyData.EnemyType != EnemyType.Gold)
        {
            SectorDetect = PoolManager.Spawn<SectorDetect>("SectorDetect", "Prefab/Game/Enemy/", Vector3.zero);
            SectorDetect.Init(enemyData, transform);
        }
        dicVisualDistance[EnemyState.Normal] = enemyData.DataTemp.VisualDistance;
        Hp = enemyData.DataTemp.Hp;
        IsDie = false;

        ChasePalyerTime = ChasePalyerDuration;

        ChangeState(EnemyState.Normal);

        // The tree is enabled last, so it first runs with hp, state and data already set.
        BehaviorTree.EnableBehavior();
    }

    /// <summary>
    /// 改变状态
    /// </summary>
    /// <param name="enemyState"></param>
    public void ChangeState(EnemyState enemyState)
    {
        // Gold enemies never enter Search; the early return also leaves their markers and cone
        // untouched.
        if (enemyData.EnemyType == EnemyType.Gold && enemyState == EnemyState.Search)
            return;
        // The cone color and the Exclamatory and Question markers are refreshed even when the
        // state is unchanged; only a real change plays the alert sound and arms findActorDelay.
        if(SectorDetect!=null)
            SectorDetect.SetColor(enemyState);
        Exclamatory.gameObject.SetActive(enemyState == EnemyState.Search);
        Question.gameObject.SetActive(enemyState == EnemyState.Vigilance);

        if (enemyState == this.EnemyState)
            return;
        this.EnemyState = enemyState;
        switch (enemyState)
        {
            case EnemyState.Normal:
                break;
            case EnemyState.Vigilance:
                break;
            case EnemyState.Search:
                SingleBase<SoundManager>.getInstance.PlaySound(SoundName.Exclamatory);
                findActorDelay = FindActorDelay; 
                break;
        }
    }

    public void OnTriggerBox(TriggerBoxBase box)
    {
        // Passes the box's behavior to the tree as an event with its parameters; behaviors other
        // than Idle and Rotation are ignored.
        switch (box.EnemyBehavior)
        {
            case RandomBehaviro.Idle:
                BehaviorTree.SendEvent<float, float>("TriggerBox_Idle", box.IdleDurationMin, box.IdleDurationMax);
                break;

            case RandomBehaviro.Rotation:
                BehaviorTree.SendEvent <float>("TriggerBox_Rotation", box.Angle);
                break;
        }
    }

    public virtual void OnAttack()
    {
        // Every effect is switched off before any is switched on, so effects still active from the
        // previous attack are enabled afresh.
        for (int i = 0; i < objAttackEffect.Length; i++)
        {
            objAttackEffect[i].SetActive(false);
        }
        for (int i = 0; i < objAttackEffect.Length; i++)
        {
            objAttackEffect[i].SetActive(true);
        }
        SingleBase<SoundManager>.getInstance.PlaySound(SoundName.EnemyAttack);
        // Damage goes straight to the player here; this method itself checks neither range nor
        // AttackCD.
        SingletonMono<PlayerControl>.Instance.OnHit(this,EnemyData.DataTemp.AttackDamage);
    }

    void OnGUI()
    {
    }

    protected override void Update()
    {
        // Outside Gameing or after death nothing advances, so the cooldown and chase timers
        // freeze.
        if (SingletonMono<GameManager>.Instance.GameState != GameState.Gameing)
            return;
        if (IsDie)
            return;
        if (AttackCD > 0)
        {
            AttackCD -= Time.deltaTime;
            if(AttackCD<0)AttackCD = 0;
        }
        
        // Each frame inside the window either refreshes MovePoint, when the timer has reached
        // GetPlayerPosTime, or advances that timer, never both.
        if (ChasePalyerTime < ChasePalyerDuration)
        {
            if (getPlayerPosTime >= GetPlayerPosTime)
            {
                getPlayerPosTime = 0;
                BehaviorTree.GetVariable("MovePoint").SetValue(SingletonMono<PlayerControl>.Instance.transform.position);
            }
            else
            {
                getPlayerPosTime += Time.deltaTime;
            }

            ChasePalyerTime += Time.deltaTime;
            isCanChasePalyer = true;
        }
        else
        {
            // Reached on every frame outside the window; the flag limits the tree event to the
            // first such frame.
            if (isCanChasePalyer)
            {
                BehaviorTree.SendEvent("ChasePalyerEnd");
                isCanChasePalyer = false;
            }
        }
    }
    /// <summary>
    /// 有敌人死亡的回调
    /// </summary>
    /// <param name="o"></param>
    private void OnEnemyDie(object o)
    {
        // The payload is the dying enemy's position, as OnDie passes it; enemies within
        // ListenRangeA of that point are sent to it.
        Vector3 pos = (Vector3)o;
        if(Vector3.Distance(transform.position,pos)<=EnemyData.DataTemp.ListenRangeA)
        {
            BehaviorTree.GetVariable("MovePoint").SetValue(pos);
            BehaviorTree.SendEvent("OnEnemyDie");
        }
       
    }

    /// <summary>
    /// 有敌人可以看到主角的回调
    /// </summary>
    /// <param name="o"></param>
    private void OnEnemyCanSeePlayer(object o)
    {
        // The payload holds the sender and the position it saw. The sender ignores its own call,
        // and ListenRangeB is measured from this enemy to the player, not to the sender.
        object[] payload = (object[])o;
        if ((EnemyBase)payload[0] != this)
        {
            if (Vector3.Distance(SingletonMono<PlayerControl>.Instance.transform.position, transform.position) <= EnemyData.DataTemp.ListenRangeB)
            {
                Vector3 pos = (Vector3)payload[1];
                BehaviorTree.GetVariable("MovePoint").SetValue(pos);
                BehaviorTree.SendEvent("OnCanSeePlayer");
            }
        }

    }

    /// <summary>
    /// 检查是否发现主角
    /// </summary>
    /// <param name="angle">扇形区域</param>
    /// <param name="distance">区域长度</param>
    /// <returns></returns>
    public bool CheckPlayerIsRange(float angle, float distance)
    {
        // A dead player is never detected, and Gold enemies never detect anyone.
        if (SingleBase<PlayerInfo>.getInstance.IsDie)
            return false;
        if(enemyData.EnemyType == EnemyType.Gold)
        {
            return false;
        }
        if(Vector3.Distance(GetPosition, SingletonMono<PlayerControl>.Instance.GetPosition)> distance)
        {
            return false;
            
        }
        // An angle of 360 or more means a full circle: anything within distance counts, with no
        // line-of-sight ray.
        if(angle < 360)
        {
            Vector3 toPlayer = SingletonMono<PlayerControl>.Instance.GetPosition - GetPosition;
            toPlayer.y = 0;
            Vector3 facing = (transform.forward * 1 + transform.position - transform.position);
            facing.y = 0;
            // facing is the enemy's forward direction on the ground plane, and doubling the angle
            // to the player compares it with the whole sector. Example: for a 90 degree sector, a
            // player 40 degrees off forward gives 80 < 90 and is inside; at 50 degrees, 100 is
            // not.
            if (Vector3.Angle(toPlayer, facing) * 2 < angle)
            {
                Vector3 posOffet = SingletonMono<PlayerControl>.Instance.transform.position - transform.position;
                float playerDistance = Vector3.Distance(SingletonMono<PlayerControl>.Instance.transform.position, transform.position);
                Ray ray = new Ray(transform.position, posOffet);

                // The ray stops at the player's distance and only its first hit counts: the player
                // is hidden only when that hit is tagged Obs.
                if (Physics.Raycast(ray, out RaycastHit hit, playerDistance))
                {
                    if (hit.collider.CompareTag("Obs"))
                    {
                        return false;
                    }
                }
                return true;
            }
        }else
        {
            return true;
        }
       
        return false;
    }

    public void OnHit(int damage)
    {
        // Clamping and death are handled by the Hp setter, not here.
        Hp -= damage;
    }

    private void OnDie()
    {
        // Set first so Update stops acting on this enemy during the rest of the teardown.
        IsDie = true;
        SetStoped(true);
        SingleBase<SoundManager>.getInstance.PlaySound(SoundName.KillEnemy);
        SingleBase<SoundManager>.getInstance.PlaySound(SoundName.Die);
        SingleBase<SoundManager>.getInstance.Vibrate();
        if (SingleBase<PlayerInfo>.getInstance.IsHaveTask(TaskType.Kills))
        {
            SingleBase<PlayerInfo>.getInstance.SetTaskProgress(TaskType.Kills, 1);
        }
        if (SectorDetect != null)
        {
            PoolManager.Despawn(SectorDetect.gameObject);
            SectorDetect = null;
        }
        // The death effect spawns two units above the enemy.
        PoolManager.Spawn<Transform>("EnemyDie_01", "Prefab/Effect/", transform.position + Vector3.up*2, null);
        // Removed before the broadcast below, so this enemy does not react to its own death.
        EventManager.Remove("OnEnemyDie", OnEnemyDie);
        // The level's handler calls OnDespawn on this enemy, which removes the OnEnemyCanSeePlayer
        // handler and returns it to the pool; the broadcast below still reads transform.position
        // afterwards.
        SingletonMono<MapControl>.Instance.CurrLevelItem.OnEnemyDie(this);
        EventManager.Call("OnEnemyDie", transform.position);
        EventManager.Remove("OnEnemyCanSeePlayer", OnEnemyCanSeePlayer);
    }

    public void OnDespawn()
    {
        SetStoped( true);
        EventManager.Remove("OnEnemyDie", OnEnemyDie);
        EventManager.Remove("OnEnemyCanSeePlayer", OnEnemyCanSeePlayer);

        if (SectorDetect != null)
        {
            PoolManager.Despawn(SectorDetect.gameObject);
            SectorDetect = null;
        }
        // LevelItem calls this both on death and at game end.
        PoolManager.Despawn(gameObject);
    }

    void SetStoped(bool isStoped)
    {
        // Kills every DOTween tween that targets this transform.
        transform.DOKill();
    }

    public void OnPlayeAni(string name)
    {
        Animator.Play(name);
    }

    public void SheildShan()
    {
        sheildShan.Play("SheildShan");
    }
}
