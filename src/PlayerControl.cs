/*
 * Drives the player's hero on a grid map. While one finger is held down, a ray from the screen
 * picks a walkable cell, or an enemy to chase, and an A* path is built to it. Update then walks
 * the hero along that path point by point and draws the unwalked part with a line and an end
 * arrow. During a walk it hits enemies in range once the attack cooldown is zero. A blow from an
 * enemy, or bouncing off a shield, pushes the hero back with a tween that pauses path walking.
 * Init must run first, because it loads the actor model whose animator and body sprite the other
 * methods use.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class PlayerControl : SingletonMono<PlayerControl>
{



    /// <summary>
    /// Serves as both the push length and, together with PlayerDis, the length of the ray that
    /// looks for an obstacle behind the hero.
    /// </summary>
    [Header("受击位移距离")]
    public float hitBackDis = 1f;
    [Header("受击位移持续时间")]
    public float hitBackDuration = .1f;
    [Header("拐角点长度")]
    public float CornerPointLength = 1f;
    [Header("拐角点偏移量")]
    public float CornerOffest = 1f;
    [Header("路径平滑值")]
    public int SmoothNum = 30;
    /// <summary>
    /// This gap is kept between the hero and an obstacle when a push is shortened in OnHitBack.
    /// </summary>
    [Header("角色半径")]
    public float PlayerDis = 0.5f;
    /// <summary>
    /// Points of the current path. Walking aims first at index 1, because moveIndex starts there,
    /// and ends once moveIndex reaches Count. An empty list means no walk is pending.
    /// </summary>
    private List<Vector3> ListAStarPath = new List<Vector3>();
    private int moveIndex = 1;
    public LineRenderer AgentLine;
    public Color tweenColorBegin;
    public Color tweenColorEnd;
    public Animator hitAnimator;
    public GameObject ActorInitEffect;

    private ActorState actorState;
    public ActorState ActorState
    {
        get => actorState;
        private set => actorState = value;
    }
    public float rotationSpeed = 3.0f;
    /// <summary>
    /// Position flattened to y = 0, so distance checks against enemies ignore height.
    /// </summary>
    public Vector3 GetPosition => new Vector3(transform.position.x, 0, transform.position.z);

    private Animator animator;
    private GameObject objActor;
    private SpriteRenderer picActorBody;
    private ActorDataItem selectActorData;
    public Animator Animator => animator;
    Transform endArrow;
    /// <summary>
    /// Spawned from the pool on first access and reused after that.
    /// </summary>
    public Transform EndArrow
    {
        get
        {
            if (endArrow == null)
            {
                endArrow = PoolManager.Spawn<Transform>("EndArrow", "Prefab/Effect/", Vector3.zero, null);
            }
            return endArrow;
        }
    }

    protected override void Awake()
    {
        base.Awake();
        // Losing focus ends the touch, so a touch cut off while the app is in the background does
        // not leave isTouching set.
        EventManager.Add("APPLICATION_FOCUS", APPLICATION_FOCUS);

    }

    private EnemyBase selectEnemy;

    /// <summary>
    /// Subscribes to the death and skin events, which OnGameEnd removes again. Places the hero at
    /// the level's birth point facing +Z, loads the current actor model and shows it idle with its
    /// full-health colour. The object stays hidden during the new user guide.
    /// </summary>
    public void Init()
    {

        gameObject.SetActive(!GameManager.Instance.IsNewUserGuide);
        EventManager.Add("OnPlayerDie", OnPlayerDie);
        EventManager.Add("OnSkinEquip", OnSkinEquip);
        AgentLine.gameObject.SetActive(false);
        AgentLine.sortingOrder = 1;
        transform.position = MapControl.Instance.CurrLevelItem.PlayerBirthPoint.position;
        transform.forward = Vector3.forward;
        LoadActorGameObject(PlayerInfo.getInstance.CurrActor);
        ChangeActorState(ActorState.Idle);
        SetActorColor(true);
    }
    /// <summary>
    /// If the same actor ID is already loaded, the existing model is shown again. Otherwise the old
    /// model is destroyed and the actor's prefab is instantiated under this transform at the local
    /// origin. Its Animator and the body SpriteRenderer found by child name are cached, and that
    /// sprite is what SetActorColor tints.
    /// </summary>
    private void LoadActorGameObject(ActorDataItem actorData)
    {

        if (selectActorData != null)
        {
            if (selectActorData.DataTemp.ID == actorData.DataTemp.ID)
            {
                if (objActor != null)
                    objActor.SetActive(true);
                return;
            }
        }
        selectActorData = actorData;
        if (objActor != null)
        {
            Destroy(objActor);
        }
        var folder = "Prefab/Game/Actor/";
        var prefab = ResourcesManager.Load<Transform>(actorData.DataTemp.Prefab, folder).gameObject;
        objActor = Instantiate(prefab);
        objActor.transform.SetParent(transform);
        objActor.transform.localScale = Vector3.one;
        objActor.transform.localPosition = Vector3.zero;
        picActorBody = objActor.transform.Find("assassin1").GetComponent<SpriteRenderer>();
        animator = objActor.GetComponent<Animator>();
    }

    public void StartGame()
    {
        ActorInitEffect.SetActive(true);

    }
    /// <summary>
    /// A request for the current state is ignored, so animations and visuals change only on a real
    /// switch. Entering Move empties the line, and the same frame's Move then refills it.
    /// </summary>
    public void ChangeActorState(ActorState actorState)
    {

        if (this.ActorState == actorState)
        {
            return;
        }
        this.ActorState = actorState;
        switch (this.ActorState)
        {
            case ActorState.Move:
                OnPlayeAni(PlayerInfo.getInstance.CurrActor.DataTemp.MoveAni);
                AgentLine.gameObject.SetActive(true);
                EndArrow.gameObject.SetActive(true);
                AgentLine.positionCount = 0;
                break;
            case ActorState.Idle:
                // Idle stops every tween on the transform, which includes a running knock-back, so
                // path movement is no longer held for it.
                transform.DOKill(false);
                isBackMove = false;
                OnPlayeAni(PlayerInfo.getInstance.CurrActor.DataTemp.IdleAni);
                AgentLine.gameObject.SetActive(false);
                EndArrow.gameObject.SetActive(false);
                break;
        }
    }
    /// <summary>
    /// Runs only while the game state is Gameing and the player is alive. Each frame handles touch
    /// start and end, re-aims while held, walks unless a push is running, checks attacks, then
    /// counts the cooldown down to no lower than zero.
    /// </summary>
    protected override void Update()
    {
        if (GameManager.Instance.GameState != GameState.Gameing)
        {
            return;
        }
        if (PlayerInfo.getInstance.IsDie)
        {
            return;
        }
        // Only single-finger input steers. With two or more touches the phases are ignored and
        // isTouching keeps its last value.
        if (Input.touchCount == 1)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                OnTouchStart();
            }
            else if (Input.GetTouch(0).phase == TouchPhase.Ended)
            {
                OnTouchEnd();
            }
        }
        if (isTouching)
        {
            OnTouching();
        }
        if (ActorState == ActorState.Move && !isBackMove)
        {
            Move();
        }
        OnCheckAttackEnemy();
        if (attackCd > 0)
        {
            attackCd -= Time.deltaTime;
            if (attackCd < 0)
            {
                attackCd = 0;
            }
        }

    }
    private bool isTouching;
    private void OnTouchStart()
    {
        isTouching = true;
    }
    private bool isBackMove;
    private RaycastHit touchHit;
    private Vector3 movePoint;
    /// <summary>
    /// Casts from the pointer every frame the touch is held. A hit on an obstacle is ignored and
    /// the old target stays. An enemy hit with an EnemyBase is selected for chasing; any other hit
    /// clears the selection. The cell under the hit becomes the target only if it is walkable, and
    /// Move starts only if a path was found.
    /// </summary>
    private void OnTouching()
    {

        if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out touchHit))
        {
            if (touchHit.collider.CompareTag("Obs"))
            {
                return;
            }
            if (touchHit.collider.CompareTag("Enemy"))
            {
                var enemy = touchHit.collider.GetComponent<EnemyBase>();
                if (enemy != null)
                {
                    selectEnemy = enemy;

                }
                else
                {
                    selectEnemy = null;
                }
            }
            else
            {
                selectEnemy = null;
            }
            AStarFindPath.Node node = MapControl.Instance.CurrLevelItem.grid.GetFromPos(touchHit.point);
            if (node._canWalk)
            {
                MovePoint = node._worldPos;
                if (ListAStarPath.Count > 0)
                {
                    ChangeActorState(ActorState.Move);
                }
            }

        }
    }
    private void OnTouchEnd()
    {
        isTouching = false;
    }
    public bool IsObliqueLine;//是否允许斜穿
    private AStarFindPath.Node endNode;
    /// <summary>
    /// The setter forces the target to y = 0.3 and rebuilds the path only under the rule below;
    /// otherwise the old path and index stay. For example, with the target at (5,0,5), moving it to
    /// (5.2,0,5) is ignored while a path is still being walked.
    /// </summary>
    public Vector3 MovePoint
    {
        get { return movePoint; }
        private set
        {
            value.y = 0.3f;
            // A new path is built only if the target moves by 0.3 or more, so chasing an enemy
            // does not repath each frame for small moves, or if the walk is over and the hero is
            // 0.3 or more away from the target.
            if ((movePoint - value).magnitude >= 0.3f || ListAStarPath.Count == 0 && (value.GetPosition() - GetPosition).magnitude >= 0.3f)
            {
                // Walking restarts at index 1 of the new path.
                moveIndex = 1;
                ListAStarPath.Clear();
                ListAStarPath.AddRange(MapControl.Instance.CurrLevelItem.FindPath(
                    new Vector3(transform.position.x, 0.3f, transform.position.z), value,
                    CornerPointLength, CornerOffest, SmoothNum, IsObliqueLine));
                endNode = MapControl.Instance.CurrLevelItem.grid.GetFromPos(value);
                movePoint = value;
            }
        }
    }
    /// <summary>
    /// While chasing, the enemy's position is fed to MovePoint every frame. With two or more points
    /// the hero turns only around Y toward the current point and steps toward it at MoveSpeed units
    /// per second. MoveCallBack then advances the index and SetAgentLine redraws the line.
    /// </summary>
    private void Move()
    {
        //判断是否追击敌人.
        if (selectEnemy != null)
        {
            MovePoint = selectEnemy.transform.position;
        }
        if (ListAStarPath.Count >= 2)
        {
            Quaternion targetRotation = Quaternion.LookRotation(ListAStarPath[moveIndex].GetPosition() - transform.position.GetPosition());
            targetRotation = Quaternion.Euler(0, targetRotation.eulerAngles.y, 0);
            // Each frame eases toward the heading. At 60 fps and speed 3 this closes about 5% of
            // the remaining angle per frame.
            transform.rotation = Quaternion.Lerp(transform.rotation, targetRotation, Time.deltaTime * rotationSpeed);
            transform.position = Vector3.MoveTowards(transform.position, ListAStarPath[moveIndex], Time.deltaTime * PlayerInfo.getInstance.MoveSpeed);

        }
        MoveCallBack();
        SetAgentLine();
    }
    /// <summary>
    /// Snaps onto a point once within 0.1 of it on the flat plane, then aims at the next one. Past
    /// the last point, or with an empty path, the hero goes Idle and the path is cleared. The
    /// cleared path also lets MovePoint rebuild a path to the same target later.
    /// </summary>
    private void MoveCallBack()
    {
        if (ListAStarPath.Count > 1)
        {
            if (Vector3.Distance(transform.position.GetPosition(), ListAStarPath[moveIndex].GetPosition()) <= 0.1f)
            {
                transform.position = ListAStarPath[moveIndex];
                moveIndex++;
            }
        }

        if (moveIndex >= ListAStarPath.Count)
        {
            ChangeActorState(ActorState.Idle);
            ListAStarPath.Clear();
        }
    }
    Vector3[] linePointsArray;
    /// <summary>
    /// Draws the hero's position followed by the points not yet reached. With 5 points and
    /// moveIndex 2 the array has 5 - 2 + 1 = 4 entries: the hero, then points 2, 3 and 4. The arrow
    /// sits on the last point, aimed along the last segment.
    /// </summary>
    private void SetAgentLine()
    {
        if (ListAStarPath.Count < 2)
        {
            return;
        }

        linePointsArray = new Vector3[ListAStarPath.Count - moveIndex + 1];
        linePointsArray[0] = new Vector3(transform.position.x, 0.3f, transform.position.z);
        for (int i = 0; i < linePointsArray.Length - 1; i++)
        {
            linePointsArray[i + 1] = ListAStarPath[moveIndex + i];
        }
        AgentLine.positionCount = linePointsArray.Length;
        AgentLine.SetPositions(linePointsArray);
        var endPos = ListAStarPath[ListAStarPath.Count - 1];
        var endDir = transform.forward;
        endDir = endPos - ListAStarPath[ListAStarPath.Count - 2];
        EndArrow.transform.position = endPos;
        EndArrow.transform.rotation = Quaternion.LookRotation(endDir);
    }
    private EnemyBase enemy;
    private float attackCd;
    /// <summary>
    /// Attacks only while the hero is not Idle and the cooldown is zero. The cooldown is checked
    /// once before the loop, so every living enemy in range that frame is hit, and each hit resets
    /// attackCd to the same interval.
    /// </summary>
    private void OnCheckAttackEnemy()
    {
        if (PlayerInfo.getInstance.IsDie)
        {
            return;
        }
        if (attackCd > 0)
        {
            return;
        }

        if (ActorState == ActorState.Idle)
        {
            return;
        }
        for (int i = 0; i < MapControl.Instance.CurrLevelItem.listEnemy.Count; i++)
        {
            enemy = MapControl.Instance.CurrLevelItem.listEnemy[i];
            if (enemy.IsDie)
            {
                continue;
            }
            if (CheckAttackRange(enemy))
            {
                OnAttack(enemy);
            }
        }
    }
    /// <summary>
    /// An enemy is in range when its flat distance is within AttackDistance and the first collider
    /// on the straight ray to it, if any, is not tagged Obs.
    /// </summary>
    private bool CheckAttackRange(EnemyBase enemy)
    {
        if (Vector3.Distance(enemy.GetPosition, GetPosition) <= PlayerInfo.getInstance.AttackDistance)
        {
            var dir = enemy.transform.position - transform.position;
            var dis = Vector3.Distance(enemy.transform.position, transform.position);
            //射线检测障碍物
            if (Physics.Raycast(transform.position, dir, out var hit, dis))
            {
                if (hit.collider.CompareTag("Obs"))
                {
                    return false;
                }
            }
            // A negative dot product means the shield enemy faces the hero. For example, an enemy
            // facing (0,0,-1) at z = 2 with the hero at z = 0 gives a dot of -2, so it blocks.
            // From behind or exactly from the side it is hit as usual.
            if (enemy.EnemyData.EnemyType == EnemyType.Shield)
            {
                var toEnemy = enemy.GetPosition - GetPosition;
                toEnemy.y = 0;
                var normal = enemy.transform.forward;
                if (Vector3.Dot(toEnemy, normal) < 0)
                {
                    // Idle is set before the push because Idle kills all tweens on the transform
                    // and would cancel it.
                    ChangeActorState(ActorState.Idle);
                    enemy.SheildShan();
                    OnHitBack(enemy);
                    return false;
                }
            }
            return true;
        }
        return false;
    }
    private void OnAttack(EnemyBase enemy)
    {
        enemy.OnHit(PlayerInfo.getInstance.AttackDamage);

        attackCd = PlayerInfo.getInstance.AttackInterval;

    }

    private bool hitAnimationIndex;
    /// <summary>
    /// Restarts the hit effect by switching it off and on, alternating between two clips, and
    /// pushes the hero away from the enemy. It marks the level as hit and lowers HP by the damage
    /// truncated to int; for example, damage 2.7 with HP 10 leaves 8. SetHp then tints the body and
    /// may raise death.
    /// </summary>
    public void OnHit(EnemyBase enemy, float damage)
    {
        hitAnimator.gameObject.SetActive(false);
        hitAnimator.gameObject.SetActive(true);
        if (hitAnimationIndex)
        {
            hitAnimator.Play("BEhit");
        }
        else
        {
            hitAnimator.Play("BEhit2");
        }
        hitAnimationIndex = !hitAnimationIndex;
        OnHitBack(enemy);
        PlayerInfo.getInstance.IsCurrLevelHit = true;
        var hp = PlayerInfo.getInstance.HP - (int)damage;
        PlayerInfo.getInstance.SetHp(hp);
        UIManager.getInstance.GetView<MainUI>().ShowHitEffect();
    }
    private Tweener backtweener;

    /// <summary>
    /// Sets isBackMove so Update stops path walking, kills any running push, and tweens the hero
    /// away from the enemy on the flat plane. If an obstacle lies behind, the push is cut to leave
    /// PlayerDis before it. With the obstacle 1.2 away, PlayerDis 0.5 and hitBackDis 1, the push is
    /// 0.7. If both stand on the same flat spot the direction is zero and there is no push.
    /// </summary>
    private void OnHitBack(EnemyBase enemy)
    {

        isBackMove = true;
        if (backtweener != null)
        {
            backtweener.Kill();
        }
        var backDir = (GetPosition - enemy.GetPosition).normalized;
        var dis = hitBackDis;
        if (Physics.Raycast(new Ray(transform.position, backDir), out var hit, PlayerDis + hitBackDis))
        {
            if (hit.collider.CompareTag("Obs"))
            {
                dis = hit.distance - PlayerDis;
            }
        }
        var backPoint = transform.position + backDir * dis;
        backtweener = transform.DOMove(backPoint, hitBackDuration).OnComplete(() =>
        {
            backtweener = null;
            isBackMove = false;
        });
    }


    /// <summary>
    /// Later calls blend from tweenColorEnd at 0 HP to tweenColorBegin at full HP. For example, 30
    /// of 100 HP gives a colour 30% of the way from the end colour to the begin colour.
    /// </summary>
    public void SetActorColor(bool isInit = false)
    {
        if (isInit)
        {
            picActorBody.color = tweenColorBegin;
        }
        else
        {
            var hpRatio = (float)PlayerInfo.getInstance.HP / PlayerInfo.getInstance.MaxHp;
            picActorBody.color = Color.Lerp(tweenColorEnd, tweenColorBegin, hpRatio);
        }

    }

    /// <summary>
    /// Raised by PlayerInfo.SetHp when HP reaches zero. Opens the restart screen and hides the
    /// model until OnRestart shows it again.
    /// </summary>
    private void OnPlayerDie(object o)
    {
        UIManager.getInstance.Open<ReStartUI>();
        objActor.SetActive(false);
        SoundManager.getInstance.PlaySound(SoundName.Die, false);
    }
    /// <summary>
    /// Reloads the model for the equipped actor. LoadActorGameObject skips the reload when the ID
    /// is unchanged.
    /// </summary>
    private void OnSkinEquip(object o)
    {
        var actorData = PlayerInfo.getInstance.CurrActor;
        if (actorData != null)
        {
            LoadActorGameObject(actorData);
        }
    }
    public void OnRestart()
    {
        objActor.SetActive(true);
    }

    /// <summary>
    /// Ends input, hides the path visuals, removes the events Init added and goes Idle, which also
    /// kills any push tween.
    /// </summary>
    public void OnGameEnd()
    {
        OnTouchEnd();
        AgentLine.gameObject.SetActive(false);
        EndArrow.gameObject.SetActive(false);
        EventManager.Remove("OnPlayerDie", OnPlayerDie);
        EventManager.Remove("OnSkinEquip", OnSkinEquip);

        AgentLine.gameObject.SetActive(false);
        ChangeActorState(ActorState.Idle);

    }

    /// <summary>
    /// Plays the state on the loaded model's Animator, so a model must have been loaded first.
    /// </summary>
    private void OnPlayeAni(string name)
    {
        Animator.Play(name);
    }

    private void APPLICATION_FOCUS(object value)
    {
        OnTouchEnd();
    }

}
