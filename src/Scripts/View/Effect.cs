/*
 * Plays a frame animation by loading img/effect/<object name>/<frame number> sprites into the
 * SpriteRenderer, one frame per frameTime, between start and end frames. It can loop, or stop and
 * optionally hide itself.
 */
using UnityEngine;

//帧动画特效：图片为 img/effect/物体名/帧号
public class Effect : MonoBehaviour
{
    [SerializeField]
    private int frameNum = 8;
    [SerializeField]
    private float frameTime = 0.06f;
    private bool isLoop;
    private bool isHide;
    private bool isPlaying;
    private int startFrame;
    private int endFrame;
    private int curFrame;
    private float timeCount;

    /// isLoop 循环播放, isHide 播完隐藏, endFrame 结束帧(-1 最后一帧), startFrame 开始帧
    public void play(bool isLoop, bool isHide, int endFrame, int startFrame)
    {
        this.isLoop = isLoop;
        this.isHide = isHide;
        this.startFrame = startFrame;
        // An endFrame of -1 means the last frame, so with the default 8 frames it becomes 7.
        this.endFrame = endFrame < 0 ? frameNum - 1 : endFrame;
        curFrame = startFrame;
        timeCount = 0;
        isPlaying = true;
        showFrame(Resources.Load<Sprite>("img/effect/" + name + "/" + curFrame));
    }

    protected void Update()
    {
        if (!isPlaying)
        {
            return;
        }
        timeCount += Time.deltaTime;
        if (timeCount < frameTime)
        {
            return;
        }
        // Subtracting keeps the leftover time: with frameTime 0.06 and a 0.1 delta, one frame
        // advances and 0.04 carries over. At most one frame advances per Update.
        timeCount -= frameTime;
        curFrame++;
        if (curFrame > endFrame)
        {
            if (!isLoop)
            {
                isPlaying = false;
                if (isHide)
                {
                    gameObject.SetActive(false);
                }
                return;
            }
            // Looping restarts at startFrame, not at frame 0.
            curFrame = startFrame;
        }
        showFrame(Resources.Load<Sprite>("img/effect/" + name + "/" + curFrame));
    }

    protected virtual void showFrame(Sprite sprite)
    {
        GetComponent<SpriteRenderer>().sprite = sprite;
    }
}
