/*
 * Displays one customer card and reports clicks on it to a callback supplied by setData, together
 * with whether the click picked or un-picked the card. setData fills the portrait, job text, gold
 * and up to six need slots. The fuhao customer type gets a separate look: a crown, a special
 * background, a flashing image and hidden gold. Selection state lives in the img_sel marker, and
 * setFanSel decides whether a picked card may be un-picked. XZheroObj carries the final list of
 * picked customers as an event payload.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.Events;

public class XZheroObj : Object
{
    public List<G_CustomerVo> gAry;
    public XZheroObj(List<G_CustomerVo> gAry)
    {
        this.gAry = gAry;
    }
}
public class XZHeroItem : MonoBehaviour
{
    /// <summary>
    /// Six need slots, found in Awake by the paths img_xq1 to img_xq6; each slot's Text shows a
    /// count.
    /// </summary>
    private Text[] txt_numAry = new Text[6];
    private Image[] img_xqAry = new Image[6];
    private Text txt_zy;
    private Text txt_gold;
    private Image img_sel;
    private Image img_role;
    [SerializeField]
    private Image img_hg;
    [SerializeField]
    private Image img_bg;

    [SerializeField]
    private Image img_shan;
    public G_CustomerVo gVo;
    /// <summary>
    /// Called with this card and true for an un-pick or false for a pick; clicks do nothing until
    /// setData supplies it.
    /// </summary>
    private UnityAction<XZHeroItem, bool> selectAction;
    /// <summary>
    /// When false, a picked card ignores further clicks; setData resets it to true.
    /// </summary>
    private bool isFanSel;

    // Use this for initialization
    protected void Awake()
    {
        img_role = transform.Find("GameObject/img_role").GetComponent<Image>();
        txt_zy = transform.Find("GameObject/txt_zy").GetComponent<Text>();
        txt_gold = transform.Find("GameObject/img_gold/txt_gold").GetComponent<Text>();
        for (int i = 0; i < 6; i++)
        {
            img_xqAry[i] = transform.Find("GameObject/GameObject/img_xq" + (i + 1).ToString()).GetComponent<Image>();
            txt_numAry[i] = transform.Find("GameObject/GameObject/img_xq" + (i + 1).ToString()+"/Text").GetComponent<Text>();
        }
        img_sel = transform.Find("img_sel").GetComponent<Image>();
        img_sel.gameObject.SetActive(false);
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void initView()
    {
        img_sel.gameObject.SetActive(false);
    }
    public void onSelected()
    {

        if (selectAction != null)
        {
            // A hidden marker means the card is not picked yet, so this click picks it.
            if (!img_sel.gameObject.activeSelf)
            {
                AudioMgr.instance.playSound("audio/qt/click");
                img_sel.gameObject.SetActive(true);
                selectAction(this, false);

            }
            else
            {
                // The card is already picked: it is un-picked only while that is allowed.
                if (isFanSel)
                {
                    AudioMgr.instance.playSound("audio/qt/click");
                    img_sel.gameObject.SetActive(false);
                    selectAction(this, true);
                }
            }


        }
    }
    public void setFanSel(bool isFanSel)
    {
        this.isFanSel = isFanSel;
    }
    public void closeEffect()
    {
        // Stops the DOTween tweens whose target is img_shan, such as the flash started for a fuhao
        // customer.
        img_shan.DOKill();
    }
    public void setData(G_CustomerVo vo, UnityAction<XZHeroItem, bool> selectAction)
    {
        isFanSel = true;
        img_role.sprite = Resources.Load<Sprite>("img/xzhero/customer/" + vo.customerVo.skeleton.ToString());
        this.selectAction = selectAction;
        gVo = vo;
        // All six slots are first cleared to a dark tint at 15% alpha, so slots left over from a
        // previous customer show as empty.
        for (int i = 0; i < 6; i++)
        {
            img_xqAry[i].sprite = null;
            txt_numAry[i].text = "";
            img_xqAry[i].color = new Color(0, 0, 0,0.15f);
        }


       
        // The fuhao branch returns early: its gold reads ??? and all six slots show the same head
        // sprite instead of real needs.
        if (vo.customerVo.ID == CustomerType.fuhao)
        {
             txt_zy.text = "富豪";
            txt_gold.text = "???";
            img_hg.gameObject.SetActive(true);
            img_bg.sprite = Resources.Load<Sprite>("img/xzhero/fhbg");
            img_shan.gameObject.SetActive(true);
            EffectTool.ppFade(img_shan,0.5f);
            img_role.GetComponent<RectTransform>().sizeDelta = new Vector2(112, 188);
            for (int i = 0; i < img_xqAry.Length; i++)
            {
                img_xqAry[i].color = new Color(1, 1, 1, 1);
                img_xqAry[i].sprite = Resources.Load<Sprite>("img/xzhero/fuhead");
            }
            return;
        }
        else {
            img_role.GetComponent<RectTransform>().sizeDelta = new Vector2(110, 143);

            img_shan.gameObject.SetActive(false);

            if (vo.gktype==1)
            {
                img_bg.sprite = Resources.Load<Sprite>("img/xzhero/cjbg");
            }
            else {
                img_bg.sprite = Resources.Load<Sprite>("img/xzhero/xzbg1");
            }
            img_hg.gameObject.SetActive(false);
            txt_zy.text = vo.customerVo.job_name + ", " + vo.customerVo.race_name + ", Lv" + vo.levelVo.level.ToString();
            txt_gold.text = vo.gold.ToString();
            // num counts the filled slots, so null entries in xqVoAry are skipped and the needs
            // pack from slot 0; it expects at most six non-null needs for the six slots.
            int num = 0;
            for (int j = 0; j < vo.xqVoAry.Length; j++)
            {
                XQVo xqvo = vo.xqVoAry[j];
                if (xqvo != null)
                {
                    img_xqAry[num].color = new Color(1, 1, 1, 1);
                    // type_1 needs show only an icon; other needs show an item icon looked up by
                    // targetId plus an xN count.
                    if (xqvo.type == XQType.type_1)
                    {
                        img_xqAry[num].sprite = Resources.Load<Sprite>("img/xzhero/xqicon/" + xqvo.icon.ToString());
                        txt_numAry[num].text = "";
                    }
                    else
                    {
                        ItemVo itemVo = GameManager.Instance().configManager.getItemVo(xqvo.targetId);
                        img_xqAry[num].sprite = Resources.Load<Sprite>("img/shop/item/" + itemVo.item_icon);
                        txt_numAry[num].text = "x" + xqvo.num;
                    }
                    num++;
                }
            }
        }
    }
}
