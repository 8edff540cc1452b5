/*
 * Fills one staff portrait cell in four ways: a hired staff member with level, the same plus a
 * skill-point gain from a chest, an unhired staff member without level, or a chest's gold. Awake
 * caches the child widgets and registers the click handler, so it must run before any setter. The
 * staff setters go through showStaff, which stores the id and unhired flag that the click handler
 * reads to post Show_YGInfo. setGold zeroes the id, so a click then posts nothing.
 */
using UnityEngine;
using UnityEngine.UI;

//员工头像格子（员工页、宝箱）
public class YGHead : MonoBehaviour
{
    private Image res;
    private Image img_q;
    private Transform img_lv;
    private Text txt_lv;
    private Text txt_name;
    private Text txt_num;
    private int staffId;
    private bool isFei;//未雇佣

    protected void Awake()
    {
        res = transform.Find("res").GetComponent<Image>();
        img_q = transform.Find("img_q").GetComponent<Image>();
        img_lv = transform.Find("img_lv");
        txt_lv = transform.Find("img_lv/Text").GetComponent<Text>();
        txt_name = transform.Find("txt_name").GetComponent<Text>();
        txt_num = transform.Find("txt_num").GetComponent<Text>();
        GetComponent<Button>().onClick.AddListener(() =>
        {
            if (staffId != 0)
            {
                BaseEventVo vo = new BaseEventVo(staffId);
                // valstr is FEI only when showStaff was called from setData2, and empty otherwise.
                vo.valstr = isFei ? "FEI" : "";
                EventBus.Instance().post(new BaseEvent(GameEvent.Show_YGInfo, vo));
            }
        });
    }

    public void setData(G_StaffVo vo)
    {
        showStaff(vo.staffVo, false);
        img_lv.gameObject.SetActive(true);
        txt_lv.text = vo.levelVo.level.ToString();
        txt_num.gameObject.SetActive(false);
    }

    //宝箱开出的员工及技能点
    public void setData(G_StaffVo vo, int num)
    {
        setData(vo);
        GetComponent<Button>().enabled = false;//宝箱里的格子不接点击，交给面板
        txt_num.gameObject.SetActive(true);
        txt_num.text = "技能点+" + num;
    }

    //未雇佣的员工
    public void setData2(StaffVo vo)
    {
        showStaff(vo, true);
        img_lv.gameObject.SetActive(false);
        txt_num.gameObject.SetActive(false);
    }

    //宝箱开出的金币
    public void setGold(int gold)
    {
        staffId = 0;
        GetComponent<Button>().enabled = false;
        res.sprite = Resources.Load<Sprite>("img/shop/gold");
        img_q.gameObject.SetActive(false);
        img_lv.gameObject.SetActive(false);
        txt_name.text = "金币";
        txt_num.gameObject.SetActive(true);
        txt_num.text = "+" + gold;
    }

    private void showStaff(StaffVo vo, bool isFei)
    {
        staffId = vo.ID;
        this.isFei = isFei;
        res.sprite = Resources.Load<Sprite>("img/staff/small/" + vo.staff_icon);
        img_q.gameObject.SetActive(true);
        // The frame sprite follows quality; for example, quality 3 loads img/staff/small/headbg3.
        img_q.sprite = Resources.Load<Sprite>("img/staff/small/headbg" + vo.quality);
        txt_name.text = vo.staff_name;
    }
}
