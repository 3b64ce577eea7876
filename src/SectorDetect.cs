/*
 * Draws an enemy's vision cone as a fan mesh that follows a target. Update does nothing until Init
 * has stored the target, the range and the angle. After that, each frame it casts one ray per
 * degree across the cone, shortens a ray when the first thing it hits is tagged "Obs", and
 * rebuilds the mesh from the sample points. SetColor tints the cone by enemy state. OnDespan frees
 * the mesh and returns the object to the pool, after which Init is needed again.
 */
using UnityEngine;

public class SectorDetect : MonoBehaviour
{
    /// <summary>
    /// 感知角度
    /// </summary>
    private float angle = 60;
    /// <summary>
    /// 感知距离
    /// </summary>
    private float range = 5f;
    /// <summary>
    /// 采样点数量
    /// </summary>
    private int segments = 50;

    public Color searchColor;
    public Color normalColor;
    /// <summary>
    /// 反向图像
    /// </summary>
    bool reverseDiretion;
    /// <summary>
    /// Scratch length of the current ray, overwritten for each sample.
    /// </summary>
    float distance;

    Mesh mesh;
    public Material material;

    MeshFilter meshFilter;
    MeshRenderer meshRenderer;
    /// <summary>
    /// 网格顶点
    /// </summary>
    Vector3[] vertexs;
    /// <summary>
    /// 顶点连接顺序
    /// </summary>
    int[] triangles;


    Transform target;
    bool isInit;
    Vector3 lastPos;
    Vector3 lastAngle;

    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="enemyDataItem"></param>
    /// <param name="target"></param>
    public void Init(EnemyDataItem enemyDataItem, Transform target)
    {
        this.target = target;
        meshFilter = transform.GetComponent<MeshFilter>();
        meshRenderer = transform.GetComponent<MeshRenderer>();
        meshRenderer.sharedMaterial = material;
        range = enemyDataItem.DataTemp.VisualDistance;
        angle = enemyDataItem.DataTemp.VisualAngle;
        transform.position = target.position;
        transform.eulerAngles = target.eulerAngles;
        lastPos = transform.position;
        lastAngle = transform.eulerAngles;
        isInit = true;
    }

    public void SetColor(EnemyState enemyState)
    {
        // Writes to Renderer.material, which uses a per-renderer copy, so only this cone changes
        // color. It relies on meshRenderer, which Init assigns.
        var col = enemyState == EnemyState.Search ? searchColor : normalColor;
        meshRenderer.material.color = col;
    }

    private void Update()
    {
        if (!isInit)
            return;
        // Lifted 0.1 above the target, apparently so the cone draws just over the ground.
        transform.position = target.position + Vector3.up * 0.1f;
        transform.eulerAngles = target.eulerAngles;

        // Only turns a negative range into 0. For example, range −1 is below the minimum 0 and
        // becomes 0, while any non-negative range is unchanged.
        range = Mathf.Clamp(range, 0f, range);
        //保证不同距离情况下搜索质量
        segments = Mathf.RoundToInt(angle);
        //创建顶点 起始和末尾各占1个顶点 中间给定数量范围内，采样点越多，扇形越精确，
        vertexs = new Vector3[segments + 1];
        //第1个顶点设为中心点，也就是起始点
        vertexs[0] = transform.InverseTransformPoint(transform.localPosition);
        //采样获取下面的顶点线段和法线
        int i = 1;
        float startAngle = transform.localEulerAngles.y - angle * 0.5f;//起始角度
        float endAngle = transform.localEulerAngles.y + angle * 0.5f;//终止角度

        // Steps one degree at a time from the start angle to the end angle. A 60° cone gives 61
        // samples, but only 60 slots follow the apex, so the i <= segments check drops the last
        // sample.
        for (float n = startAngle; n <= endAngle; n++)
        {
            //采样的向量-视疏便改变方向
            Vector3 dir = reverseDiretion ? new Vector3(Mathf.Cos((Mathf.Deg2Rad * n)), 0, Mathf.Sin((Mathf.Deg2Rad * n))) : new Vector3(Mathf.Sin((Mathf.Deg2Rad * n)), 0, Mathf.Cos((Mathf.Deg2Rad * n)));

            //射线 有障碍阻挡 默认阻挡距离为视野距离
            if (Physics.Raycast(new Ray(transform.localPosition, dir), out var hit, range) && hit.collider.CompareTag("Obs"))
                distance = hit.distance;
            else
                distance = range;//返回最大视线距离
                                 //采样点计算
            Vector3 samplePoint = new Vector3(transform.localPosition.x + distance * dir.x / dir.magnitude, transform.localPosition.y, transform.localPosition.z + distance * dir.z / dir.magnitude);
            //坐标转换
            samplePoint = transform.InverseTransformPoint(samplePoint);
            //存储顶点
            if (i <= segments)
                vertexs[i++] = samplePoint;
        }

        //以扇形最中间点画的顶点中心线标识为准，一共画顶点数-1次扇形，每次扇形画线时对应的顶点索引
        /* 1.在每一次画扇形时，设置第1个顶点为中点，第2个顶点和第3个顶点为需要绘制扇形的两个点
         * 2.在每一次画扇形时，前1个顶点都为下一次画扇形的起始顶点
         * 3.每一次画扇形的第2个顶点为下一次画扇形的第3个顶点
         * */
        triangles = new int[segments * 3];
        // Fills segments − 1 triangles of the form (0, k, k+1). For 60 segments that makes 59 fan
        // triangles, and the last three entries keep their default of 0.
        int triangleIndex = 0, vertexIndex = 1;
        while (triangleIndex < segments * 3 - 3)
        {
            triangles[triangleIndex] = 0;
            triangles[triangleIndex + 1] = vertexIndex;
            triangles[triangleIndex + 2] = vertexIndex + 1;
            triangleIndex += 3;
            vertexIndex += 1;
        }

        //画出网格
        if (mesh != null)
            Destroy(mesh);
        mesh = new Mesh();
        mesh.vertices = vertexs;
        mesh.triangles = triangles;

        //自动计算法线和切线 mesh.normals 和 mesh.tangents
        mesh.RecalculateNormals();
        mesh.RecalculateBounds();
        meshFilter.sharedMesh = mesh;

        lastPos = transform.position;
        lastAngle = transform.eulerAngles;
        // Keeps the cone's renderer at sorting order 1, reapplied every frame.
        meshRenderer.sortingOrder = 1;
    }
    void OnDisable()
    {
        // Detaches the mesh while disabled. meshFilter is assigned only by Init.
        meshFilter.sharedMesh = null;
    }
    public void OnDespan()
    {
        // Clearing isInit stops Update from rebuilding the mesh until Init runs again after the
        // object is respawned.
        isInit = false;
        if (mesh != null)
            Destroy(mesh);
        mesh = null;
        vertexs = null;
        triangles = null;
        PoolManager.Despawn(gameObject);
    }
}
