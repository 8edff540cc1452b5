/*
 * Drives one row of a building's upgrade list in one of three modes chosen by setData's index: the
 * building's own level and experience bar, the customerSeatVo level, or the huojiaVo level.
 * setData must run before any button is pressed, because the click handlers registered in Start
 * read gVo and index. An upgrade click spends gold and adds experience to the building and the
 * park. It then saves the building list and posts events so that other rows and views refresh.
 * showExp turns accumulated experience into a level-up, and the lock toggle and delete button only
 * save state or post events.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using System;
using DG.Tweening;
using UnityEngine.Events;

public class BaseListItem : MonoBehaviour
{
    private Image icon;
    private Transform expCtn;
    private Transform lvCtn;
    private ExpBar expbar;

    private Transform bjCtn;
    private Text txt_bj;
    private Button btn_del;

    /// <summary>
    /// These are assigned in the Inspector rather than in Awake; shengwtran and btn_up each hold a
    /// child named Text for the experience gain and the gold cost.
    /// </summary>
    [SerializeField]
    private Transform shengwtran;
    [SerializeField]
    private Transform btn_up;
    [SerializeField]
    private Image img_suo;
    [SerializeField]
    private Text txt_next;

    /// <summary>
    /// Row mode set by setData: 1 is the building level row and 2 the customerSeatVo row; setData
    /// treats any other value as the huojiaVo row, while the upgrade handler acts only on 1, 2 and
    /// 3.
    /// </summary>
    private int index;
    private bool isUp;
    /// <summary>
    /// Building record for this row; the handlers change it in place and then pass GameManager's
    /// buildAry to saveBuildData.
    /// </summary>
    private G_BuildVo gVo;
    private bool isBattle;

    /// <summary>
    /// Children are found by name, so the prefab needs icon, expCtn/Expbar, lvCtn, bjCtn/Text and
    /// bjCtn/del; Find returns null for a missing child and the GetComponent call then fails.
    /// </summary>
    protected void Awake()
    {
        icon = transform.Find("icon").GetComponent<Image>();
        expCtn = transform.Find("expCtn");
        expbar = expCtn.Find("Expbar").GetComponent<ExpBar>();
        lvCtn = transform.Find("lvCtn");

        bjCtn = transform.Find("bjCtn");
        txt_bj = bjCtn.Find("Text").GetComponent<Text>();
        btn_del = bjCtn.Find("del").GetComponent<Button>();
    }

    // Use this for initialization
    void Start()
    {

        // Unlocking (isSuo 1 to 0) is always allowed. Locking first counts the open battle
        // buildings (ID at or above battle_scene, isSuo 0) and refuses with a prompt when there is
        // at most one. For example, with two open, locking one succeeds; with one open, the
        // handler returns before saving or posting.
        img_suo.GetComponent<Button>().onClick.AddListener(() =>
       {
           AudioMgr.instance.playSound("audio/qt/click");
           if (gVo.isSuo == 1)
           {
               gVo.isSuo = 0;
               img_suo.sprite = Resources.Load<Sprite>("img/battle/kai");

           }
           else
           {
               int all = 0;
               for (int i = 0; i < GameManager.Instance().buildAry.Count; i++)
               {
                   if (GameManager.Instance().buildAry[i].buildingVo.ID >= GameType.battle_scene && GameManager.Instance().buildAry[i].isSuo == 0)
                   {
                       all++;
                   }
               }
               if (all <= 1)
               {
                   SceneTool.prompt("不能关闭所有战斗建筑");
                   return;
               }
               gVo.isSuo = 1;
               img_suo.sprite = Resources.Load<Sprite>("img/battle/guan");
           }
           // Both branches that change isSuo reach this save and the SUO_CHANGE post carrying the
           // building ID.
           GameManager.Instance().localManager.saveBuildData(GameManager.Instance().buildAry);
           EventBus.Instance().post(new BaseEvent(GameEvent.SUO_CHANGE, new BaseEventVo(gVo.buildingVo.ID)));
       });
        // Every row registers this listener, but only level rows (index 1) redraw, from gVo.exp;
        // this is how seat and shelf upgrades refresh the level bar after adding experience.
        EventBus.Instance().addListener(GameEvent.Update_shopexpbar, (UnityEngine.Object data) =>
        {
            if (index == 1)
            {
                showExp(gVo.exp);
            }
        });


        // Delete only posts SHOW_DEL with the building ID; whoever listens decides what follows.
        btn_del.onClick.AddListener(() =>
         {
             AudioMgr.instance.playSound("audio/qt/click");
             BaseEventVo vo = new BaseEventVo(gVo.buildingVo.ID);
             EventBus.Instance().post(new BaseEvent(GameEvent.SHOW_DEL, vo));

         });

        // Each branch has the same shape. It gets the gold cost and the experience from
        // getRealGold and getRealExp, using the level entry and build_cost, and compares the cost
        // with the park's gold. If there is enough, it adds the experience, saves buildAry, spends
        // the gold, credits the park, shows a prompt, posts Update_base and reports task 27.
        btn_up.GetComponent<Button>().onClick.AddListener(() =>
        {
            AudioMgr.instance.playSound("audio/qt/click");
            GameManager gm = GameManager.Instance();
            if (index == 1)
            {
                int needGold = GameManager.getRealGold(gVo.levelVo.level_cost, gVo.buildingVo.build_cost);
                if (gm.parkVo.getGold() >= needGold)
                {
                    int exp = GameManager.getRealExp(gVo.levelVo.cost_exp,gVo.buildingVo.build_cost);
                    gVo.exp += exp;
                    // showExp runs before the save because a level-up replaces levelVo and
                    // unlockAry, and the save that follows then records the new level.
                    showExp(gVo.exp);
                    gm.localManager.saveBuildData(gm.buildAry);
                    gm.parkVo.reduceGold(needGold);
                    gm.parkVo.addExp(exp);
                    SceneTool.prompt("声望增加" + exp);
                    EventBus.Instance().post(new BaseEvent(GameEvent.Update_base));
                    TaskTool.doYdTask(27, exp);
                }
                else
                {
                    SceneTool.prompt(PromptCont.gold_not);
                }
            }
            else if (index == 2)
            {
                int needGold = GameManager.getRealGold(gVo.customerSeatVo.cost,gVo.buildingVo.build_cost);
                int exp = GameManager.getRealExp(gVo.customerSeatVo.exp,gVo.buildingVo.build_cost);
                // For build_2 the first seat upgrade, from level 1, is free and gives no
                // experience; setData shows 0 for both in that case.
                if (gVo.buildingVo.ID == (int)BuildType.build_2)
                {
                    if(gVo.customerSeatVo.customer_seat_lv == 1)
                    {
                        needGold = 0;
                        exp = 0;
                    }
                }

                if (gm.parkVo.getGold() >= needGold)
                {
                    gVo.exp += exp;
                    // customerSeatVo is replaced by the next level's entry before setData, so the
                    // row redraws with the new current and next values. Update_shopexpbar lets the
                    // level row show the experience just added.
                    int nextlv = gVo.customerSeatVo.customer_seat_lv + 1;
                    gVo.customerSeatVo = gm.configManager.getCustomerSeatVo(nextlv);
                    EventBus.Instance().post(new BaseEvent(GameEvent.Update_shopexpbar));
                    setData(index, gVo, isBattle);
                    gm.localManager.saveBuildData(gm.buildAry);
                    gm.parkVo.reduceGold(needGold);
                    gm.parkVo.addExp(exp);
                    SceneTool.prompt("声望增加" + exp);
                    EventBus.Instance().post(new BaseEvent(GameEvent.Update_base));
                    BaseEventVo vo = new BaseEventVo(gVo.buildingVo.ID);
                    EventBus.Instance().post(new BaseEvent(GameEvent.Customseat_up, vo));
                    // build_2 also reports task 15 on seat upgrades (task 16 for shelves below);
                    // every upgrade reports task 27 with the experience gained.
                    if (gVo.buildingVo.ID == (int)BuildType.build_2)
                    {
                        TaskTool.doYdTask(15);
                    }
                    TaskTool.doYdTask(27, exp);
                }
                else
                {
                    SceneTool.prompt(PromptCont.gold_not);
                }
            }
            else if (index == 3)
            {
                int needGold = GameManager.getRealGold(gVo.huojiaVo.cost,gVo.buildingVo.build_cost);
                int exp = GameManager.getRealExp(gVo.huojiaVo.exp,gVo.buildingVo.build_cost);

                if (gVo.buildingVo.ID == (int)BuildType.build_2)
                {
                    if (gVo.huojiaVo.shelves_lv == 1)
                    {
                        needGold = 0;
                        exp = 0;
                    }
                }

                if (gm.parkVo.getGold() >= needGold)
                {
                    gVo.exp += exp;
                    int nextlv = gVo.huojiaVo.shelves_lv + 1;
                    gVo.huojiaVo = gm.configManager.getHuojiaVo(nextlv);
                    EventBus.Instance().post(new BaseEvent(GameEvent.Update_shopexpbar));
                    setData(index, gVo, isBattle);
                    gm.localManager.saveBuildData(gm.buildAry);
                    gm.parkVo.reduceGold(needGold);
                    gm.parkVo.addExp(exp);
                    SceneTool.prompt("声望增加" + exp);
                    EventBus.Instance().post(new BaseEvent(GameEvent.Update_base));
                    BaseEventVo vo = new BaseEventVo(gVo.buildingVo.ID);
                    EventBus.Instance().post(new BaseEvent(GameEvent.Huojia_up, vo));
                    if (gVo.buildingVo.ID == (int)BuildType.build_2)
                    {
                        TaskTool.doYdTask(16);
                    }
                    TaskTool.doYdTask(27, exp);
                }
                else
                {
                    SceneTool.prompt(PromptCont.gold_not);
                }
            }
        });
    }

    // Update is called once per frame
    void Update()
    { }

    /// <summary>
    /// Turns cumulative experience into bar state, with at most one level-up per call. needExp is
    /// the configured requirement for the current build_level, scaled by build_cost. Zero means no
    /// further requirement: the upgrade controls hide and the bar is drawn full, with exp as both
    /// max and value.
    /// </summary>
    private void showExp(int exp)
    {
        int needExp = GameManager.getRealExp((int)GameManager.Instance().configManager.getLvNeedExp(GameType.type_buildlv, gVo.levelVo.build_level), gVo.buildingVo.build_cost);
        if (needExp != 0)
        {
            // Reaching the requirement advances exactly one level and refreshes unlockAry, the
            // level label and the cost and gain texts, then posts Build_up. exp is not reduced:
            // with needExp 100 and exp 130 the building advances, and a next requirement of 250
            // shows the bar at 130 of 250.
            if (exp >= needExp)
            {
                gVo.levelVo = GameManager.Instance().configManager.getBuildLvVo(gVo.levelVo.build_level + 1);
                gVo.unlockAry = GameManager.Instance().configManager.getUnlockAry(gVo.levelVo.build_level);
                expCtn.Find("txt_lv").GetComponent<Text>().text = "Lv：" + gVo.levelVo.build_level.ToString();

                needExp = GameManager.getRealExp((int)GameManager.Instance().configManager.getLvNeedExp(GameType.type_buildlv, gVo.levelVo.build_level), gVo.buildingVo.build_cost);
                if (needExp == 0)
                {
                    needExp = exp;
                }
                btn_up.Find("Text").GetComponent<Text>().text = GameManager.getRealGold(gVo.levelVo.level_cost, gVo.buildingVo.build_cost) + "";
                shengwtran.Find("Text").GetComponent<Text>().text = "+" + GameManager.getRealExp(gVo.levelVo.cost_exp,gVo.buildingVo.build_cost);
                EventBus.Instance().post(new BaseEvent(GameEvent.Build_up, new BaseEventVo(gVo.buildingVo.ID)));
            }
            expbar.setMax(needExp);
            expbar.setValue(exp);
        }
        else
        {
            shengwtran.gameObject.SetActive(false);
            btn_up.gameObject.SetActive(false);
            expbar.setMax(exp);
            expbar.setValue(exp);
        }

        // Level 20 hides the controls and the next-level hint. Any other level shows the first
        // comma-separated entry of the next level's unlock string, or nothing when that string is
        // empty.
        if (gVo.levelVo.build_level == 20)
        {
            btn_up.gameObject.SetActive(false);
            shengwtran.gameObject.SetActive(false);
            txt_next.text = "";
        }
        else
        {
            string unlockstr = GameManager.Instance().configManager.getUnlockStr(gVo.levelVo.build_level + 1);
            if(unlockstr.Length > 0)
            {
                string[] unlockStr = unlockstr.Split(",".ToCharArray());
                txt_next.text = "下一级：" + unlockStr[0];
            }
            else
            {
                txt_next.text = "";
            }
        }
    }

    /// <summary>
    /// Configures the row for a mode and building. The seat and shelf upgrade branches call it
    /// again to redraw.
    /// </summary>
    public void setData(int index, G_BuildVo vo, bool isBattle)
    {
        this.isBattle = isBattle;

        if(!isBattle)
        {
            img_suo.gameObject.SetActive(false);
        }else if (vo.isSuo == 1)
        {
            img_suo.sprite = Resources.Load<Sprite>("img/battle/guan");
        }
        else
        {
            img_suo.sprite = Resources.Load<Sprite>("img/battle/kai");
        }

        // index and gVo are stored before the branches because showExp, called below, reads gVo.
        this.index = index;
        gVo = vo;
        ConfigManager cm = GameManager.Instance().configManager;
        if (index == 1)
        {
            icon.sprite = Resources.Load<Sprite>("img/shop/base/" + "build_" + gVo.buildingVo.ID);
            expCtn.gameObject.SetActive(true);
            lvCtn.gameObject.SetActive(false);
            bjCtn.gameObject.SetActive(false);
            expCtn.Find("txt_name").GetComponent<Text>().text = vo.buildingVo.build_name;
            expCtn.Find("txt_lv").GetComponent<Text>().text = "Lv：" + vo.levelVo.build_level;

            showExp(vo.exp);

            // A nonzero unscaled requirement means another level is reachable, so the cost and
            // gain texts are written here; showExp may already have set them after a level-up.
            if ((int)cm.getLvNeedExp(GameType.type_buildlv, vo.levelVo.build_level) != 0)
            {
                isUp = true;

                btn_up.Find("Text").GetComponent<Text>().text = GameManager.getRealGold(vo.levelVo.level_cost, vo.buildingVo.build_cost)
                    + "";
                shengwtran.Find("Text").GetComponent<Text>().text = "+"+ GameManager.getRealExp(vo.levelVo.cost_exp,vo.buildingVo.build_cost);
            }
            else
            {
                isUp = false;
            }

        }
        else if (index == 2)
        {
            icon.sprite = Resources.Load<Sprite>("img/shop/gknum");
            expCtn.gameObject.SetActive(false);
            lvCtn.gameObject.SetActive(true);
            bjCtn.gameObject.SetActive(false);
            if(isBattle)
            {
                lvCtn.Find("txt_name").GetComponent<Text>().text = "英雄数量";
            }else
            {
                lvCtn.Find("txt_name").GetComponent<Text>().text = "服务台";
            }
            lvCtn.Find("txt_cur").GetComponent<Text>().text = "当前：可容纳" + vo.customerSeatVo.customer_num + "人";

            // A null next entry means the seat level is at its cap, so the next text clears and
            // the upgrade controls hide; the shelf branch below does the same.
            Customer_seatVo nextvo = cm.getCustomerSeatVo(vo.customerSeatVo.customer_seat_lv + 1);
            if (nextvo != null)
            {
                isUp = true;

                lvCtn.Find("txt_next").GetComponent<Text>().text = "下一级：可容纳" + nextvo.customer_num + "人";

                if (vo.buildingVo.ID == (int)BuildType.build_2 && vo.customerSeatVo.customer_seat_lv == 1)
                {
                    btn_up.Find("Text").GetComponent<Text>().text = "0";
                    shengwtran.Find("Text").GetComponent<Text>().text = "0";
                }
                else
                {
                    btn_up.Find("Text").GetComponent<Text>().text = GameManager.getRealGold(vo.customerSeatVo.cost, vo.buildingVo.build_cost)
                        + "";
                    shengwtran.Find("Text").GetComponent<Text>().text = "+" + GameManager.getRealExp(vo.customerSeatVo.exp,vo.buildingVo.build_cost);
                }
            }
            else
            {
                isUp = false;
                lvCtn.Find("txt_next").GetComponent<Text>().text = "";
                shengwtran.gameObject.SetActive(false);
                btn_up.gameObject.SetActive(false);
            }
        }
        else
        {
            // Any index other than 1 and 2 lands here; this is the only mode that shows bjCtn,
            // which holds showBj's count.
            if (isBattle)
            {
                icon.sprite = Resources.Load<Sprite>("img/shop/guaijia");
            }
            else
            {
                icon.sprite = Resources.Load<Sprite>("img/shop/huojia");
            }
            expCtn.gameObject.SetActive(false);
            lvCtn.gameObject.SetActive(true);
            bjCtn.gameObject.SetActive(true);

            if (isBattle)
            {
                lvCtn.Find("txt_name").GetComponent<Text>().text = "怪物数量";
                lvCtn.Find("txt_cur").GetComponent<Text>().text = "当前：可放置" + vo.huojiaVo.shelves_num + "个怪物";
            }
            else
            {
                lvCtn.Find("txt_name").GetComponent<Text>().text = "货架";
                lvCtn.Find("txt_cur").GetComponent<Text>().text = "当前：可放置" + vo.huojiaVo.shelves_num + "个货物";
            }

            ShelvesVo nextvo = cm.getHuojiaVo(vo.huojiaVo.shelves_lv + 1);
            if (nextvo != null)
            {
                isUp = true;
                if (isBattle)
                {
                    lvCtn.Find("txt_next").GetComponent<Text>().text = "下一级：可放置" + nextvo.shelves_num + "个怪物";
                }else
                {
                    lvCtn.Find("txt_next").GetComponent<Text>().text = "下一级：可放置" + nextvo.shelves_num + "个货物";
                }


                if (vo.buildingVo.ID == (int)BuildType.build_2 && vo.huojiaVo.shelves_lv == 1)
                {
                    btn_up.Find("Text").GetComponent<Text>().text = "0";
                    shengwtran.Find("Text").GetComponent<Text>().text = "0";
                }
                else
                {
                    btn_up.Find("Text").GetComponent<Text>().text = GameManager.getRealGold(vo.huojiaVo.cost,vo.buildingVo.build_cost)
                        + "";
                    shengwtran.Find("Text").GetComponent<Text>().text = "+" + GameManager.getRealExp(vo.huojiaVo.exp,vo.buildingVo.build_cost);
                }
            }
            else
            {
                isUp = false;
                lvCtn.Find("txt_next").GetComponent<Text>().text = "";
                shengwtran.gameObject.SetActive(false);
                btn_up.gameObject.SetActive(false);
            }
        }

    }

    /// <summary>
    /// Writes the count as num/total, e.g. 3/10, looking up bjCtn/Text by path on each call.
    /// </summary>
    public void showBj(int bjNum, int bjTotal)
    {
        transform.Find("bjCtn/Text").GetComponent<Text>().text = bjNum + "/" + bjTotal;
    }
}
