/*
 * Settings dialog with two switches, music (parkVo.yinyue) and sound effects (parkVo.yinxiao). A
 * value of 1 means on and shows the second image of each pair. Each toggle flips its flag, swaps
 * the images, saves parkVo through localManager and applies the change to AudioMgr. Static helpers
 * drive the background music: loopAudio cycles bg1 to bg3, playBaoAudio repeats bao, and both
 * share one stored delay coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class SetDialog : BaseDialog
{
    [SerializeField]
    Image imgyy1;
    [SerializeField]
    Image imgyy2;
    [SerializeField]
    Image imgyx1;
    [SerializeField]
    Image imgyx2;
    /// <summary>
    /// Holds the latest delay started by loopAudio so that playBaoAudio can stop it. Because it is
    /// static, it is shared by every caller.
    /// </summary>
    static IEnumerator iEnumerator;
    protected override void Awake()
    {
        base.Awake();
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public override void initParam(ParamVo vo)
    {
        AudioMgr.instance.playSound("audio/qt/click");
        // Mirror the saved flags onto the image pairs so the dialog opens showing the current
        // state.
        if (gameManager.parkVo.yinyue == 1)
        {
            imgyy1.enabled = false;
            imgyy2.enabled = true;
        }
        else {
            imgyy1.enabled = true;
            imgyy2.enabled = false;
        }
        if (gameManager.parkVo.yinxiao == 1)
        {
            imgyx1.enabled = false;
            imgyx2.enabled = true;
        }
        else
        {
            imgyx1.enabled = true;
            imgyx2.enabled = false;
        }
    }

    public void onYinyueToggle() {
        AudioMgr.instance.playSound("audio/qt/click");
        if (gameManager.parkVo.yinyue == 1)
        {
            gameManager.parkVo.yinyue = 0;
            imgyy1.enabled = true;
            imgyy2.enabled = false;
        }
        else
        {
            gameManager.parkVo.yinyue = 1;
            imgyy1.enabled = false;
            imgyy2.enabled = true;
        }
        localManager.saveParkData(gameManager.parkVo);
        // Apply the new flag: play bao while ChestView is shown, otherwise the bg rotation. Both
        // helpers stop the music when the flag is 0.
        if (BaseScene.isViewNameShow(SceneTool.ChestView))
        {
            playBaoAudio(this);
        }
        else {
            loopAudio(this);
        }
    }

    public void onYinxiaoToggle()
    {
        AudioMgr.instance.playSound("audio/qt/click");
        if (gameManager.parkVo.yinxiao == 1)
        {
            gameManager.parkVo.yinxiao = 0;
            imgyx1.enabled = true;
            imgyx2.enabled = false;
            // Sound effects are muted through isPlaySound, while music is stopped outright.
            AudioMgr.instance.isPlaySound = false;
        }
        else
        {
            gameManager.parkVo.yinxiao = 1;
            imgyx1.enabled = false;
            imgyx2.enabled = true;
            AudioMgr.instance.isPlaySound = true;
        }
        localManager.saveParkData(gameManager.parkVo);
    }

    public static void loopAudio(MonoBehaviour monoBehaviour,int index = 1) {
        if (GameManager.Instance().parkVo.yinyue == 1)
        {
            AudioMgr.instance.playMusic("audio/bg" + index.ToString(), delegate
            {
                // Wait 15 seconds, then play the next track. index % 3 + 1 maps 1→2, 2→3 and 3→1.
                // The flag is checked again on each call, so turning music off ends the cycle.
                iEnumerator = TimerDelay.DelayToInvoke(() =>
                {
                    loopAudio(monoBehaviour, index % 3 + 1);
                }, 15f);
                monoBehaviour.StartCoroutine(iEnumerator);
            });
        }
        else {
            AudioMgr.instance.stopMusic();
        }
    }

    public static void playBaoAudio(MonoBehaviour monoBehaviour)
    {
        // Cancel a pending bg switch so it cannot replace bao once its delay ends.
        if (iEnumerator!=null) {
            monoBehaviour.StopCoroutine(iEnumerator);
        }
        if (GameManager.Instance().parkVo.yinyue == 1)
        {
            AudioMgr.instance.playMusic("audio/bao", delegate
            {
                playBaoAudio(monoBehaviour);
            });
        }
        else
        {
            AudioMgr.instance.stopMusic();
        }
    }

    public override void disableParam(ParamVo vo)
    {
        AudioMgr.instance.playSound("audio/qt/click");
    }
}
