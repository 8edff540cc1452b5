/*
 * Shows one building's screen, covering shops with item shelves and staff, and battle buildings
 * with monsters, drops and fighting customers. isBattle, set by comparing the building ID against
 * GameType.battle_scene, picks the branch everywhere. initParam loads buildVo and fills the base,
 * staff and shelf panels. Later changes arrive through EventBus listeners registered once in
 * Awake, most of them filtered by isMine so only events for the shown building act. Update moves
 * customer RoleItems to their data positions every frame. Shelf edits change buildVo's lists, save
 * through localManager and redraw with showShelf.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

//建筑界面：商店(货架、员工、基础)与战斗建筑(怪物、员工、基础、掉落)
public class ShopView : BaseScene
{
    [SerializeField]
    private Button btn_close;
    [SerializeField]
    private Button btn_base;
    [SerializeField]
    private Button btn_staff;
    [SerializeField]
    private Button btn_diao;
    [SerializeField]
    private Transform baseCtn;
    [SerializeField]
    private Transform staffCtn;
    [SerializeField]
    private DiaoluoCtn diaoluoCtn;
    [SerializeField]
    private Transform shelfCtn;
    [SerializeField]
    private InfoCtn infoCtn;
    [SerializeField]
    private DelCtn delCtn;
    [SerializeField]
    private SelYGDialog selYGDialog;
    [SerializeField]
    private Transform roleCtn;
    [SerializeField]
    private StaffAni staffAni;
    [SerializeField]
    private GameObject zhanlip;

    /// <summary>
    /// Sizes must match the BaseListItem1..3 and YGListItem1..4 children found in Awake; a missing
    /// child makes Find return null, and GetComponent on it throws.
    /// </summary>
    private BaseListItem[] baseListItemAry = new BaseListItem[3];
    private YGListItem[] ygListItemAry = new YGListItem[4];
    /// <summary>
    /// Pools: roles and loot sprites are deactivated when free and reused before any new ones are
    /// instantiated.
    /// </summary>
    private List<RoleItem> roleAry = new List<RoleItem>();
    private List<Zhanlip> zhanlipAry = new List<Zhanlip>();
    private G_BuildVo buildVo;
    private bool isBattle;
    /// <summary>
    /// Info popup target: a shelf click sets one of selItemVo or selMonsterVo and clears the other,
    /// while Show_info clears both and sets selDlId for a drop entry.
    /// </summary>
    private G_ItemVo selItemVo;
    private G_MonsterVo selMonsterVo;
    private int selDlId;

    protected override void Awake()
    {
        base.Awake();
        for (int i = 0; i < baseListItemAry.Length; i++)
        {
            // Child names are one-based, so slot 0 is BaseListItem1.
            baseListItemAry[i] = baseCtn.Find("BaseListItem" + (i + 1)).GetComponent<BaseListItem>();
        }
        for (int i = 0; i < ygListItemAry.Length; i++)
        {
            ygListItemAry[i] = staffCtn.Find("YGListItem" + (i + 1)).GetComponent<YGListItem>();
            ygListItemAry[i].index = i;
        }
        // The popup panels start hidden; infoCtn buttons call onInfo.
        diaoluoCtn.gameObject.SetActive(false);
        infoCtn.gameObject.SetActive(false);
        delCtn.gameObject.SetActive(false);
        infoCtn.onClick(onInfo);

        btn_close.onClick.AddListener(() => hide());
        btn_base.onClick.AddListener(() => showTab("base"));
        btn_staff.onClick.AddListener(() => showTab("staff"));
        btn_diao.onClick.AddListener(() => showTab("diao"));

        EventBus bus = EventBus.Instance();
        bus.addListener(GameEvent.Update_Second, (object data) =>
        {
            // Skipped while hidden. When shown, each unfinished shelf entry gets its timer
            // redrawn, and the i < Count checks skip empty shelf slots.
            if (!isShow)
            {
                return;
            }
            for (int i = 0; i < buildVo.huojiaVo.shelves_num; i++)
            {
                if (isBattle && i < buildVo.monsterAry.Count && !buildVo.monsterAry[i].isCreateSucc)
                {
                    getGuaiItem(i).updateView(buildVo.monsterAry[i].time, buildVo.monsterAry[i].levelVo.made_timer);
                }
                else if (!isBattle && i < buildVo.itemAry.Count && !buildVo.itemAry[i].isCreateSucc)
                {
                    // The second argument is never below the first: time 40 with totalTime 30
                    // passes 40 as both.
                    getShopItem(i).updateView(buildVo.itemAry[i].time, System.Math.Max(buildVo.itemAry[i].totalTime, buildVo.itemAry[i].time));
                }
            }
        });
        bus.addListener(GameEvent.Create_Item, (object data) =>
        {
            CreateItemObj obj = data as CreateItemObj;
            // Drop production (isDiaoluo) and requests for other buildings are ignored here.
            if (isShow && !obj.isDiaoluo && obj.buildId == buildVo.buildingVo.ID)
            {
                createItem(obj);
            }
        });
        bus.addListener(GameEvent.Update_item, (object data) =>
        {
            if (isMine((data as BaseEventVo).valint))
            {
                showShelf();
                if (isBattle)
                {
                    // Battle buildings also refresh the drop panel.
                    diaoluoCtn.updateData();
                }
            }
        });
        // Only a building upgrade reapplies building skills; seat and shelf upgrades just redraw
        // the shelf and staff.
        bus.addListener(GameEvent.Build_up, (object data) => onUp(data as BaseEventVo, true));
        bus.addListener(GameEvent.Customseat_up, (object data) => onUp(data as BaseEventVo, false));
        bus.addListener(GameEvent.Huojia_up, (object data) => onUp(data as BaseEventVo, false));
        bus.addListener(GameEvent.SUO_CHANGE, (object data) =>
        {
            if (isMine((data as BaseEventVo).valint))
            {
                showBase();
            }
        });
        bus.addListener(GameEvent.Selyg, (object data) =>
        {
            BaseEventVo ev = data as BaseEventVo;
            if (isMine(ev.valint))
            {
                ParamVo paramVo = new ParamVo();
                // The picker gets the building ID in paramInt and the event's valstr unchanged.
                paramVo.paramInt = ev.valint;
                paramVo.paramStr = ev.valstr;
                selYGDialog.show(paramVo);
            }
        });
        bus.addListener(GameEvent.Update_YG, (object data) =>
        {
            BaseEventVo ev = data as BaseEventVo;
            if (isMine(ev.valint))
            {
                // valstr YES sends the update to the drop panel's staff view, and anything else
                // redraws the staff tab; the shelf is redrawn in both cases.
                if (ev.valstr == "YES")
                {
                    diaoluoCtn.showYG();
                }
                else
                {
                    showStaff();
                }
                showShelf();
            }
        });
        bus.addListener(GameEvent.Show_info, (object data) =>
        {
            BaseEventVo ev = data as BaseEventVo;
            // Here the building ID rides in vallong and the drop item ID in valint. Clearing both
            // selections makes onInfo's types 4 and 5 act on selDlId.
            if (isMine((int)ev.vallong))
            {
                selItemVo = null;
                selMonsterVo = null;
                selDlId = ev.valint;
                infoCtn.transform.position = ev.valVec3;
                infoCtn.gameObject.SetActive(true);
                infoCtn.show(-1, -1);
            }
        });
        bus.addListener(GameEvent.SHOW_DEL, (object data) =>
        {
            if (isMine((data as BaseEventVo).valint))
            {
                showDel();
            }
        });
        bus.addListener(GameEvent.Ready_Sell, (object data) => onSell(data as BaseEventVo, false));
        bus.addListener(GameEvent.MONEY_NOT, (object data) => onSell(data as BaseEventVo, true));
        bus.addListener(GameEvent.Atk, (object data) =>
        {
            AtkObj atk = data as AtkObj;
            if (!isShow)
            {
                return;
            }
            // A customer attack animates that customer's role, and getRole returns null for
            // customers of other buildings.
            if (atk.isCustomerAtk)
            {
                RoleItem role = getRole(atk.id);
                if (role != null)
                {
                    role.attack();
                }
                return;
            }
            // A monster attack hits the first customer here that targets that monster. getRole
            // cannot return null for it, because the same ID and building were just matched.
            for (int i = 0; i < gameManager.customerAry.Count; i++)
            {
                G_CustomerVo gvo = gameManager.customerAry[i];
                if (gvo.targetMonsterId == atk.id && gvo.buildId == buildVo.buildingVo.ID)
                {
                    RoleItem role = getRole(gvo.customerId);
                    role.hit();
                    role.updateHp();
                    break;
                }
            }
        });
        bus.addListener(GameEvent.Show_shopxq, (object data) =>
        {
            // valstr holds the customer ID and two numbers joined by '_'. Both numbers are passed
            // along with the customer's current need, xqVoAry[xqIndex].
            string[] ary = (data as BaseEventVo).valstr.Split('_');
            RoleItem role = isShow ? getRole(long.Parse(ary[0])) : null;
            if (role != null)
            {
                role.showXQ(role.getCustomerVo().xqVoAry[role.getCustomerVo().xqIndex], int.Parse(ary[1]), int.Parse(ary[2]));
            }
        });
        bus.addListener(GameEvent.Show_shopxq2, (object data) =>
        {
            string[] ary = (data as BaseEventVo).valstr.Split('_');
            RoleItem role = isShow ? getRole(long.Parse(ary[0])) : null;
            if (role != null)
            {
                // The second number is optional and defaults to 3: "12_2" calls showXQ2(2, 3).
                role.showXQ2(int.Parse(ary[1]), ary.Length > 2 ? int.Parse(ary[2]) : 3);
            }
        });
        bus.addListener(GameEvent.Piao_zi, (object data) =>
        {
            // valstr is building, first amount, second amount and customer ID joined by '_', and
            // all four parts must be present because the customer part is parsed even when unused.
            // E.g. "5_30_0_7" floats +30 over customer 7's role, or over the staff if that role is
            // missing, and shows nothing for the zero amount.
            string[] ary = (data as BaseEventVo).valstr.Split('_');
            if (!isMine(int.Parse(ary[0])))
            {
                return;
            }
            RoleItem role = getRole(long.Parse(ary[3]));
            if (ary[1] != "0" && role != null)
            {
                role.piao(1, "+" + ary[1]);
            }
            else if (ary[1] != "0")
            {
                staffAni.piao(1, "+" + ary[1]);
            }
            if (ary[2] != "0")
            {
                staffAni.piao(2, "+" + ary[2]);
            }
        });
        bus.addListener(GameEvent.Show_Zhanlip, (object data) =>
        {
            ZhanliObj obj = data as ZhanliObj;
            if (isMine(obj.buildId))
            {
                // One loot sprite per drop ID, each flying from the death position to the
                // customer.
                for (int i = 0; i < obj.dlIdAry.Count; i++)
                {
                    showZhanlip(obj.deadPos, obj.customerVo);
                }
            }
        });
        bus.addListener(GameEvent.Create_Zhanlip, (object data) =>
        {
            if (isShow && isBattle)
            {
                // With no customer, the sprite rises one unit from roleCtn and disappears.
                showZhanlip(roleCtn.position, null);
            }
        });
    }

    void Update()
    {
        int id = buildVo.buildingVo.ID;
        foreach (RoleItem role in roleAry)
        {
            // Roles whose customer moved to another building are hidden for reuse.
            if (role.gameObject.activeSelf && role.getCustomerVo().buildId != id)
            {
                role.gameObject.SetActive(false);
            }
        }
        foreach (G_CustomerVo gvo in gameManager.customerAry)
        {
            // getRole also activates or creates a role for a newly arrived customer, so arrivals
            // need no separate event.
            RoleItem role = gvo.buildId == id ? getRole(gvo.customerId) : null;
            if (role == null)
            {
                continue;
            }
            Vector3 pos = role.transform.localPosition;
            // Position is snapped to the data each frame, and the walk animation faces the move:
            // buildPos.x 100 from x 150 walks left. A role still walking once the positions match
            // goes idle.
            if (pos.x != gvo.buildPos.x || pos.y != gvo.buildPos.y)
            {
                if (role.getTrigger() != "Walk")
                {
                    role.walk(gvo.buildPos.x < pos.x ? "left" : "right");
                }
                role.transform.localPosition = new Vector3(gvo.buildPos.x, gvo.buildPos.y, 0);
            }
            else if (role.getTrigger() == "Walk")
            {
                role.idle();
            }
        }
    }

    public override void initParam(ParamVo vo)
    {
        AudioMgr.instance.playSound("audio/openclose/openclose");
        // paramInt is the building ID; every panel below reads the buildVo it returns.
        buildVo = gameManager.getBuildVo(vo.paramInt);
        gameManager.teSkillHandle();//新建的建筑特技生效
        // Battle buildings have IDs from GameType.battle_scene up. Only they get the drop tab, and
        // only shops show staffAni.
        isBattle = buildVo.buildingVo.ID >= GameType.battle_scene;
        btn_diao.gameObject.SetActive(isBattle);
        staffAni.gameObject.SetActive(!isBattle);
        if (isBattle)
        {
            diaoluoCtn.setData(buildVo);
        }
        showBase();
        showStaff();
        showShelf();
        // Opens on the base tab, which also runs the shopView guide check.
        showTab("base");
    }

    public override void disableParam(ParamVo vo)
    {
        AudioMgr.instance.playSound("audio/openclose/openclose");
        EventBus.Instance().post(new BaseEvent(GameEvent.Close_View, new BaseEventVo(vo.name)));
    }

    private bool isMine(int buildId)
    {
        // Guard for most listeners: a hidden view or another building's event does nothing.
        return isShow && buildId == buildVo.buildingVo.ID;
    }

    //建筑、服务台、货架升级
    private void onUp(BaseEventVo ev, bool isBuildUp)
    {
        if (isMine(ev.valint))
        {
            if (isBuildUp)
            {
                gameManager.teSkillHandle();
            }
            showShelf();
            showStaff();
        }
    }

    //开始贩卖，或顾客钱不够
    private void onSell(BaseEventVo ev, bool isMoneyNot)
    {
        // valVec3 carries integers as floats, y the building ID and z the customer ID, so IDs
        // round-trip exactly only up to 16,777,216.
        if (!isMine((int)ev.valVec3.y))
        {
            return;
        }
        RoleItem role = getRole((long)ev.valVec3.z);
        if (role != null && isMoneyNot)
        {
            // Not enough money calls showXQ2(3, 3). Otherwise the bubble hides and staffAni turns
            // toward the customer, facing left when the customer's x is smaller.
            role.showXQ2(3, 3);
        }
        else if (role != null)
        {
            role.hideXQ();
            staffAni.idle(role.transform.localPosition.x < staffAni.transform.localPosition.x ? "left" : "right");
        }
        // Start_Sell is forwarded with the same event data in both cases, even when no role is
        // found.
        EventBus.Instance().post(new BaseEvent(GameEvent.Start_Sell, ev));
    }

    private void showTab(string tabName)
    {
        AudioMgr.instance.playSound("audio/qt/tab");
        // Open popups close on any tab switch, and for a known tab name exactly one of the three
        // panels stays visible.
        infoCtn.gameObject.SetActive(false);
        delCtn.gameObject.SetActive(false);
        baseCtn.gameObject.SetActive(tabName == "base");
        staffCtn.gameObject.SetActive(tabName == "staff");
        diaoluoCtn.gameObject.SetActive(tabName == "diao");
        TaskTool.showYdTask(gameManager.taskVo, "shopView", buildVo, tabName);
    }

    //基础：建筑等级与声望、服务台、货架，建筑特技
    private void showBase()
    {
        for (int i = 0; i < baseListItemAry.Length; i++)
        {
            // Rows get one-based numbers 1 to 3.
            baseListItemAry[i].setData(i + 1, buildVo, isBattle);
        }
        List<Business_skillVo> teAry = configManager.getTeSkillVoAry(buildVo.buildingVo.ID);
        for (int i = 0; i < teAry.Count; i++)
        {
            // Skill rows are addCtn/AddItem0, AddItem1 and so on, so there must be a child for
            // every skill the config returns.
            baseCtn.Find("addCtn/AddItem" + i).GetComponent<AddItem>().setSkillVo(teAry[i], buildVo);
        }
    }

    //员工：每个员工位置一个 YGListItem
    private void showStaff()
    {
        // The slot count is the seat's staff_num plus the unlock bonus for the building level: 2 +
        // 1 shows the first three items and hides the fourth.
        int num = buildVo.staffSeatVo.staff_num + configManager.getUnlockAry(buildVo.levelVo.build_level)[GameType.unlock_2];
        for (int i = 0; i < ygListItemAry.Length; i++)
        {
            ygListItemAry[i].gameObject.SetActive(i < num);
            ygListItemAry[i].setBuildId(buildVo.buildingVo.ID);
            ygListItemAry[i].setDiaoluo(false);
            // Hidden items are still filled, so staffIdAry is read at all four indexes and must
            // hold at least four entries.
            G_StaffVo staffVo = gameManager.getStaffVo(buildVo.staffIdAry[i]);
            if (staffVo != null)
            {
                ygListItemAry[i].setData(staffVo, buildVo.buildingVo.build_cost);
            }
            else
            {
                ygListItemAry[i].clearData();
            }
        }
    }

    //货架：商店的物品、战斗建筑的怪物，及自动生产标记数
    private void showShelf()
    {
        // Only slots below shelves_num are touched. An entry's second createData argument is 1
        // when it is finished, and unfinished entries also get their timer drawn.
        for (int i = 0; i < buildVo.huojiaVo.shelves_num; i++)
        {
            if (isBattle)
            {
                GuaiItem item = getGuaiItem(i);
                // Battle slots are unlocked and shop slots cleared before refilling, so a slot
                // whose entry was removed is reset.
                item.unlock();
                if (i < buildVo.monsterAry.Count)
                {
                    G_MonsterVo vo = buildVo.monsterAry[i];
                    item.createData(vo, vo.isCreateSucc ? 1 : 0, buildVo);
                    if (!vo.isCreateSucc)
                    {
                        item.updateView(vo.time, vo.levelVo.made_timer);
                    }
                }
            }
            else
            {
                ShopItem item = getShopItem(i);
                item.clearData();
                if (i < buildVo.itemAry.Count)
                {
                    G_ItemVo vo = buildVo.itemAry[i];
                    item.createData(vo, vo.isCreateSucc ? 1 : 0, buildVo);
                    if (!vo.isCreateSucc)
                    {
                        item.updateView(vo.time, System.Math.Max(vo.totalTime, vo.time));
                    }
                }
            }
        }
        // The third base row shows the marked entries against the number allowed.
        baseListItemAry[2].showBj(getBjNum(), getBjTotal());
    }

    /// <summary>
    /// bj is toggled between 0 and 1, so the sum counts the marked entries across both lists.
    /// </summary>
    private int getBjNum()
    {
        int bjNum = 0;
        for (int i = 0; i < buildVo.itemAry.Count; i++)
        {
            bjNum += buildVo.itemAry[i].bj;
        }
        for (int i = 0; i < buildVo.monsterAry.Count; i++)
        {
            bjNum += buildVo.monsterAry[i].bj;
        }
        return bjNum;
    }

    private int getBjTotal()
    {
        // The allowance is the unlock_1 entry for the building's current level.
        return configManager.getUnlockAry(buildVo.levelVo.build_level)[GameType.unlock_1];
    }

    private ShopItem getShopItem(int i)
    {
        ShopItem item = shelfCtn.Find("ShopItem" + i).GetComponent<ShopItem>();
        item.index = i;
        // The click callback ignores empty slots (null vo) and places the popup by the reported
        // index.
        item.onClick((vo, index) =>
        {
            if (vo != null)
            {
                selItemVo = vo;
                selMonsterVo = null;
                showInfo(vo.bj, shelfCtn.Find("ShopItem" + index).position);
            }
        });
        return item;
    }

    private GuaiItem getGuaiItem(int i)
    {
        GuaiItem item = shelfCtn.Find("GuaiItem" + i).GetComponent<GuaiItem>();
        item.index = i;
        item.onClick((vo, index) =>
        {
            selItemVo = null;
            selMonsterVo = vo;
            showInfo(vo.bj, shelfCtn.Find("GuaiItem" + index).position);
        });
        return item;
    }

    private void showInfo(int bj, Vector3 pos)
    {
        infoCtn.transform.position = pos;
        // The second argument is 1 while more marks are allowed: 2 of 3 used gives 1, and 3 of 3
        // gives 0.
        infoCtn.show(bj, getBjNum() < getBjTotal() ? 1 : 0);
    }

    //信息框：1标记 2物品信息 3移除物品 4掉落信息 5移除掉落
    private void onInfo(int type, int hasBj)
    {
        infoCtn.gameObject.SetActive(false);
        if (type == 1)
        {
            // Type 1 toggles the mark. Unmarking always works, but marking needs hasBj 1; with bj
            // 0 and hasBj 0 the prompt shows and nothing changes.
            int bj = selItemVo != null ? selItemVo.bj : selMonsterVo.bj;
            if (bj == 0 && hasBj != 1)
            {
                SceneTool.prompt(PromptCont.bj_not);
                return;
            }
            if (selItemVo != null)
            {
                selItemVo.bj = 1 - bj;
            }
            else
            {
                selMonsterVo.bj = 1 - bj;
            }
        }
        else if (type == 2 || type == 4)
        {
            // Types 2 and 4 only post a tooltip and return before the save and redraw at the end.
            string txt;
            if (type == 4)
            {
                ItemVo itemVo = configManager.getItemVo(selDlId);
                txt = "<b>" + itemVo.item_name + "</b>\n\n" + itemVo.item_des;
            }
            else if (selItemVo != null)
            {
                txt = "<b>" + selItemVo.itemVo.item_name + "(等级 " + selItemVo.levelVo.item_level + ")</b>\n\n" + selItemVo.itemVo.item_des;
            }
            else
            {
                txt = "<b>" + selMonsterVo.itemVo.monster_name + "(等级 " + selMonsterVo.levelVo.item_level + ")</b>\n\n" + selMonsterVo.itemVo.des;
            }
            BaseEventVo eventvo = new BaseEventVo();
            eventvo.valVec3 = infoCtn.transform.position;
            // z carries a size figure of 29 per started group of 12 characters, so 30 characters
            // give 3 * 29 = 87.
            eventvo.valVec3.z = Mathf.Ceil(txt.Length * 1f / 12) * 29;
            eventvo.valstr = txt;
            EventBus.Instance().post(new BaseEvent(GameEvent.Show_tips, eventvo));
            return;
        }
        else if (type == 3)
        {
            // Monsters still in battle cannot be removed; shop items always can.
            if (selMonsterVo != null && !gameManager.isNoBattle(selMonsterVo))
            {
                SceneTool.prompt(PromptCont.guai_battle);
                return;
            }
            // Both Remove calls run, and only one of the selections is set.
            buildVo.itemAry.Remove(selItemVo);
            buildVo.monsterAry.Remove(selMonsterVo);
        }
        else
        {
            // Any other type removes the first drop entry whose item ID equals selDlId.
            for (int i = 0; i < buildVo.dlAry.Count; i++)
            {
                if (buildVo.dlAry[i].itemVo.ID == selDlId)
                {
                    buildVo.dlAry.RemoveAt(i);
                    break;
                }
            }
            diaoluoCtn.updateData();
        }
        // Every type except 2 and 4 ends by saving all buildings and redrawing the shelf.
        localManager.saveBuildData(gameManager.buildAry);
        showShelf();
    }

    //按等级移除已生产好的物品(正在战斗的怪物除外)
    private void showDel()
    {
        // The same finished and not-in-battle tests decide both the levels offered here and what
        // the callback removes.
        List<int> lvAry = new List<int>();
        if (isBattle)
        {
            for (int i = 0; i < buildVo.monsterAry.Count; i++)
            {
                if (gameManager.isNoBattle(buildVo.monsterAry[i]))
                {
                    lvAry.Add(buildVo.monsterAry[i].levelVo.item_level);
                }
            }
        }
        else
        {
            for (int i = 0; i < buildVo.itemAry.Count; i++)
            {
                if (buildVo.itemAry[i].isCreateSucc)
                {
                    lvAry.Add(buildVo.itemAry[i].levelVo.item_level);
                }
            }
        }
        // With no candidates, maxLv stays -1 and the flag array is empty.
        int maxLv = -1;
        for (int i = 0; i < lvAry.Count; i++)
        {
            maxLv = System.Math.Max(maxLv, lvAry[i]);
        }
        int[] ary = new int[maxLv + 1];
        for (int i = 0; i < lvAry.Count; i++)
        {
            // Flags each level that is present: levels 2, 2 and 5 give maxLv 5 and flags
            // [0,0,1,0,0,1].
            ary[lvAry[i]] = 1;
        }
        delCtn.gameObject.SetActive(true);
        delCtn.setData(ary, maxLv, (lv) =>
        {
            // lv -1 removes every candidate, and any other lv removes those at or below it.
            // Looping backwards keeps RemoveAt from skipping entries.
            for (int i = buildVo.itemAry.Count - 1; i >= 0; i--)
            {
                if (buildVo.itemAry[i].isCreateSucc && (lv == -1 || buildVo.itemAry[i].levelVo.item_level <= lv))
                {
                    buildVo.itemAry.RemoveAt(i);
                }
            }
            for (int i = buildVo.monsterAry.Count - 1; i >= 0; i--)
            {
                if (gameManager.isNoBattle(buildVo.monsterAry[i]) && (lv == -1 || buildVo.monsterAry[i].levelVo.item_level <= lv))
                {
                    buildVo.monsterAry.RemoveAt(i);
                }
            }
            localManager.saveBuildData(gameManager.buildAry);
            showShelf();
        });
    }

    //生产物品或怪物：货架有空位且金币足够
    private void createItem(CreateItemObj obj)
    {
        AudioMgr.instance.playSound("audio/shop/2");
        // Either check stops production before anything changes: gold 90 against a cost of 100
        // only shows a prompt.
        int count = isBattle ? buildVo.monsterAry.Count : buildVo.itemAry.Count;
        if (count >= buildVo.huojiaVo.shelves_num)
        {
            SceneTool.prompt(isBattle ? PromptCont.guai_not : PromptCont.huojia_not);
            return;
        }
        if (gameManager.parkVo.getGold() < obj.gold)
        {
            SceneTool.prompt(PromptCont.gold_not);
            return;
        }
        if (isBattle)
        {
            buildVo.monsterAry.Add(G_MonsterVo.createItem(obj.skillVo, obj.staffId, obj.buildId));
        }
        else
        {
            buildVo.itemAry.Add(G_ItemVo.createItem(obj.skillVo, obj.staffId, obj.buildId));
        }
        // Gold is taken only after the entry is added, and the park and buildings are saved
        // together.
        gameManager.parkVo.reduceGold(obj.gold);
        localManager.saveBuildAndParkData(gameManager.parkVo, gameManager.buildAry);
        EventBus.Instance().post(new BaseEvent(GameEvent.Update_base));
        showShelf();

        // count is from before the add, so with 4 shelves and count 3 this item fills the shelf.
        bool isFull = count + 1 >= buildVo.huojiaVo.shelves_num;
        // Guide task hooks per building: each branch reports the production, and some fire extra
        // steps only when this item filled the shelf.
        if (obj.buildId == (int)BuildType.build_1)
        {
            TaskTool.doYdTask(7, 1, this);
            if (isFull)
            {
                TaskTool.doYdTask(18, 0, this);
                TaskTool.doYdTask(30, 0, this);
            }
        }
        else if (obj.buildId == (int)BuildType.build_2)
        {
            TaskTool.doYdTask(14, 1, this);
            if (isFull)
            {
                TaskTool.doYdTask(19, 0, this);
            }
        }
        else if (obj.buildId == (int)BuildType.build_3)
        {
            TaskTool.doYdTask(24, 1, this);
        }
        else if (obj.buildId == (int)BuildType.build_9)
        {
            TaskTool.doYdTask(3, 1, this);
            if (isFull)
            {
                TaskTool.doYdTask(20, 0, this);
            }
        }
    }

    //建筑里的顾客：没有就从 RoleItem 预制体新建
    private RoleItem getRole(long customerId)
    {
        G_CustomerVo gvo = null;
        for (int i = 0; i < gameManager.customerAry.Count; i++)
        {
            // Only customers of the shown building qualify; others give null, which callers check.
            if (gameManager.customerAry[i].customerId == customerId && gameManager.customerAry[i].buildId == buildVo.buildingVo.ID)
            {
                gvo = gameManager.customerAry[i];
                break;
            }
        }
        if (gvo == null)
        {
            return null;
        }
        RoleItem role = null;
        // One pass returns the active role already bound to this customer (compared by reference),
        // and otherwise remembers the first inactive role for reuse.
        for (int i = 0; i < roleAry.Count; i++)
        {
            if (roleAry[i].gameObject.activeSelf && roleAry[i].getCustomerVo() == gvo)
            {
                return roleAry[i];
            }
            if (role == null && !roleAry[i].gameObject.activeSelf)
            {
                role = roleAry[i];
            }
        }
        if (role == null)
        {
            // A role is instantiated only when no pooled one is free, and the state callback is
            // attached once, at creation.
            GameObject obj = Instantiate(Resources.Load("prefab/scene/main/RoleItem")) as GameObject;
            obj.transform.SetParent(roleCtn, false);
            role = obj.GetComponent<RoleItem>();
            role.setOnStateChange(onRoleState);
            roleAry.Add(role);
        }
        // A newly bound role is reset: placed at buildPos, given battle or shop data, shown an hp
        // bar only in battle, and set to the Idle skin. An already bound role returned above skips
        // this.
        role.gameObject.SetActive(true);
        role.transform.localPosition = new Vector3(gvo.buildPos.x, gvo.buildPos.y, 0);
        if (isBattle)
        {
            role.setBattleData(gvo);
            role.hideXQ();
        }
        else
        {
            role.setCustomerData(gvo);
        }
        role.setShowHpBar(isBattle);
        role.changeSkin("Idle");
        return role;
    }

    //攻击动作结束看怪物是否死了，顾客倒下或没了法力就结束战斗
    private void onRoleState(string type, RoleItem role)
    {
        G_CustomerVo gvo = role.getCustomerVo();
        // State changes are ignored when the view is hidden, when the customer is in another
        // building, or when targetMonsterId is 0.
        if (!isShow || gvo.buildId != buildVo.buildingVo.ID || gvo.targetMonsterId == 0)
        {
            return;
        }
        G_MonsterVo monsterVo = buildVo.getMonsterVo(gvo.targetMonsterId);
        // An attack that leaves the monster alive, or finds no monster, only refreshes the role;
        // e.g. Attack_Complete on a monster with hp 12 stops here.
        if (type == AnimController.Attack_Complete && (monsterVo == null || monsterVo.hp > 0))
        {
            role.updatefl();
            return;
        }
        DeadObj deadObj = new DeadObj();
        deadObj.buildVo = buildVo;
        deadObj.customerId = gvo.customerId;
        // Reaching this line with Attack_Complete means the monster's hp is 0 or less, so
        // isGuaiDie is true; any other state type posts Dead with it false.
        deadObj.isGuaiDie = type == AnimController.Attack_Complete;
        deadObj.deadPos = role.transform.position;
        EventBus.Instance().post(new BaseEvent(GameEvent.Dead, deadObj));
    }

    //战利品：从怪物倒下处飞向捡的顾客
    private void showZhanlip(Vector3 pos, G_CustomerVo gvo)
    {
        Zhanlip item = null;
        // Reuses the first inactive sprite, or else instantiates the zhanlip prefab under roleCtn.
        for (int i = 0; i < zhanlipAry.Count; i++)
        {
            if (!zhanlipAry[i].gameObject.activeSelf)
            {
                item = zhanlipAry[i];
                break;
            }
        }
        if (item == null)
        {
            GameObject obj = Instantiate(zhanlip);
            obj.transform.SetParent(roleCtn, false);
            item = obj.GetComponent<Zhanlip>();
            zhanlipAry.Add(item);
        }
        item.gameObject.SetActive(true);
        item.setData();
        item.transform.position = pos;
        // The start is set in world space and the target in local space: one unit above the start,
        // or the customer's buildPos when there is a customer.
        Vector3 to = item.transform.localPosition + new Vector3(0, 1, 0);
        if (gvo != null)
        {
            // isJianZhanlip stays true for the 0.5 second flight and is cleared when the tween
            // completes, which also returns the sprite to the pool.
            gvo.isJianZhanlip = true;
            to = new Vector3(gvo.buildPos.x, gvo.buildPos.y, 0);
        }
        item.transform.DOLocalMove(to, 0.5f).OnComplete(() =>
        {
            item.gameObject.SetActive(false);
            if (gvo != null)
            {
                gvo.isJianZhanlip = false;
            }
        });
    }
}
