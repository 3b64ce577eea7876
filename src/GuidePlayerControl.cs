/*
 * Walks a character along a planned route to a target point, draws the route still ahead with a
 * LineRenderer, and marks the end with an arrow. Init must run before Move, because it spawns the
 * pooled arrow that Move shows. Move assigns MovePoint, whose setter may plan a new path through
 * the current level, and turns on isMove. Update then calls Move() each frame. Move() turns and
 * steps the character toward ListAStarPath[moveIndex], moves to the next point when it gets within
 * reach, and redraws the line. When moveIndex passes the last point, the character snaps to the
 * end node, the line and arrow are hidden, Idle plays and the callback runs.
 */
using System.Collections.Generic;
using UnityEngine;

public class GuidePlayerControl : MonoBehaviour
{
    public LineRenderer AgentLine;
    public Animator Animator;

    private System.Action callback;
    private bool isMove = false;

    private Transform EndArrow;    

    private Vector3 movePoint;
    private List<Vector3> ListAStarPath = new List<Vector3>();
    /// <summary>
    /// Counting starts at 1, so the walk skips path point 0. The arrival check and the line drawing
    /// read the same index.
    /// </summary>
    private int moveIndex = 1;    

    private AStarFindPath.Node endNode;

    public float rotationSpeed = 3f;

    private Vector3[] linePointsArray;

    private Vector3 GetPosition
    {
        get
        {
            Vector3 position = transform.position;
            position.y = 0f;
            return position;
        }
    }

    public void Init(Vector3 point)
    {       
        this.transform.position = point;

        EndArrow = PoolManager.Spawn<Transform>("EndArrow", "Prefab/Effect/", Vector3.zero, null);
        EndArrow.gameObject.SetActive(false);

        AgentLine.gameObject.SetActive(false);
        AgentLine.sortingOrder = 1;        
    }

    public void Move(Vector3 point, System.Action callback)
    {
        PlayAnimation("Player");

        // The setter only plans a new path when there is none or the target differs from the
        // previous one by at least 1 unit; a closer target keeps the running path and end node.
        MovePoint = point;

        this.callback = callback;

        AgentLine.gameObject.SetActive(true);
        EndArrow.gameObject.SetActive(true);        

        isMove = true;
    }    

    private void Update()
    {
        if (isMove)
        {
            Move();                                   
        }        
    }    

    public Vector3 MovePoint
    {           
        get
        {
            return movePoint;
        }       
        private set
        {
            // The target is raised to 0.3 so it matches the height used for the path start and for
            // the line's first point.
            value.y = 0.3f;

            // Example: from a target of (2,0.3,5), a new target of (2.5,0.3,5.4) is about 0.64
            // away, so the current path is kept. An empty path always forces a new plan.
            if ((movePoint - value).magnitude >= 1f || ListAStarPath.Count == 0)
            {
                moveIndex = 1;
                ListAStarPath.Clear();
                ListAStarPath.AddRange(SingletonMono<MapControl>.Instance.CurrLevelItem.FindPath(new Vector3(transform.position.x,0.3f,transform.position.z), value, SingletonMono<PlayerControl>.Instance.CornerPointLength, SingletonMono<PlayerControl>.Instance.CornerOffest, SingletonMono<PlayerControl>.Instance.SmoothNum, SingletonMono<PlayerControl>.Instance.IsObliqueLine));

                // The grid node under the target. The character snaps to its world position on
                // arrival.
                endNode = SingletonMono<MapControl>.Instance.CurrLevelItem.grid.GetFromPos(value);

                movePoint = value;
            }           
        }         
    }

    private void Move()
    {
        if(ListAStarPath.Count >= 2)
        {            
            Quaternion targetRotation = Quaternion.LookRotation(GameTool.GetPosition(ListAStarPath[moveIndex]) - GameTool.GetPosition(transform.position));

            // Only the yaw is kept, so height differences between points never tilt the character.
            targetRotation = Quaternion.Euler(0, targetRotation.eulerAngles.y, 0);

            // Each frame this covers deltaTime*rotationSpeed of the remaining angle, for example
            // 0.05 at 60 fps with a speed of 3, so the turn eases out.
            transform.rotation = Quaternion.Lerp(transform.rotation, targetRotation, Time.deltaTime * rotationSpeed);

            // MoveTowards never overshoots the point. Speed is MoveSpeed units per second.
            transform.position = Vector3.MoveTowards(transform.position, ListAStarPath[moveIndex], Time.deltaTime * SingleBase<PlayerInfo>.getInstance.MoveSpeed);
        }
        
        MoveCallBack();
        SetAgentLine();
    }

    private void MoveCallBack()
    {
        // Within 0.1 on the flattened positions, the character snaps exactly onto the point and
        // targets the next one, advancing at most one point per frame.
        if (ListAStarPath.Count > 1 && Vector3.Distance(GameTool.GetPosition(transform.position), GameTool.GetPosition(ListAStarPath[moveIndex])) < 0.1f)
        {
            transform.position = ListAStarPath[moveIndex];           
            moveIndex++;            
        }

        // This also holds when the path came back empty, so the move ends on its first frame.
        if (moveIndex >= ListAStarPath.Count)
        {
            isMove = false;

            AgentLine.gameObject.SetActive(false);            
            EndArrow.gameObject.SetActive(false);

            PlayAnimation("Idle");

            transform.position = endNode._worldPos;

            // Clearing the path makes the next MovePoint assignment plan again, whatever the
            // distance.
            ListAStarPath.Clear();
            callback.Invoke();            
        }
    }
    
    private void SetAgentLine()
    {
        if (ListAStarPath.Count < 2)
        {
            return;
        }

        // Example: with 5 path points and moveIndex 2, there are 4 entries: the current position,
        // then points 2, 3 and 4.
        linePointsArray = new Vector3[ListAStarPath.Count - moveIndex + 1];

        linePointsArray[0] = new Vector3(transform.position.x, 0.3f, transform.position.z);

        for (int index = 0; index < linePointsArray.Length - 1; index ++)
        {
            linePointsArray[index + 1] = ListAStarPath[moveIndex + index];
        }

        AgentLine.positionCount = linePointsArray.Length;
        AgentLine.SetPositions(linePointsArray);

        Vector3 pos = ListAStarPath[ListAStarPath.Count - 1];
               
        var dir = transform.forward;

        dir = pos - ListAStarPath[ListAStarPath.Count - 2];

        EndArrow.transform.position = pos;
        // The arrow sits on the last point and faces along the final segment.
        EndArrow.transform.rotation = Quaternion.LookRotation(dir);
    }

    public void PlayAnimation(string name)
    {
        Animator.Play(name);
    }
}
