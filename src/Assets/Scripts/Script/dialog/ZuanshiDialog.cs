/*
 * Confirmation dialog whose ok button hides it and then runs the stored action; any cost is only
 * shown here, not charged.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

//钻石确认框
public class ZuanshiDialog : BaseDialog
{
    [SerializeField]
    private Text txt_title;
    [SerializeField]
    private Text txt_desc;
    [SerializeField]
    private Button btn_ok;
    [SerializeField]
    private Button btn_close;
    [SerializeField]
    private Transform zuan;

    private UnityAction action;

    protected override void Awake()
    {
        base.Awake();
        btn_ok.onClick.AddListener(() =>
        {
            hide();
            // setData must run first, since ok calls the stored action directly.
            action();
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

    public void setData(string title, string desc, int zuanVal, UnityAction action)
    {
        this.action = action;
        txt_title.text = title;
        txt_desc.text = desc;
        Text txt_ok = btn_ok.transform.Find("Text").GetComponent<Text>();
        // A positive cost shows its number on ok with the diamond icon, e.g. 50. Zero or less
        // shows the confirm text and hides the icon.
        if (zuanVal > 0)
        {
            txt_ok.text = zuanVal.ToString();
            zuan.gameObject.SetActive(true);
        }
        else
        {
            txt_ok.text = "确定";
            zuan.gameObject.SetActive(false);
        }
    }
}
