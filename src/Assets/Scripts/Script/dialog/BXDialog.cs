/*
 * Runs one floating-chest cycle kept in ParkVo. While shuiBXId is 0, the ok button retrieves a
 * chest by drawing an id and stamping shuiBXTime. Until free_timer minutes have passed, ok only
 * closes the dialog. After that, ok clears both fields, decrements mfBxCount, saves, and opens the
 * chest. Update calls showData once a second so the countdown text ticks. showData also reloads
 * chestVo, which getSecond and onOk then read.
 */
using UnityEngine;
using UnityEngine.UI;

//水上宝箱：打捞 -> 等待免费时间 -> 打开，每天免费次数 mfBxCount
public class BXDialog : BaseDialog
{
    [SerializeField]
    private Text txt_title;
    [SerializeField]
    private Text txt_desc;
    [SerializeField]
    private Text txt_num;
    [SerializeField]
    private Image img_bx;
    [SerializeField]
    private Button btn_ok;
    [SerializeField]
    private Button btn_close;

    private ChestVo chestVo;
    /// <summary>
    /// Frame time since the last refresh. It is reset to zero rather than reduced, so the leftover
    /// fraction of a second is dropped.
    /// </summary>
    private float timeCount;

    protected override void Awake()
    {
        base.Awake();
        btn_ok.onClick.AddListener(() =>
        {
            onOk();
        });
        btn_close.onClick.AddListener(() =>
        {
            hide();
        });
    }

    void Update()
    {
        timeCount += Time.deltaTime;
        if (timeCount >= 1)
        {
            timeCount = 0;
            showData();
        }
    }

    public override void initParam(ParamVo vo)
    {
        AudioMgr.instance.playSound("audio/qt/click");
        timeCount = 0;
        showData();
    }

    //剩余等待秒数
    private int getSecond()
    {
        ParkVo parkVo = gameManager.parkVo;
        // A zero stamp means no countdown, so the result is 0 and callers treat the chest as
        // ready.
        if (parkVo.shuiBXTime == 0)
        {
            return 0;
        }
        // free_timer times 60 minus the stamp difference: free_timer 10 with 420 elapsed gives 600
        // - 420 = 180. The value turns negative after expiry, and callers only test > 0.
        return chestVo.free_timer * 60 - (GameTool.GetTimeStamp() - parkVo.shuiBXTime);
    }

    private void showData()
    {
        ParkVo parkVo = gameManager.parkVo;
        // Chest 1001 supplies the icon before anything is retrieved.
        chestVo = configManager.getChestVoById(parkVo.shuiBXId == 0 ? 1001 : parkVo.shuiBXId);
        img_bx.sprite = Resources.Load<Sprite>("img/menu/bx/" + chestVo.chest_icon);
        txt_num.text = "今日剩余次数：" + parkVo.mfBxCount;
        Text txt_ok = btn_ok.transform.Find("Text").GetComponent<Text>();
        if (parkVo.shuiBXId == 0)
        {
            txt_title.text = "救命";
            txt_desc.text = "有个宝箱掉进水里了，快把它打捞上来吧";
            txt_ok.text = "打捞";
            return;
        }
        txt_title.text = chestVo.chest_name;
        int second = getSecond();
        if (second > 0)
        {
            txt_desc.text = chestVo.chest_des + "\n" + GameTool.showTimeStr(second) + "后可免费打开";
            txt_ok.text = "确定";
        }
        else
        {
            txt_desc.text = chestVo.chest_des;
            txt_ok.text = "打开";
        }
    }

    private void onOk()
    {
        ParkVo parkVo = gameManager.parkVo;
        if (parkVo.shuiBXId == 0)
        {
            //打捞：抽取宝箱品质，开始免费倒计时
            parkVo.shuiBXId = configManager.getChestID();
            parkVo.shuiBXTime = GameTool.GetTimeStamp();
            localManager.saveParkData(parkVo);
            EventBus.Instance().post(new BaseEvent(GameEvent.BX_TSPZ, null));
            showData();
        }
        else if (getSecond() > 0)
        {
            hide();
        }
        else
        {
            parkVo.shuiBXId = 0;
            parkVo.shuiBXTime = 0;
            parkVo.mfBxCount--;
            localManager.saveParkData(parkVo);
            hide();
            ChestTool.openChest(chestVo);
            EventBus.Instance().post(new BaseEvent(GameEvent.BX_TSPZ, null));
        }
    }
}
