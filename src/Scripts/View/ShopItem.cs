/*
 * Shows one shop slot for a G_ItemVo. createData sets the same icon on item and on item2, which
 * sits under item's RectMask2D. It also fills in the level, count and sale gold. updateView drives
 * the mask padding during a countdown. When the time reaches 0, it marks the item created, saves
 * the build data and refreshes img_bj. A click sends itemVo and index to the callback with no
 * guard, so it fires even after clearData has nulled itemVo.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ShopItem : MonoBehaviour
{
    public UnityAction<G_ItemVo, int> action;

    private Transform tran_item;
    private Image img_item;
    private RectMask2D mask;
    private Image img_item2;
    private Text txt_lv;
    private Text txt_num;
    private Transform img_lv;
    private Text txt_gold;
    private Transform img_icon;

    private Transform img_bj;
    private G_ItemVo itemVo;
    public int index;
    protected void Awake()
    {
        tran_item = transform.Find("item");
        img_item = transform.Find("item").GetComponent<Image>();
        mask = transform.Find("item").GetComponent<RectMask2D>();
        img_item2 = transform.Find("item/item2").GetComponent<Image>();
        img_lv = transform.Find("img_lv");
        txt_lv = transform.Find("img_lv/Text").GetComponent<Text>();
        txt_num = transform.Find("txt_num").GetComponent<Text>();
        txt_gold = transform.Find("img_gold/Text").GetComponent<Text>();
        img_icon = transform.Find("img_gold/img_icon");
        img_bj = transform.Find("img_bj");
    }

    void Start()
    {
        transform.GetComponent<Button>().onClick.AddListener(delegate
        {
            action(itemVo, index);
        });
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void clearData()
    {
        // The mask padding is not reset here; the next createData sets it again.
        itemVo = null;
        img_lv.gameObject.SetActive(false);
        txt_num.gameObject.SetActive(false);
        tran_item.gameObject.SetActive(false);
        img_bj.gameObject.SetActive(false);
        txt_gold.text = "";
        img_icon.gameObject.SetActive(false);
    }

    public void onClick(UnityAction<G_ItemVo, int> action)
    {
        this.action = action;
    }

    public void updateView(int time, int totalTime)
    {
        // The padding scales with the remaining time over 85 units, so the mask clips part of
        // item2; for example, time 6 of 12 gives floor(42.5) = 42.
        int height = (int)Mathf.Floor(time * 1.0f / totalTime * 85);
        mask.padding = new Vector4(0, 0, 0, height);
        // Only an exact 0 completes the countdown and saves the build data.
        if (time == 0)
        {
            itemVo.isCreateSucc = true;
            GameManager.Instance().localManager.saveBuildData(GameManager.Instance().buildAry);
            setBj();
        }
    }

    public G_ItemVo getItemVo()
    {
        return itemVo;
    }

    public void createData(G_ItemVo vo, int type, G_BuildVo buildVo)
    {
        itemVo = vo;
        img_lv.gameObject.SetActive(true);
        txt_num.gameObject.SetActive(true);
        tran_item.gameObject.SetActive(true);
        img_item.sprite = Resources.Load<Sprite>("img/shop/item/" + vo.itemVo.item_icon);
        img_item2.sprite = Resources.Load<Sprite>("img/shop/item/" + vo.itemVo.item_icon);
        // Type 0 starts at padding 85, which is the same as updateView with time equal to
        // totalTime, so the countdown begins fully clipped; other types show the item at once.
        if (type == 0)
        {
            mask.padding = new Vector4(0, 0, 0, 85);
        }
        else
        {
            mask.padding = new Vector4(0, 0, 0, 0);
        }
        txt_lv.text = vo.levelVo.item_level + "";
        txt_num.text = "x" + vo.num;
        // The sale price depends on this building's ID and its build_cost.
        txt_gold.text = vo.getSaleGold(buildVo.buildingVo.ID, buildVo.buildingVo.build_cost) + "";
        img_icon.gameObject.SetActive(true);
        setBj();
    }

    public void setBj()
    {
        // Only a bj value of 1 shows img_bj; itemVo must be set.
        if (itemVo.bj == 1)
        {
            img_bj.gameObject.SetActive(true);
        }
        else
        {
            img_bj.gameObject.SetActive(false);
        }
    }
}
