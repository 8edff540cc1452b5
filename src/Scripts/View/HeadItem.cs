/*
 * Draws one staff head in a list. A click sends the head's index to the callback set through
 * onClick. setData shows a default portrait, or the staff icon with its quality frame and level.
 * The selection state lives only in whether img_sel is active. compare matches heads by staff ID.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class HeadItem : MonoBehaviour
{
    private UnityAction<int> clickAction;

    [SerializeField]
    private Image img_q;
    private Image res;
    private Transform img_lv;
    private Text txt_lv;
    private Image img_sel;
    private Button btn_head;
    private G_StaffVo gVo;
    public int index;
    protected void Awake()
    {
        res = transform.Find("res").GetComponent<Image>();
        img_lv = transform.Find("img_lv");
        txt_lv = transform.Find("img_lv/Text").GetComponent<Text>();
        img_sel = transform.Find("img_sel").GetComponent<Image>();
        img_sel.gameObject.SetActive(false);
        btn_head = transform.GetComponent<Button>();
    }

    void Start()
    {
        btn_head.onClick.AddListener(delegate ()
        {
            // Clicks are ignored until a callback is set.
            if (clickAction != null)
            {
                clickAction.Invoke(index);
            }
        });
    }

    // Update is called once per frame
    void Update()
    {

    }

    public G_StaffVo getStaffVo()
    {
        return gVo;
    }

    public void onClick(UnityAction<int> action)
    {
        this.clickAction = action;
    }

    /// <summary>
    /// Only the sprite and level change; res is not re-enabled, so a head cleared by clearData
    /// stays hidden.
    /// </summary>
    public void showAdd()
    {
        img_lv.gameObject.SetActive(false);
        res.sprite = Resources.Load<Sprite>("img/shop/addyg");
    }

    public void clearData()
    {
        // With gVo null, getStaffVo returns null and compare returns false.
        gVo = null;
        img_lv.gameObject.SetActive(false);
        res.gameObject.SetActive(false);
        img_sel.gameObject.SetActive(false);
        img_q.gameObject.SetActive(false);
    }

    public void setSelected(bool val)
    {
        img_sel.gameObject.SetActive(val);
    }

    public bool getSelected()
    {
        return img_sel.gameObject.activeSelf;
    }

    public void setData(G_StaffVo vo)
    {
        this.gVo = vo;
        // Without a staffVo, the default portrait is shown with no level or quality frame; vo
        // itself must be non-null.
        if (gVo.staffVo == null)
        {
            res.gameObject.SetActive(true); img_lv.gameObject.SetActive(false); img_q.gameObject.SetActive(false);
            res.sprite = Resources.Load<Sprite>("img/staff/defaultStaff");
        }
        else
        {
            res.gameObject.SetActive(true); img_lv.gameObject.SetActive(true); img_q.gameObject.SetActive(true);
            res.sprite = Resources.Load<Sprite>("img/staff/small/" + gVo.staffVo.staff_icon);
            // The quality is appended to the path; for example, quality 3 loads headbg3.
            img_q.sprite = Resources.Load<Sprite>("img/staff/small/headbg" + gVo.staffVo.quality);
            txt_lv.text = vo.levelVo.level + "";
        }
    }

    public bool compare(int staffId)
    {
        // A staff ID of 0, an empty head or a head without a staffVo never matches.
        if (staffId == 0 || gVo == null || gVo.staffVo == null)
        {
            return false;
        }
        else
        {
            if (gVo.staffVo.ID == staffId)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
