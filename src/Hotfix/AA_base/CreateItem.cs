/*
 * Shows one slot of a production grid: either a skill that a staff member can produce with, set by
 * setData, or a dropped item, set by setDiaoluo; clearData empties it. Whether img_gold is active
 * also serves as the mode flag. setData turns it on except for boost skill types 2, 3 and 4, and
 * setDiaoluo and clearData turn it off. A tap posts Create_Item when the gold badge shows and
 * Show_info for a dropped item otherwise; a long tap posts a skill tooltip.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using DG.Tweening;
using UnityEngine.Events;

public class CreateItem : MonoBehaviour
{
    private Image img_res;
    private Text txt_gold;
    private Transform img_lv;
    private Text txt_lv;
    private Transform img_gold;
    [SerializeField]
    private Transform img_val;
    private LongTapButton btn_create;

    private Image bg;



    private G_SkillVo gskillVo;
    private int buildId;
    private int staffId;
    private bool isDiaoluo;
    private Text txt_num;
    /// <summary>
    /// Gold cost, copied from the skill's use_cost in setData and sent with Create_Item.
    /// </summary>
    private int gold;

    private G_ItemVo diaoItemVo;

    /// <summary>
    /// Strength factor derived from the staff's quality and level; it drives the level range and
    /// the boost percentages.
    /// </summary>
    private int qh;

    // Use this for initialization
    protected void Awake()
    {
        bg = transform.Find("bg").GetComponent<Image>();
        img_res = transform.Find("img_res").GetComponent<Image>();
        img_lv = transform.Find("img_lv");
        img_gold = transform.Find("img_gold");
        txt_gold = transform.Find("img_gold/Text").GetComponent<Text>();
        txt_lv = transform.Find("img_lv/Text").GetComponent<Text>();
        txt_num = transform.Find("txt_num").GetComponent<Text>();

        btn_create = GetComponent<LongTapButton>();
    }

    void Start()
    {
        // Builds the tooltip text and an estimated height. Boost types append their percent at
        // strength qh and count it into the length. The height is one 29-unit line per 12
        // characters, rounded up: a 30-character text gives ceil(2.5) * 29 = 87. The height
        // travels in valVec3.z next to the slot's position.
        btn_create.setOnLongTap(() =>
       {
           if (gskillVo != null)
           {
               string txt = "<b>" + gskillVo.skillVo.skill_name + "(等级 " + gskillVo.levelVo.skill_level + ")</b>\n\n" + gskillVo.skillVo.skill_des;
               int txt_len = gskillVo.skillVo.skill_des.Length;
               if (gskillVo.skillVo.skill_type == SkillType.type_2)
               {
                   txt = txt + gskillVo.getBuySpeed(qh) + "%";
                   txt_len += (gskillVo.getBuySpeed(qh) + "%").Length;
               }
               else if (gskillVo.skillVo.skill_type == SkillType.type_3)
               {
                   txt = txt + gskillVo.getSalePrice(qh) + "%";
                   txt_len += (gskillVo.getSalePrice(qh) + "%").Length;
               }
               else if (gskillVo.skillVo.skill_type == SkillType.type_4)
               {
                   txt = txt + gskillVo.getProduceSpeed(qh) + "%";
                   txt_len += (gskillVo.getProduceSpeed(qh) + "%").Length;
               }

               float height = Mathf.Ceil(txt_len * 1f / 12) * 29;
               // Producible skills add a value line and 55 to the height. Buildings below
               // battle_scene show the item's base_sale_price and others the monster's reward_exp,
               // both looked up by type_para[0] parsed as an ID.
               if (img_gold.gameObject.activeSelf)
               {
                   if (buildId < GameType.battle_scene)
                   {
                       ItemVo vo = GameManager.Instance().configManager.getItemVo(int.Parse(gskillVo.skillVo.type_para[0]));
                       txt = txt + "\n\n价值：" + vo.base_sale_price;
                       height += 55;
                   }
                   else
                   {
                       MonsterVo vo = GameManager.Instance().configManager.getMonsterVo(int.Parse(gskillVo.skillVo.type_para[0]));
                       txt = txt + "\n\n价值：" + vo.reward_exp;
                       height += 55;
                   }
               }
               BaseEventVo eventvo = new BaseEventVo();
               eventvo.valVec3 = transform.position;
               eventvo.valVec3.z = height;
               eventvo.valstr = txt;
               EventBus.Instance().post(new BaseEvent(GameEvent.Show_tips, eventvo));
           }
       });

        // With the gold badge hidden, a tap shows the dropped item's info with its item ID and the
        // building ID, and does nothing when no dropped item is set.
        btn_create.setOnTap(() =>
       {
           if (img_gold.gameObject.activeSelf)
           {
               CreateItemObj cvo = new CreateItemObj(gskillVo);
               cvo.buildId = buildId;
               cvo.staffId = staffId;
               cvo.isDiaoluo = isDiaoluo;
               cvo.gold = gold;

               EventBus.Instance().post(new BaseEvent(GameEvent.Create_Item, cvo));
           }else
           {
               if(diaoItemVo!= null)
               {
                   BaseEventVo eventvo = new BaseEventVo();
                   eventvo.valVec3 = transform.position;
                   eventvo.valint = diaoItemVo.itemVo.ID;
                   eventvo.vallong = buildId;
                   EventBus.Instance().post(new BaseEvent(GameEvent.Show_info,eventvo));
               }
           }
       });
    }

    // Update is called once per frame
    void Update()
    { }

    /// <summary>
    /// Hides every badge and resets the background; clearing diaoItemVo makes a tap on the emptied
    /// slot post nothing.
    /// </summary>
    public void clearData()
    {
        diaoItemVo = null;
        img_val.gameObject.SetActive(false);
        txt_num.gameObject.SetActive(false);
        img_lv.gameObject.SetActive(false);
        img_gold.gameObject.SetActive(false);
        img_res.gameObject.SetActive(false);
        bg.sprite = Resources.Load<Sprite>("img/shop/itembg");
    }

    public void setData(G_SkillVo gskillVo, int buildCost, int buildId, int staffId, bool isDiaoluo = false)
    {
        this.isDiaoluo = isDiaoluo;
        this.staffId = staffId;
        this.buildId = buildId;
        this.gskillVo = gskillVo;
        img_val.gameObject.SetActive(false);
        img_res.gameObject.SetActive(true);
        img_gold.gameObject.SetActive(true);
        img_lv.gameObject.SetActive(true);
        bg.sprite = Resources.Load<Sprite>("img/shop/createBg");

        // getStaffVo must return a staff record for staffId, since svo is dereferenced at once. qh
        // feeds getMinMax, which gives a range such as 3-5 when the bounds differ and a single
        // number when they match.
        G_StaffVo svo = GameManager.Instance().getStaffVo(staffId);
        qh = GameManager.Instance().configManager.getStaffSkillQH(svo.staffVo.quality, svo.levelVo.level);
        int[] ary = gskillVo.getMinMax(qh);
        if(ary[0] != ary[1])
        {
            txt_lv.text = ary[0] + "-" + ary[1];
        }else
        {
            txt_lv.text = ary[1] + "";
        }

        // Types 1 and 19 show an item icon and type 8 a monster icon, both found through
        // type_para[0]. Boost types swap the gold and level badges for a +percent badge.
        if (gskillVo.skillVo.skill_type == SkillType.type_1 || gskillVo.skillVo.skill_type == SkillType.type_19)
        {
            ItemVo itemvo = GameManager.Instance().configManager.getItemVo(int.Parse(gskillVo.skillVo.type_para[0]));
            img_res.sprite = Resources.Load<Sprite>("img/shop/item/" + itemvo.item_icon);
        }else if(gskillVo.skillVo.skill_type == SkillType.type_8)
        {
            MonsterVo vo = GameManager.Instance().configManager.getMonsterVo(int.Parse(gskillVo.skillVo.type_para[0]));
            img_res.sprite = Resources.Load<Sprite>("img/shop/monsteritem/" + vo.monster_avatar);
        }
        else if (gskillVo.skillVo.skill_type == SkillType.type_2 || gskillVo.skillVo.skill_type == SkillType.type_3 || gskillVo.skillVo.skill_type == SkillType.type_4)
        {
            img_res.sprite = Resources.Load<Sprite>("img/shop/skill/" + gskillVo.skillVo.skill_icon);
            img_gold.gameObject.SetActive(false);
            img_lv.gameObject.SetActive(false);
            img_val.gameObject.SetActive(true);
            if (gskillVo.skillVo.skill_type == SkillType.type_2)
            {
                img_val.Find("Text").GetComponent<Text>().text = "+" + gskillVo.getBuySpeed(qh) + "%";
            }
            else if (gskillVo.skillVo.skill_type == SkillType.type_3)
            {
                img_val.Find("Text").GetComponent<Text>().text = "+" + gskillVo.getSalePrice(qh) + "%";
            }
            else if (gskillVo.skillVo.skill_type == SkillType.type_4)
            {
                img_val.Find("Text").GetComponent<Text>().text = "+" + gskillVo.getProduceSpeed(qh) + "%";
            }
        }
        // Set for every skill type, including boosts whose gold badge is hidden.
        gold = gskillVo.skillVo.use_cost;
        txt_gold.text = gold + "";
    }

    /// <summary>
    /// The gold badge stays off so that taps go to Show_info; the level badge and the x-count show
    /// the dropped item's level and quantity.
    /// </summary>
    public void setDiaoluo(G_ItemVo itemVo,int buildId)
    {
        diaoItemVo = itemVo;
        this.buildId = buildId;
        img_gold.gameObject.SetActive(false);
        img_res.gameObject.SetActive(true);
        img_lv.gameObject.SetActive(true);
        txt_num.gameObject.SetActive(true);
        bg.sprite = Resources.Load<Sprite>("img/shop/createBg");
        img_res.sprite = Resources.Load<Sprite>("img/shop/item/" + itemVo.itemVo.item_icon);
        txt_lv.text = itemVo.levelVo.item_level+"";
        txt_num.text = "x" + itemVo.num;
    }

}
