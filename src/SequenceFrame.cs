using UnityEngine;

public class SequenceFrame : MonoBehaviour
{
    public SpriteRenderer animRenderer;

    [Header("帧率")]
    public float animSpeed = 10;

    private float animTimeInterval;

    [Header("播放间隔")]
    public float PlayInterval = 1;

    [Header("图片列表")]
    public Sprite[] SpriteArray;

    private int frameIndex;
    private int animLength;

    private float animTimer;

    private bool isPlayEnd = true;

    private float intervalTimer;

    private void Awake()
    {
        animRenderer = GetComponent<SpriteRenderer>();
    }

    // Start is called before the first frame update
    void Start()
    {
        // At the default 10 fps each frame lasts 0.1 s. A speed of zero gives an infinite
        // interval, so frames never advance.
        animTimeInterval = 1 / animSpeed;
        animLength = SpriteArray.Length;
    }

    private void OnEnable()
    {
        //和默认图片一致
        frameIndex = 0;
        intervalTimer = PlayInterval;
        animRenderer.sprite = SpriteArray[frameIndex];
    }

    // Update is called once per frame
    void Update()
    {
        if (animRenderer == null)
        {
            Debug.LogError("缺少序列帧动画载体！");
        }

        // OnEnable fills intervalTimer, so the first loop starts at once. Each later loop waits
        // PlayInterval seconds after the last frame.
        if (isPlayEnd && intervalTimer < PlayInterval)
        {
            intervalTimer += Time.deltaTime;
        }
        else
        {
            animTimer += Time.deltaTime;
            if (animTimer > animTimeInterval)
            {
                animTimer = 0;

                // The current frame is shown before the index advances, so frame 0 is shown first.
                animRenderer.sprite = SpriteArray[frameIndex];
                frameIndex++;
                frameIndex %= animLength;

                // Wrapping back to 0 marks the end of a loop and restarts the pause.
                isPlayEnd = frameIndex == 0;
                if (isPlayEnd)
                {
                    intervalTimer = 0;
                }
            }
        }
    }
}
