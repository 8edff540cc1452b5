/*
 * Dialog for changing a task, either free or for a cost. setData stores the callback and shows
 * either the free offer or the remaining cooldown with a cost of 20. The change button passes that
 * cost to the callback and closes, so setData must run before that button is pressed.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ChangeTaskDialog : BaseDialog
{

    private UnityAction<int> action;

    private Button btn_close;
    private Text txt_desc;
    private Button btn_change;
    [SerializeField]
    private Transform zuan;

    private int zuanVal;
    protected override void Awake()
    {
        base.Awake();
        btn_close = transform.Find("Panel/ctn/btn_close").GetComponent<Button>();
        btn_change = transform.Find("Panel/ctn/btn_change").GetComponent<Button>();
        txt_desc = transform.Find("Panel/ctn/txt_desc").GetComponent<Text>();
    }

    void Start()
    {
        btn_close.onClick.AddListener(() =>
        {
            hide();
        });
        btn_change.onClick.AddListener(() =>
        {
            action(zuanVal);
            hide();
        });
    }
    void Update()
    {
    }

    public override void initParam(ParamVo vo)
    {
       
    }
    public void setData(UnityAction<int> action)
    {
        this.action = action;
        // A timestamp of 0 means the free change is available, so the cost is 0 and the cost icon
        // is hidden.
        if (gameManager.parkVo.freeTaskChange_time == 0)
        {
            txt_desc.text = "每8小时可以免费更换一次任务，是否现在进行更换";
            btn_change.transform.Find("Text").GetComponent<Text>().text = "免费更换";
            zuan.gameObject.SetActive(false);
            zuanVal = 0;
        }
        else
        {
            zuanVal = 20;
            // Remaining seconds are the cooldown minus the time since the last free change, split
            // into hours, minutes and seconds. Zero parts are left out. For example, 3725 gives 1
            // hour, 2 minutes and 5 seconds, and 3600 gives only the hour part.
            int ts = GameManager.freeCD - (GameTool.GetTimeStamp() - gameManager.parkVo.freeTaskChange_time);
            int h = ts / 3600;
            string str = "";
            if (h > 0)
            {
                str = str + h + "时";
            }
            int m = (ts - h * 3600) / 60;
            if (m > 0)
            {
                str = str + m + "分";
            }
            int s = (ts - h * 3600 - m * 60);
            if (s > 0)
            {
                str = str + s + "秒";
            }
            txt_desc.text = "距离下次免费还有" + str + ",是否现在进行更换";
            btn_change.transform.Find("Text").GetComponent<Text>().text = zuanVal + "";
            zuan.gameObject.SetActive(true);


        }
    }
}
