/*
 * Keeps the camera at a fixed offset from a followed target, then shifts it on X and Z so its view
 * of the ground plane stays within two boundary corners plus a margin. Init must run first. It
 * stores the target, the plane and the corners, gets the Camera, and places a helper transform
 * that copies the camera's rotation and position. The helper is used to compute the view corners.
 * LateUpdate recomputes the position only when the target has moved since the previous frame.
 */
using UnityEngine;

public class CameraFollow : SingletonMono<CameraFollow>
{
    Transform Target;
    Transform PlaneTarget;
    public Vector3 posOff;
    /// <summary>
    /// Margin allowed beyond the boundary corners: x widens the X limits, and y widens the Z
    /// limits.
    /// </summary>
    public Vector2 wallOff;

    Transform[] testCubes;
    public Transform[] wall;
    Camera _camera;
    bool isInit;
    /// <summary>
    /// Helper transform placed where the camera would be before clamping. Its rotation is set only
    /// in Init, so later camera rotations are not reflected.
    /// </summary>
    Transform preTemp;

    public void Init(Transform followTarget,Transform leftBottom,Transform rightTop,Transform planeTarget)
    {
        this.Target = followTarget;
        this.PlaneTarget = planeTarget;
        this.wall = new Transform[2];
        this.wall[0] = leftBottom;
        this.wall[1] = rightTop;
        _camera = this.transform.GetComponent<Camera>();
        if (preTemp==null)
        {
            preTemp = new GameObject("PreCameraTemp").transform;
        }
        preTemp.rotation = this.transform.rotation;
        preTemp.position = this.transform.position;
        SetPosition();
        isInit = true;
    }
    Vector3 lastTargetPos;
    protected override void LateUpdate()
    {
        base.LateUpdate();
        if (!isInit)
        {
            return;
        }
        else
        {
            if (Target.position!= lastTargetPos)
            {
                SetPosition();
            }
            lastTargetPos = Target.position;
        }
    }

    void SetPosition()
    {
        preTemp.position = posOff + Target.position;
        // Height of the helper above the plane, passed to GameTool as the distance at which the
        // four view corners are found.
        float d_y = preTemp.position.y - PlaneTarget.position.y;
        Vector3[] viewCorners = GameTool.GetCameraFovPositionByDistance(_camera, d_y, preTemp);
        float diff_x = 0;
        float diff_y = 0;
        bool isAdd_x= false;
        bool isAdd_y = false;
        // Only one side per axis is corrected, and the left edge is checked first. Example:
        // wall[0].x is 0, wallOff.x is 2 and corner 0 is at x -5, so the limit is -2, diff_x is 3
        // and the camera moves +3.
        if (viewCorners[0].x < wall[0].position.x - wallOff.x)
        {
            diff_x = wall[0].position.x - wallOff.x - viewCorners[0].x;
            isAdd_x = true;
        }
        else if (viewCorners[1].x > wall[1].position.x + wallOff.x)
        {
            diff_x = viewCorners[1].x - (wall[1].position.x + wallOff.x);
            isAdd_x = false;
        }
        // Corner 0 is compared with the far Z limit and corner 2 with the near one. When neither
        // is out of range, diff_y stays 0 and the subtract branch leaves z unchanged.
        if (viewCorners[0].z > wall[1].position.z + wallOff.y)
        {
            diff_y = viewCorners[0].z - (wall[1].position.z + wallOff.y);
            isAdd_y = false;
        }
        else if (viewCorners[2].z < wall[0].position.z - wallOff.y)
        {
            diff_y = wall[0].position.z - wallOff.y - viewCorners[2].z;
            isAdd_y = true;
        }
        var newPos = preTemp.position;
        if (isAdd_x)
        {
            newPos.x += diff_x;
        }
        else
        {
            newPos.x -= diff_x;
        }
        if (isAdd_y)
        {
            newPos.z += diff_y;
        }
        else
        {
            newPos.z -= diff_y;
        }
        preTemp.position = newPos;
        this.transform.position = preTemp.position;
    }

    /// <summary>
    /// Creates one tall cube per point on the first call, parented under MapControl, then moves the
    /// cubes to the given points on every call. The number of cubes is fixed by the first call.
    /// </summary>
    void LoadObjTest(Vector3[] points)
    {
        if (testCubes==null)
        {
            testCubes = new Transform[points.Length];
            for (int i=0;i< testCubes.Length;i++)
            {
                testCubes[i] = GameObject.CreatePrimitive(PrimitiveType.Cube).transform;
                testCubes[i].parent = SingletonMono<MapControl>.Instance.transform;
                testCubes[i].localScale = new Vector3(1, 25, 1);
            }
        }
        for (int i=0;i< points.Length;i++)
        {
            testCubes[i].position = points[i];
        }
    }
}
