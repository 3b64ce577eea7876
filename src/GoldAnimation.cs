/*
 * Animates a coin that bounces several times and then flies to a target. StartMove resets all
 * per-run state, picks a random side, drift speed, spin direction and spin time, and starts the
 * movement. Update plays parabolic hops on localPosition, each hop half the height and duration of
 * the one before, while the coin drifts sideways. It spins only during the first hop. After the
 * last hop it starts a task that waits delayFly and then tweens the world position to the target
 * with DOTween, passing the object to completeAction at the end.
 */
using DG.Tweening;
using System;
using System.Collections;
using UnityEngine;

public class GoldAnimation : MonoBase
{
    public float jumpDuration = 0.5f;
    public float height = 100;
    public int count = 3;

    /// <summary>
    /// MoveX is drawn with Random.Range(MoveXMin, MoveXMax + 1), an integer range, and is used as
    /// the sideways speed in local units per second.
    /// </summary>
    public int MoveXMax = 50;
    public int MoveXMin = 100;
    int MoveX;

    public float delayFly = 0.2f;
    public float flyDuration = 1.5f;

    public float rotateSpeed = 3;
    public float maxRotateDuration = 2;
    public float minRotateDuration = 1;

    bool isMove;
    Vector3 _homePos = Vector3.zero;
    Vector3 _jumpPos = Vector3.zero;
    Vector3 XDirection;

    float _a;
    float _b;
    float _curTime;
    float jumpDuration_;
    float height_;
    float count_;

    float xMoveTime;

    float rotateDuration;
    float rotateDirection;
    float nowRotateDuration;

    bool isRotate;

    Vector3 flyTraget;

    Action<GameObject> completeAction;
    public void StartMove(Vector3 flyTraget,Action<GameObject> completeAction = null)
    {
        this.completeAction = completeAction;
        this.flyTraget = flyTraget;
        _homePos = transform.localPosition;
        jumpDuration_ = jumpDuration;
        height_ = height;
        count_ = count;
        xMoveTime = 0;

        _curTime = 0;
        nowRotateDuration = 0;
        if (UnityEngine.Random.Range(0,2) == 0)
        {
            XDirection = Vector3.left;
        }
        else
        {
            XDirection = Vector3.right;
        }
        MoveX = UnityEngine.Random.Range(MoveXMin, MoveXMax+1);

        ///随机旋转方向
        if (UnityEngine.Random.Range(0, 2) == 0)
        {
            rotateDirection = rotateSpeed * -1;
        }
        else
        {
            rotateDirection = rotateSpeed;
        }
        rotateDuration = UnityEngine.Random.Range(minRotateDuration, maxRotateDuration);

        CalculateAAndB();
        isMove = true;
    }

    private void CalculateAAndB()
    {
        // Gives the height y = a·t² + b·t, with a = −4h/T² and b = 4h/T, so y is 0 at t = 0 and t
        // = T and peaks at h when t = T/2. For example, h = 100 and T = 0.5 give a = −1600 and b =
        // 800, and y(0.25) = −100 + 200 = 100.
        _a = -4 * height_ / Mathf.Pow(jumpDuration_, 2);
        _b = _a * -1 * jumpDuration_;
    }

    protected override void Update()
    {
        if (isMove && gameObject)
        {
            if (_curTime < jumpDuration_)
            {
                // _curTime can pass T by up to one frame, so the last position of a hop may dip
                // slightly below the start height.
                _curTime += Time.deltaTime;

                // xMoveTime is not reset between hops, so the sideways drift keeps a constant
                // speed across all bounces.
                xMoveTime += Time.deltaTime;
                _jumpPos = _homePos +
                      (_a * Mathf.Pow(_curTime, 2) + _b * _curTime) * Vector3.up;
                _jumpPos += xMoveTime * MoveX * XDirection;

                transform.localPosition = _jumpPos;
            }
            else if (count_ > 0)
            {
                // With the defaults of count 3 and height 100, the coin makes four hops, of
                // heights 100, 50, 25 and 12.5.
                count_--;
                _curTime = 0;
                height_ = 0.5f * height_;
                jumpDuration_ = 0.5f * jumpDuration_;
                CalculateAAndB();
            }
            else
            {
                // Clearing isMove makes this branch run only once per StartMove.
                isMove = false;
                TaskManager.CreateTask(YieldFlyTween(), true);
            }
            /// 只有在下落时/// 数量没有变进去过，表示一次都没有落下来过
            isRotate = count_ == count && nowRotateDuration < rotateDuration ;
        }

        // isRotate is true only while count_ still equals count (the first hop) and the spin time
        // has not run out. The angle steps by rotateDirection degrees per frame, not per second.
        if (isRotate)
        {
            nowRotateDuration += Time.deltaTime;
            transform.localEulerAngles += new Vector3(0, 0, rotateDirection);
        }
    }

    private IEnumerator YieldFlyTween()
    {
        yield return new WaitForSeconds(delayFly);
        // The jump moves localPosition, but the flight moves world position and takes flyDuration.
        transform.DOMove(flyTraget, flyDuration).OnComplete(()=> {
            if (completeAction != null)
            {
                completeAction(gameObject);
            }
        });
    }

    protected override void OnDestroy()
    {
        StopAllCoroutines();
    }
}
