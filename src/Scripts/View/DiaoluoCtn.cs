/*
 * Drives one building's drop panel: 15 CreateItem slots, an add button and a YGListItem for the
 * assigned staff. setData must run before any tap or Create_Item event, since every handler reads
 * buildVo. A tap on the add button buys the next spoils level, which can open more slots. A
 * Create_Item event for this building fills the next free slot. Both paths spend park gold, save,
 * post update events and then redraw.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class DiaoluoCtn : MonoBehaviour
{
    /// <summary>
    /// The size matches the children CreateItem1 to CreateItem15; spoils_num is used as the count
    /// of visible slots.
    /// </summary>
    private CreateItem[] createItemAry = new CreateItem[15];
    private LongTapButton btn_add;
    private YGListItem ygListItem;
    private G_BuildVo buildVo;
    protected void Awake()
    {
        for (int i = 0; i < createItemAry.Length; i++)
        {
            createItemAry[i] = transform.Find("Image/dlListCtn/CreateItem" + (i + 1)).GetComponent<CreateItem>();
        }
        ygListItem = transform.Find("YGListItem").GetComponent<YGListItem>();
        btn_add = transform.Find("Image/dlListCtn/btn_add").GetComponent<LongTapButton>();
    }

    void Start()
    {
        btn_add.setOnTap(delegate ()
        {
            GameManager gameManager = GameManager.Instance();
            // The same cost is written on the add button label in setData.
            int gold = GameManager.getRealGold(buildVo.spoilsVo.cost, buildVo.buildingVo.build_cost);
            if (gameManager.parkVo.getGold() >= gold)
            {
                int exp = GameManager.getRealExp(buildVo.spoilsVo.exp, buildVo.buildingVo.build_cost);
                buildVo.exp += exp;
                SceneTool.prompt("声望增加" + exp);

                // The next level's SpoilsVo replaces the current one, which changes spoils_num,
                // cost and exp for later redraws.
                int spLv = buildVo.spoilsVo.spoils_lv + 1;
                SpoilsVo spoilsVo = gameManager.configManager.getSpoilsVo(spLv);
                buildVo.spoilsVo = spoilsVo;
                gameManager.localManager.saveBuildData(gameManager.buildAry);

                gameManager.parkVo.reduceGold(gold);
                gameManager.parkVo.exp += exp;
                EventBus.Instance().post(new BaseEvent(GameEvent.Update_base));
                EventBus.Instance().post(new BaseEvent(GameEvent.Update_shopexpbar));
                // Redraws the slots and the price label for the new level.
                setData(buildVo);
            }
            else
            {
                SceneTool.prompt(PromptCont.gold_not);
            }
        });
        btn_add.setOnLongTap(delegate ()
        {
            BaseEventVo baseEventVo = new BaseEventVo();
            baseEventVo.valVec3 = btn_add.transform.position;
            // The tip is placed at the button, with z forced to -30.
            baseEventVo.valVec3.z = -30;

            int exp = GameManager.getRealExp(buildVo.spoilsVo.exp, buildVo.buildingVo.build_cost);
            baseEventVo.valstr = "增加声望：" + exp;

            EventBus.Instance().post(new BaseEvent(GameEvent.Show_tips, baseEventVo));
        });

        // Each panel instance listens, so the building ID check keeps events aimed at other
        // buildings out.
        EventBus.Instance().addListener(GameEvent.Create_Item, (data) =>
        {
            CreateItemObj obj = data as CreateItemObj;
            if (obj.buildId == buildVo.buildingVo.ID && obj.isDiaoluo)
            {
                // The sound plays before the capacity and gold checks, so it also plays when the
                // item is refused.
                AudioMgr.instance.playSound("audio/shop/2");
                // dlAry.Count is also the next free slot index; for example, with spoils_num 5 and
                // 3 items, slot 3 is filled and Count becomes 4.
                if (buildVo.dlAry.Count < buildVo.spoilsVo.spoils_num)
                {
                    GameManager gameManager = GameManager.Instance();
                    if (gameManager.parkVo.getGold() >= obj.gold)
                    {
                        G_ItemVo sVo = G_ItemVo.createItem(obj.skillVo, obj.staffId, buildVo.buildingVo.ID);
                        // The slot is filled before Add because the old Count is the index.
                        createItemAry[buildVo.dlAry.Count].setDiaoluo(sVo, buildVo.buildingVo.ID);
                        buildVo.dlAry.Add(sVo);
                        // A drop item has no countdown; it is ready at once.
                        sVo.time = 0;
                        sVo.isCreateSucc = true;

                        gameManager.parkVo.reduceGold(obj.gold);
                        // Gold changed, so park and build data are saved together.
                        gameManager.localManager.saveBuildAndParkData(gameManager.parkVo, gameManager.buildAry);
                        EventBus.Instance().post(new BaseEvent(GameEvent.Update_base));
                        EventBus.Instance().post(new BaseEvent(GameEvent.Create_Zhanlip));

                        TaskTool.doYdTask(YDTASK.Create_item);
                        TaskTool.doYdTask(YDTASK.Create_item_3);
                    }
                    else
                    {
                        SceneTool.prompt(PromptCont.gold_not);
                    }
                }
                else
                {
                    SceneTool.prompt(PromptCont.diao_not);
                }
            }
        });
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Redraws the slots only; the button, staff item and price label stay as they are.
    /// </summary>
    public void updateData()
    {
        for (int i = 0; i < buildVo.spoilsVo.spoils_num; i++)
        {
            createItemAry[i].gameObject.SetActive(true);
            createItemAry[i].clearData();
        }
        for (int i = buildVo.spoilsVo.spoils_num; i < createItemAry.Length; i++)
        {
            createItemAry[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < buildVo.dlAry.Count; i++)
        {
            createItemAry[i].setDiaoluo(buildVo.dlAry[i], buildVo.buildingVo.ID);
        }
    }

    public void setData(G_BuildVo buildVo)
    {
        this.buildVo = buildVo;
        // At 15 or more slots there is no room left, so buying more is hidden.
        if (buildVo.spoilsVo.spoils_num >= createItemAry.Length)
        {
            btn_add.gameObject.SetActive(false);
        }
        else
        {
            btn_add.gameObject.SetActive(true);
        }
        // Slots up to spoils_num are shown and cleared, the rest are hidden, and then dlAry
        // refills them in order.
        for (int i = 0; i < buildVo.spoilsVo.spoils_num; i++)
        {
            createItemAry[i].gameObject.SetActive(true);
            createItemAry[i].clearData();
        }
        for (int i = buildVo.spoilsVo.spoils_num; i < createItemAry.Length; i++)
        {
            createItemAry[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < buildVo.dlAry.Count; i++)
        {
            createItemAry[i].setDiaoluo(buildVo.dlAry[i], buildVo.buildingVo.ID);
        }
        ygListItem.setBuildId(buildVo.buildingVo.ID);
        ygListItem.setDiaoluo(true);
        showYG();
        btn_add.transform.Find("Text").GetComponent<Text>().text = GameManager.getRealGold(buildVo.spoilsVo.cost, buildVo.buildingVo.build_cost) + "";
    }

    public void showYG()
    {
        // A dlStaffId of 0 means no staff is assigned, so the staff item is cleared.
        if (buildVo.dlStaffId != 0)
        {
            G_StaffVo gvo = GameManager.Instance().getStaffVo(buildVo.dlStaffId);
            ygListItem.setData(gvo, buildVo.buildingVo.build_cost);
        }
        else
        {
            ygListItem.clearData();
        }

    }
}
