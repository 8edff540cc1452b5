/*
 * Stands in for an animator by keeping a trigger name and timing only the Attack and Dead
 * triggers. While playing, it counts elapsed time and calls the completion callback once with the
 * trigger name plus _Complete.
 */
using UnityEngine;
using UnityEngine.Events;

//角色动画控制：Walk/Idle 循环，Attack/Dead 播一次后回调 "动作_Complete"
public class BaseController : MonoBehaviour
{
    private const float onceTime = 0.5f;//攻击、死亡动作时长
    protected UnityAction<string> completeAction;
    private string trigger = "";
    private bool isPlaying = true;
    private float playTime;

    protected void Update()
    {
        // Timing stops once playTime reaches onceTime, so the callback fires once per SetTrigger.
        // stop() pauses the count without resetting it.
        if (!isPlaying || (trigger != "Attack" && trigger != "Dead") || playTime >= onceTime)
        {
            return;
        }
        playTime += Time.deltaTime;
        if (playTime >= onceTime && completeAction != null)
        {
            completeAction(trigger + "_Complete");
        }
    }

    public bool isPlay()
    {
        return isPlaying;
    }

    public void play()
    {
        isPlaying = true;
    }

    public void stop()
    {
        isPlaying = false;
    }

    public void SetTrigger(string name)
    {
        trigger = name;
        // Resetting playTime lets a repeated Attack restart its half-second timer.
        playTime = 0;
    }

    public void ResetTrigger(string name)
    {
        if (trigger == name)
        {
            trigger = "";
        }
    }

    public string getTrigger()
    {
        return trigger;
    }
}
