/*
 * Offers two ways to get something: paying diamonds or watching a rewarded ad. setData stores the
 * ad type and count, the diamond price and a callback. The diamond button hides the dialog and
 * hands the price to the callback. The ad button, if an ad is ready, passes the reward settings to
 * ADTool, shows the ad and hides; otherwise it shows a prompt.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

//钻石或看广告
public class ZuanshiADDialog : BaseDialog
{
    [SerializeField]
    private Text txt_title;
    [SerializeField]
    private Text txt_desc;
    [SerializeField]
    private Button btn_zuan;
    [SerializeField]
    private Button btn_ad;
    [SerializeField]
    private Button btn_close;

    private string adType;
    private int adNum;
    private int zuanVal;
    private UnityAction<int> action;

    protected override void Awake()
    {
        base.Awake();
        btn_zuan.onClick.AddListener(() =>
        {
            hide();
            // action defaults to null and the button hides only for zuan -1, so callers that give
            // a price must also give an action.
            action(zuanVal);
        });
        btn_ad.onClick.AddListener(() =>
        {
            if (ADTool.isReady())
            {
                ADTool.resetReward(adType, adNum);
                ADTool.ShowRewardAd();
                hide();
            }
            else
            {
                SceneTool.prompt("广告加载中，请稍后再试");
            }
        });
        btn_close.onClick.AddListener(() =>
        {
            hide();
        });
    }

    public override void initParam(ParamVo vo)
    {
        AudioMgr.instance.playSound("audio/qt/click");
    }

    public void setData(string title, string desc, string adType, int adNum, int zuan = -1, UnityAction<int> action = null)
    {
        this.adType = adType;
        this.adNum = adNum;
        this.zuanVal = zuan;
        this.action = action;
        txt_title.text = title;
        txt_desc.text = desc;
        //-1 没有钻石选项
        btn_zuan.gameObject.SetActive(zuan != -1);
        btn_zuan.transform.Find("Text").GetComponent<Text>().text = zuan.ToString();
        btn_ad.transform.Find("Text").GetComponent<Text>().text = "观看广告";
    }
}
