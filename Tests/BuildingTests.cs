/*
 * Checks building on plots, shop staff and production, upgrades, marking and removing goods, and
 * the dungeon's loot tab, all by tapping UI objects by path. begin plays the intro and the village
 * chief's dialogue and then sets the gold. openShop builds plot 1, opens its shop view and places
 * a staff member, which leaves the staff tab open for create. The shop and sel paths point into
 * the instantiated ShopView and its staff selection dialog, so place, create and most clicks only
 * work while that view is open.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class BuildingTests
{
    const string plot1 = "GameView/mainCtn/buildCtn/Build1";
    const string dialog = "GameView/Canvas/Panel/CreateBuildDialog/";
    const string shop = "GameView/sceneUI/ShopView(Clone)/";
    const string sel = shop + "selYGDialog/Panel/GameObject/";

    //新游戏：走完开场白和村长的对话，备好金币
    static GameManager begin(string dir, int gold)
    {
        Play.start(dir);
        // Three taps, a second apart, step through the three intro lines.
        for (int i = 0; i < 3; i++)
        {
            Play.click("GameView/btn_yd");
            Engine.Tick(1);
        }
        // Keeps tapping until the chief's dialogue closes, however many lines it has.
        while (TaskTool.duihuaDialog.isShow)
        {
            Play.click("GameView/topCanvas/duihua");
        }
        GameManager gm = GameManager.Instance();
        gm.parkVo.setGold(gold);
        return gm;
    }

    //建造蜂蜜小铺，打开它，在员工位安排 staffId (0=空着)
    static G_BuildVo openShop(GameManager gm, int staffId)
    {
        // The first tap on an empty plot opens the build dialog and btn_ok builds. The second tap,
        // now on a building, opens its shop view.
        Play.click(plot1);
        Play.click(dialog + "btn_ok");
        Play.click(plot1);
        Play.click(shop + "btn_staff");
        place(staffId);
        return gm.getBuildVo(1);
    }

    /// <summary>
    /// Opens the selection dialog from a slot's head, then looks through heads 1 to 12 for the one
    /// whose staff ID matches. An ID of 0 matches a head whose entry has no staffVo, which is the
    /// empty choice. btn_sel is clicked even when no head matched.
    /// </summary>
    static void place(int staffId, string item = "staffCtn/YGListItem1")
    {
        Play.click(shop + item + "/img_head");
        for (int i = 1; i <= 12; i++)
        {
            HeadItem head = Engine.Find(sel + "headCtn/img_head" + i).GetComponent<HeadItem>();
            G_StaffVo vo = head.getStaffVo();
            if (vo != null && (vo.staffVo == null ? 0 : vo.staffVo.ID) == staffId)
            {
                // Only an unselected head is clicked, so a head that is already chosen is not
                // clicked a second time.
                if (!head.getSelected())
                {
                    Play.click(sel + "headCtn/img_head" + i);
                }
                break;
            }
        }
        Play.click(sel + "btn_sel");
    }

    static void create(int n)
    {
        // n is the index of a good the first staff slot can make, in the order of its CreateItem
        // children.
        Play.click(shop + "staffCtn/YGListItem1/GameObject/CreateItem" + n);
    }

    static bool toast(string txt)
    {
        // Toasts are found by searching the text dump of topCanvas.
        return Engine.Show("GameView/topCanvas").Contains(txt);
    }

    [Fact]
    public void plotIsBuiltThroughTheDialogWhenGoldSuffices()
    {
        string dir = Play.newDir();
        GameManager gm = begin(dir, 0);
        Play.click(plot1);
        Assert.Equal("蜂蜜小铺", Play.text(dialog + "txt_name"));
        // Plot 1 is the honey shop, priced at 200 gold.
        Assert.Equal("200", Play.text(dialog + "txt_gold"));
        Play.click(dialog + "btn_close");
        Assert.False(Engine.Find(dialog + "btn_ok").activeInHierarchy);

        Play.click(plot1);
        Play.click(dialog + "btn_ok");
        // With 0 gold the build is refused with the gold toast and no building record is made.
        Assert.True(toast(PromptCont.gold_not));
        Assert.Null(gm.getBuildVo(1));

        gm.parkVo.setGold(500);
        G_TaskVo task = gm.taskVo;//引导：建造蜂蜜小铺，再安排员工
        // The current task is rewritten to two guide conditions, 5 and 6, and building the shop
        // must complete the first one (state 1).
        task.taskCondVoAry[0].taskCondVo = gm.configManager.getTaskCondVo(5);
        task.taskCondVoAry.Add(new G_TaskCondVo());
        task.taskCondVoAry[1].taskCondVo = gm.configManager.getTaskCondVo(6);
        Play.click(plot1);
        Play.click(dialog + "btn_ok");
        // 500 - 200 = 300 gold left after building.
        Assert.Equal(300, gm.parkVo.getGold());
        Assert.Contains("res [1]", Engine.Show(plot1));
        Assert.Equal(1, task.taskCondVoAry[0].state);

        // A restart shows the building was saved.
        Play.start(dir);
        Assert.NotNull(GameManager.Instance().getBuildVo(1));
    }

    [Fact]
    public void dragStartingOnAPlotMovesTheMapAndIsNoTap()
    {
        begin(Play.newDir(), 0);
        GameObject plot = Play.find(plot1);
        Transform map = Engine.Find("GameView/mainCtn").transform;
        Vector3 pos = map.position;
        // The press starts on the plot at (540, 960) and the pointer moves to (400, 800) before
        // the release. The map moves and no build dialog opens, so a drag is not taken as a tap.
        Engine.SetMouse(540, 960);
        Engine.PointerDown(plot);
        Engine.SetMouse(400, 800);
        Engine.Frame();
        Engine.Release(plot);
        Engine.Frame();
        Assert.NotEqual(pos, map.position);
        Assert.False(Engine.Find(dialog + "btn_ok").activeInHierarchy);
    }

    [Fact]
    public void hawkingCallsIdleCustomersToTheGoodsAndCoolsDown()
    {
        GameManager gm = begin(Play.newDir(), 1000);
        G_BuildVo buildVo = openShop(gm, 10101);
        Play.click(shop + "btn_base");
        Play.click(shop + "baseCtn/addCtn/AddItem1/btn_start");
        // Hawking with no goods on the shelf is refused with the item toast and starts no
        // cooldown.
        Assert.True(toast(PromptCont.item_not));
        Assert.Equal(0, buildVo.jiaomaiTime);

        Play.click(plot1);
        Play.click(shop + "btn_staff");
        create(1);
        // Good 1 is made and given 5 s to finish, so there is stock to hawk.
        Engine.Tick(5);
        List<G_CustomerVo> ary = gm.configManager.getCustomerVoAry(1, gm.parkVo.fc).GetRange(0, 3);
        // Three customers are sent in through the same event the recruit screen posts.
        EventBus.Instance().post(new BaseEvent(GameEvent.Heroxz_complete, new XZheroObj(ary)));
        Play.click(shop + "btn_base");
        Play.click(shop + "baseCtn/addCtn/AddItem1/btn_start");
        // Hawking closes the shop view, the toast reports 3 customers, and each customer's current
        // need is now aimed at target 201.
        Assert.False(SceneTool.isViewShow());
        Assert.True(toast("叫卖吸引了3位顾客"));
        Assert.All(ary, c => Assert.Equal(201, c.xqVoAry[c.xqIndex].targetId));
        Assert.NotEqual(0, buildVo.jiaomaiTime);

        // Moving jiaomaiTime back by a full jiaomaiCD makes the cooldown already over, and one
        // tick clears it to 0.
        buildVo.jiaomaiTime -= GameManager.jiaomaiCD;
        Engine.Tick(1);
        Assert.Equal(0, buildVo.jiaomaiTime);
    }

    [Fact]
    public void placedStaffAndBuildingSkillsSetProductionTimeAndPrice()
    {
        GameManager gm = begin(Play.newDir(), 1000);
        // Staff 30101 joins the park here so place can choose it later.
        gm.addStaff(gm.configManager.getStaffVo(30101), 0);
        G_BuildVo buildVo = openShop(gm, 10101);
        Assert.Equal(10101, buildVo.staffIdAry[0]);
        Assert.Contains("res [10101]", Engine.Show(shop + "staffCtn/YGListItem1/img_head"));
        // With 10101 in the slot, building 1 gets a production factor of 95.
        Assert.Equal(95, GameManager.staffBuySp[1]);

        create(1);
        // The 5 s good cut by 5% is 4.75 s, which ends as 4.
        Assert.Equal(4, buildVo.itemAry[0].time);//熟能生巧：5秒缩短5%
        Assert.Equal("20", Play.text(shop + "shelfCtn/ShopItem0/img_gold/Text"));

        place(30101);
        Assert.False(GameManager.staffBuySp.ContainsKey(1));
        // Putting 30101 in the slot removes the speed factor and adds a sale bonus of 3, raising
        // the price from 20 to 23.
        Assert.Equal(3, GameManager.staffSale[1]);
        Assert.Equal("23", Play.text(shop + "shelfCtn/ShopItem0/img_gold/Text"));

        // place(0) empties the slot, and the price goes back to 20.
        place(0);
        Assert.Equal(0, buildVo.staffIdAry[0]);
        Assert.Equal("20", Play.text(shop + "shelfCtn/ShopItem0/img_gold/Text"));
    }

    [Fact]
    public void goodIsMadeOnAFreeShelfWithGoldAndIsReadyAtItsEnd()
    {
        string dir = Play.newDir();
        GameManager gm = begin(dir, 1000);
        G_BuildVo buildVo = openShop(gm, 10101);
        long gold = gm.parkVo.getGold();

        gm.parkVo.setGold(0);
        create(1);
        Assert.True(toast(PromptCont.gold_not));
        // With 0 gold nothing is made and the shelf stays empty.
        Assert.Empty(buildVo.itemAry);

        gm.parkVo.setGold(gold);
        create(1);
        create(1);
        // Two goods cost 10 gold in all, 5 each.
        Assert.Equal(gold - 10, gm.parkVo.getGold());
        create(1);
        // A third good is refused when both shelves are full.
        Assert.True(toast(PromptCont.huojia_not));
        Assert.Equal(2, buildVo.itemAry.Count);

        // Goods are made one after another: the first is ready after 5 s and the second after 10
        // s. "x2" is the quantity of a finished good.
        Engine.Tick(5);
        Assert.True(buildVo.itemAry[0].isCreateSucc);
        Assert.False(buildVo.itemAry[1].isCreateSucc);
        Assert.Contains("x2", Engine.Show(shop + "shelfCtn/ShopItem0"));
        Engine.Tick(5);
        Assert.True(buildVo.itemAry[1].isCreateSucc);

        Play.start(dir);
        // After a restart both finished goods are still on the shelves.
        Assert.Equal(2, GameManager.Instance().getBuildVo(1).itemAry.FindAll(vo => vo.isCreateSucc).Count);
    }

    [Fact]
    public void upgradesRaiseLevelSeatsAndShelvesOnTheScreen()
    {
        GameManager gm = begin(Play.newDir(), 5000);
        G_BuildVo buildVo = openShop(gm, 10101);
        Play.click(shop + "btn_base");
        // Upgrades are clicked until level 3, with at most 20 taps so the loop always ends.
        for (int i = 0; i < 20 && buildVo.levelVo.build_level < 3; i++)
        {
            Play.click(shop + "baseCtn/BaseListItem1/btn_up");
        }
        Assert.Equal("Lv：3", Play.text(shop + "baseCtn/BaseListItem1/expCtn/txt_lv"));
        // The mark counter shows 0 used of 1 allowed.
        Assert.Equal("0/1", Play.text(shop + "baseCtn/BaseListItem3/bjCtn/Text"));
        // Level 3 opens a second staff slot.
        Assert.True(Engine.Find(shop + "staffCtn/YGListItem2").activeSelf);

        // One shelf upgrade raises the shelves to 3, and three goods then fit.
        Play.click(shop + "baseCtn/BaseListItem3/btn_up");
        Assert.Equal(3, buildVo.huojiaVo.shelves_num);
        Assert.Equal("当前：可放置3个货物", Play.text(shop + "baseCtn/BaseListItem3/lvCtn/txt_cur"));
        Play.click(shop + "btn_staff");
        create(1);
        create(1);
        create(1);
        Assert.Equal(3, buildVo.itemAry.Count);
    }

    [Fact]
    public void aDungeonAtLevelFiveHasBothItsSpecialSkills()
    {
        GameManager gm = begin(Play.newDir(), 100000);
        // Building 9, the dungeon, exists from the start, so nothing is built here.
        G_BuildVo buildVo = gm.getBuildVo(9);
        Play.click("GameView/mainCtn/buildCtn/Build9");
        Play.click(shop + "btn_base");
        Assert.Equal("20_2", GameManager.deBuffMap[9]);//瘴气
        // Before levelling, the dungeon has its debuff but no monster attack bonus. Level 5 adds a
        // bonus of 3 and keeps the debuff.
        Assert.False(GameManager.monsterAddAtk.ContainsKey(9));
        for (int i = 0; i < 50 && buildVo.levelVo.build_level < 5; i++)
        {
            Play.click(shop + "baseCtn/BaseListItem1/btn_up");
        }
        Assert.Equal(5, buildVo.levelVo.build_level);
        Assert.Equal(3, GameManager.monsterAddAtk[9]);//凶猛
        Assert.Equal("20_2", GameManager.deBuffMap[9]);
    }

    [Fact]
    public void markedGoodIsRequeuedWhenSoldOutAndMarksAreLimited()
    {
        GameManager gm = begin(Play.newDir(), 5000);
        G_BuildVo buildVo = openShop(gm, 10101);
        create(1);
        create(1);
        // Ten seconds finishes both goods.
        Engine.Tick(10);
        Play.click(shop + "btn_base");
        // The shop is raised to level 2 before the goods are marked.
        for (int i = 0; i < 20 && buildVo.levelVo.build_level < 2; i++)
        {
            Play.click(shop + "baseCtn/BaseListItem1/btn_up");
        }
        Play.click(shop + "shelfCtn/ShopItem0");
        Play.click(shop + "infoCtn/img_xh");
        Assert.Equal(1, buildVo.itemAry[0].bj);
        Assert.Equal("1/1", Play.text(shop + "baseCtn/BaseListItem3/bjCtn/Text"));
        Play.click(shop + "shelfCtn/ShopItem1");
        Play.click(shop + "infoCtn/img_xh");
        // The second mark is refused because the one allowed mark is in use.
        Assert.True(toast(PromptCont.bj_not));

        //顾客买光标记的货物：同一员工重新生产一份，带着标记
        Play.click(shop + "btn_close");
        G_ItemVo marked = buildVo.itemAry[0];
        G_ItemVo plain = buildVo.itemAry[1];
        // The sale is priced for the marked good's whole quantity, since the customer takes all of
        // it.
        int price = marked.getSaleGold(1, buildVo.buildingVo.build_cost) * marked.num;
        long gold = gm.parkVo.getGold();
        CustomerTests.arrive(2, marked.itemVo.ID, marked.num, 300);
        Engine.Tick(30);
        Assert.Equal(2, buildVo.itemAry.Count);
        // The unmarked good moves to the front, and a new good carrying the mark is made at the
        // end.
        Assert.Same(plain, buildVo.itemAry[0]);
        Assert.Equal(1, buildVo.itemAry[1].bj);
        // Gold rises by the sale and falls by the 5 gold the new good cost to make.
        Assert.Equal(gold + price - 5, gm.parkVo.getGold());
    }

    [Fact]
    public void aGoodOnTheShelfShowsItsInfoAndIsRemoved()
    {
        GameManager gm = begin(Play.newDir(), 1000);
        G_BuildVo buildVo = openShop(gm, 10101);
        create(1);
        Engine.Tick(5);
        Play.click(shop + "shelfCtn/ShopItem0");
        Play.click(shop + "infoCtn/img_info");
        // The info tip shows the good's name with its level, 1.
        Assert.Contains(buildVo.itemAry[0].itemVo.item_name + "(等级 1)", Play.text("GameView/tips/Text"));
        Play.click(shop + "shelfCtn/ShopItem0");
        Play.click(shop + "infoCtn/img_del");
        Assert.Empty(buildVo.itemAry);
        Assert.DoesNotContain("x2", Engine.Show(shop + "shelfCtn"));
    }

    [Fact]
    public void lootIsBuriedInTheLootTabAndRemovedFromItsSlot()
    {
        GameManager gm = begin(Play.newDir(), 1000);
        G_BuildVo buildVo = gm.getBuildVo(9);
        Play.click("GameView/mainCtn/buildCtn/Build9");
        Play.click(shop + "btn_diao");
        // The loot tab has its own slot and selection dialog, reached through the item argument of
        // place.
        place(20001, "diaoluoCtn/YGListItem");
        Assert.Equal(20001, buildVo.dlStaffId);
        Play.click(shop + "diaoluoCtn/YGListItem/GameObject/CreateItem1");
        Assert.Single(buildVo.dlAry);
        // Burying loot costs gold.
        Assert.True(gm.parkVo.getGold() < 1000);
        Play.click(shop + "diaoluoCtn/Image/dlListCtn/CreateItem1");
        Play.click(shop + "infoCtn/img_del");
        Assert.Empty(buildVo.dlAry);
    }

    [Fact]
    public void removalByLevelKeepsHigherLevelsAndGoodsInTheMaking()
    {
        GameManager gm = begin(Play.newDir(), 1000);
        G_BuildVo buildVo = openShop(gm, 10101);
        create(1);
        create(1);
        Engine.Tick(10);
        G_ItemVo high = buildVo.itemAry[1];
        // The second good is raised to level 2 so the level filter has something to keep.
        high.levelVo = gm.configManager.getItemLvVo(2);

        Play.click(shop + "btn_base");
        Play.click(shop + "baseCtn/BaseListItem3/bjCtn/del");
        Assert.Equal("移除所有", Play.text(shop + "delCtn/delCtn/img_ctn/Text"));
        // The left arrow changes the filter from removing everything to level 1 and below, so only
        // the level-1 good goes.
        Play.click(shop + "delCtn/delCtn/img_ctn/img_left");
        Assert.Equal("等级1以下", Play.text(shop + "delCtn/delCtn/img_ctn/Text"));
        Play.click(shop + "delCtn/delCtn/btn_ok");
        Assert.Equal(new[] { high }, buildVo.itemAry.ToArray());

        Play.click(shop + "btn_staff");
        // A good still being made survives "remove all", while the finished level-2 good is
        // removed.
        create(1);
        G_ItemVo making = buildVo.itemAry[1];
        Play.click(shop + "btn_base");
        Play.click(shop + "baseCtn/BaseListItem3/bjCtn/del");
        Play.click(shop + "delCtn/delCtn/btn_ok");
        Assert.Equal(new[] { making }, buildVo.itemAry.ToArray());
    }
}
