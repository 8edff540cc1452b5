/*
 * Follows customers from recruitment to leaving: buying goods, the rich customer buying out a
 * shop, fights in the dungeon, levelling up, stamina, and the park's capacity. arrive builds one
 * customer with a single need and posts it through the same event the selection screen uses. It
 * then runs two guide steps, waits and talks, so the customer is free to reach its target, and
 * BuildingTests also calls it. shop builds plot 1 and writes the staff ID straight into the slot.
 * monster and loot put finished entries into building 9, so a fight has something to use.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class CustomerTests
{
    const string Zhao = "GameView/Canvas/Panel/Bottom/btn_zhao";
    const string Hero = "GameView/sceneUI/CustomerSelView(Clone)/Canvas/Panel/ctn/HeroItem";

    /** 新游戏：看完开场三句和村长的对话 */
    static GameManager begin()
    {
        Play.start(Play.newDir());
        for (int i = 0; i < 3; i++)
        {
            Play.click("GameView/btn_yd");
        }
        talk();
        return GameManager.Instance();
    }

    static void talk()
    {
        // Up to 10 dialogue lines, half a second apart.
        for (int i = 0; i < 10 && TaskTool.duihuaDialog.isShow; i++)
        {
            Play.click("GameView/topCanvas/duihua");
            Engine.Tick(0.5f);
        }
    }

    static void recruit()
    {
        Play.click(Zhao);
        Engine.Tick(1);
        // Heroes 1 and 2 are picked, then hero 3 after a tick. The final wait lets the chosen
        // customers walk in.
        Play.find(Hero + "1").GetComponent<XZHeroItem>().onSelected();
        Play.find(Hero + "2").GetComponent<XZHeroItem>().onSelected();
        Engine.Tick(1);
        Play.find(Hero + "3").GetComponent<XZHeroItem>().onSelected();
        Engine.Tick(2);
    }

    /** 一位只有一个需求的顾客如选人界面那样送进园区；引导过了挡着进商店的"黑森林养怪" */
    internal static G_CustomerVo arrive(int xqType, int targetId, int num, int gold, bool isFuhao = false)
    {
        GameManager gm = GameManager.Instance();
        G_CustomerVo c = gm.configManager.getCustomerVoAry(1, 1)[0];
        if (isFuhao)
        {
            c.customerVo.ID = CustomerType.fuhao;
            c.customerVo.skeleton = CustomerType.fuhao;
        }
        Customer_needVo needVo = gm.configManager.getNeedVo(xqType);
        XQVo xq = new XQVo();
        xq.type = xqType;
        xq.icon = needVo.need_icon;
        xq.jzId = needVo.need_building;
        xq.num = num;
        xq.targetId = targetId;
        // Six need slots with only the first one filled. Tests check that slot 0 is null once the
        // need is met.
        c.xqVoAry = new XQVo[6];
        c.xqVoAry[0] = xq;
        c.gold = gold;
        EventBus.Instance().post(new BaseEvent(GameEvent.Heroxz_complete, new XZheroObj(new List<G_CustomerVo> { c })));
        TaskTool.doYdTask(2, 0);
        TaskTool.doYdTask(3, 1);
        // 5.5 s lets the customer walk to its target before the rest of the test ticks.
        Engine.Tick(5.5f);
        talk();
        return c;
    }

    static G_BuildVo shop(GameManager gm, int staffId)
    {
        // 1000 gold minus the 200 the build costs leaves the 800 the tests start from.
        gm.parkVo.setGold(1000);
        Play.click("GameView/mainCtn/buildCtn/Build1");
        Play.click("GameView/Canvas/Panel/CreateBuildDialog/btn_ok");
        G_BuildVo b = gm.getBuildVo(1);
        // The staff ID is written straight into the slot, skipping the selection dialog.
        b.staffIdAry[0] = staffId;
        return b;
    }

    /** 黑森林里一只已养好的怪物 */
    static G_MonsterVo monster(GameManager gm, G_BuildVo b)
    {
        b.staffIdAry[0] = 20901;
        G_MonsterVo m = G_MonsterVo.createItem(gm.getStaffVo(20901).skillAry[0], 20901, 9);
        // A time of 0 and isCreateSucc mark the monster as already raised.
        m.time = 0;
        m.isCreateSucc = true;
        m.monsterId = 99;
        b.monsterAry.Add(m);
        return m;
    }

    /** 黑森林里一份战利品 */
    static G_ItemVo loot(GameManager gm, G_BuildVo b)
    {
        G_ItemVo vo = ready(G_ItemVo.createItem(gm.getStaffVo(20001).skillAry[0], 20001, 9));
        b.dlAry.Add(vo);
        return vo;
    }

    static G_ItemVo ready(G_ItemVo vo)
    {
        // Zero time plus isCreateSucc makes a good ready to sell at once.
        vo.time = 0;
        vo.isCreateSucc = true;
        return vo;
    }

    [Fact]
    public void recruitThreeCustomersWhoWalkOntoTheMap()
    {
        GameManager gm = begin();
        recruit();
        Assert.Equal(3, gm.customerAry.Count);
        // Splitting on the clone name gives one piece more than the number of role items.
        Assert.Equal(3, Engine.Show("GameView/mainCtn/roleCtn").Split("RoleItem(Clone)").Length - 1);
        // Recruiting uses one stamina point from the cap of 4 and starts the recovery timer.
        Assert.Equal(3, gm.parkVo.tl_num);
        Assert.NotEqual(0, gm.parkVo.tl_time);
        Assert.Equal("3/4", Play.text(Zhao + "/Text"));
        // Three customers are in, out of a capacity of 9.
        Assert.Equal("3/9", Play.text("GameView/img_gk/Text"));
    }

    [Fact]
    public void aCustomerBuysAReadyGoodAndPaysGoldAndExp()
    {
        GameManager gm = begin();
        G_BuildVo b = shop(gm, 10101);
        Assert.Equal(800, gm.parkVo.getGold());
        G_ItemVo item = ready(G_ItemVo.createItem(gm.getStaffVo(10101).skillAry[0], 10101, 1));
        b.itemAry.Add(item);
        int price = item.getSaleGold(1, b.buildingVo.build_cost);
        int exp = item.getSaleExp();
        G_CustomerVo c = arrive(2, item.itemVo.ID, 1, 300);
        long exp0 = gm.parkVo.exp;
        Engine.Tick(30);
        Assert.Equal(800 + price, gm.parkVo.getGold());
        Assert.Equal(exp0 + exp, gm.parkVo.exp);
        Assert.Equal(300 - price, c.gold);
        Assert.Null(c.xqVoAry[0]);
        // A fresh good holds 2, and the customer buys one, paying the price out of its 300 gold.
        Assert.Equal(1, item.num);
    }

    [Fact]
    public void theRichCustomerBuysOutAShopAndPaysItsGoldAndFame()
    {
        GameManager gm = begin();
        G_BuildVo b = shop(gm, 10101);
        G_ItemVo item = ready(G_ItemVo.createItem(gm.getStaffVo(10101).skillAry[0], 10101, 1));
        item.num = 40;
        b.itemAry.Add(item);
        b.itemAry.Add(ready(G_ItemVo.createItem(gm.getStaffVo(10101).skillAry[0], 10101, 1)));
        // The rich customer buys all 42 units: 40 in the first good and 2 in the fresh second one.
        int gold = item.getSaleGold(1, b.buildingVo.build_cost) * 42;
        int exp = item.getSaleExp() * 42;
        // Earning task 103 is given to check the gold counted from these sales.
        G_TaskCondVo earn = MenuTests.ranTask(103);//赚取金币：每堆只算它自己的金币
        gm.taskVo.accept = 1;
        gm.taskVo.hard = 1000;
        arrive(2, item.itemVo.ID, 1, 100000, true);
        long exp0 = gm.parkVo.exp;
        arrive(2, item.itemVo.ID, 1, 100000, true);//第二位富豪同时在园里，出店后各走各的
        Engine.Tick(30);
        Assert.Empty(b.itemAry);
        Assert.Equal(800 + gold, gm.parkVo.getGold());
        Assert.Equal(exp0 + exp, gm.parkVo.exp);
        // The task counts exactly the sale gold, not the gold that both rich customers carry.
        Assert.Equal(gold, earn.num);
        Engine.Tick(10);
        // After leaving the shop, both rich customers leave the park.
        Assert.Empty(gm.customerAry);
    }

    [Fact]
    public void aSaleWhileTheShopIsOpenIsAnsweredByItsScreen()
    {
        GameManager gm = begin();
        G_BuildVo b = shop(gm, 10101);
        G_ItemVo item = ready(G_ItemVo.createItem(gm.getStaffVo(10101).skillAry[0], 10101, 1));
        b.itemAry.Add(item);
        int price = item.getSaleGold(1, b.buildingVo.build_cost);
        Play.click("GameView/mainCtn/buildCtn/Build1");
        G_CustomerVo c = arrive(2, item.itemVo.ID, 1, 300);
        Engine.Tick(30);
        // The sale goes through while the shop view stays open.
        Assert.True(SceneTool.isViewShow(SceneTool.ShopView + "_1"));
        Assert.Equal(800 + price, gm.parkVo.getGold());
        Assert.Equal(1, item.num);
        Assert.Null(c.xqVoAry[0]);
    }

    [Fact]
    public void aCustomerWithoutGoldLeavesWithoutBuying()
    {
        GameManager gm = begin();
        G_BuildVo b = shop(gm, 10101);
        G_ItemVo item = ready(G_ItemVo.createItem(gm.getStaffVo(10101).skillAry[0], 10101, 1));
        b.itemAry.Add(item);
        Play.click("GameView/mainCtn/buildCtn/Build1");
        G_CustomerVo c = arrive(2, item.itemVo.ID, 1, 0);
        Engine.Tick(20);
        // With no gold the customer is set to leave after 20 s and is gone by 80 s, and both gold
        // and stock are unchanged.
        Assert.True(c.isReadLeave);
        Engine.Tick(60);
        Assert.DoesNotContain(c, gm.customerAry);
        Assert.Equal(800, gm.parkVo.getGold());
        Assert.Equal(2, item.num);
    }

    [Fact]
    public void aFightInTheDungeonKillsAMonsterAndDropsLoot()
    {
        GameManager gm = begin();
        G_BuildVo b = gm.getBuildVo(9);
        G_MonsterVo m = monster(gm, b);
        G_ItemVo dl = loot(gm, b);
        int lootNum = dl.num;
        G_CustomerVo c = arrive(1, 0, 1, 300);
        long exp0 = gm.parkVo.exp;
        Engine.Tick(35);
        // The fight brings the monster count to 4, takes some loot and pays at least the exp of
        // both.
        Assert.Equal(4, m.num);
        Assert.True(dl.num < lootNum);
        Assert.True(gm.parkVo.exp >= exp0 + m.getSaleExp() + dl.getSaleExp());
        Assert.True(c.hp < c.levelVo.hp);
        // The customer no longer holds a monster position in the dungeon.
        Assert.DoesNotContain(c.customerId, b.guaiPosAry);
        Assert.Null(c.xqVoAry[0]);
    }

    [Fact]
    public void aFightWithTheDungeonOpenEndsOnItsScreen()
    {
        GameManager gm = begin();
        G_BuildVo b = gm.getBuildVo(9);
        G_MonsterVo m = monster(gm, b);
        G_ItemVo dl = loot(gm, b);
        int lootNum = dl.num;
        Play.click("GameView/mainCtn/buildCtn/Build9");
        G_CustomerVo c = arrive(1, 0, 1, 300);
        Engine.Tick(35);
        Assert.True(SceneTool.isViewShow(SceneTool.ShopView + "_9"));
        Assert.Equal(4, m.num);
        Assert.True(dl.num < lootNum);
        Assert.True(c.hp < c.levelVo.hp);
        Assert.Null(c.xqVoAry[0]);
    }

    [Fact]
    public void aCustomerWhoWantsHoneyAfterAFightInTheMiasmaKeepsHisMana()
    {
        GameManager gm = begin();
        shop(gm, 10101);
        monster(gm, gm.getBuildVo(9));
        GameManager.deBuffMap[9] = "100_2";//瘴气：这次必中
        G_CustomerVo c = arrive(1, 0, 1, 300);
        Engine.Tick(35);
        // After a fight under the certain miasma, a honey need (type 2) is left and fl is above 0.
        Assert.Contains(c.xqVoAry, xq => xq != null && xq.type == 2);
        Assert.True(c.fl > 0);
    }

    [Fact]
    public void enoughExpLevelsThePlayerUp()
    {
        GameManager gm = begin();
        // Exp is set to exactly what level 1 needs, so one update raises the player to level 2.
        gm.parkVo.exp = gm.configManager.getLvNeedExp(GameType.type_playerlv, 1);
        EventBus.Instance().post(new BaseEvent(GameEvent.Update_base));
        Engine.Tick(0.5f);
        talk();
        Assert.Equal(2, gm.parkVo.curLv);
        Assert.Equal("2", Play.text("GameView/topCanvas/top/lvCtn/Image/txt_lv"));
        // Level 2 raises the customer cap to 12, gives 20 diamonds and 8 stamina, and unlocks
        // building 10.
        Assert.Equal(12, gm.parkVo.gk_max);
        Assert.Equal(20, gm.parkVo.zuan);
        Assert.Equal(8, gm.parkVo.tl_num);
        Assert.NotNull(gm.getBuildVo(10));
        Assert.Equal("2", Play.text("GameView/upgradeDialog/txt_lv"));
    }

    [Fact]
    public void staminaRunsOutIsBoughtWithDiamondsAndComesBackWithTime()
    {
        GameManager gm = begin();
        gm.parkVo.tl_num = 0;
        gm.parkVo.tl_time = GameTool.GetTimeStamp();
        Engine.Tick(1.1f);
        // With zero stamina the button shows the countdown, a second or less into its 10 minutes.
        Assert.Contains(Play.text(Zhao + "/Text"), new[] { "10:00", "09:59" });
        Play.click(Zhao);
        Assert.Equal("体力购买", Play.text("GameView/tlzsDialog/txt_title"));
        Play.click("GameView/tlzsDialog/btn_zuan");
        // With no diamonds the purchase is refused with the diamond toast.
        Assert.Contains(PromptCont.zuan_not, Engine.Show("GameView/topCanvas"));
        Assert.Equal(0, gm.parkVo.tl_num);

        gm.parkVo.zuan = 150;
        Play.click(Zhao);
        Play.click("GameView/tlzsDialog/btn_zuan");
        // Buying stamina costs 100 of the 150 diamonds and fills it to the cap of 4.
        Assert.Equal(4, gm.parkVo.tl_num);
        Assert.Equal(50, gm.parkVo.zuan);
        Assert.Equal("4/4", Play.text(Zhao + "/Text"));

        gm.parkVo.tl_num = 2;
        // One full interval ago gives exactly one point back, and the timer keeps running below
        // the cap.
        gm.parkVo.tl_time = GameTool.GetTimeStamp() - GameManager.tl_hfjg;
        Engine.Tick(1.1f);
        Assert.Equal(3, gm.parkVo.tl_num);
        Assert.NotEqual(0, gm.parkVo.tl_time);
    }

    [Fact]
    public void aFullParkTakesNoMoreCustomers()
    {
        GameManager gm = begin();
        // The park is filled to gk_max, so tapping the recruit button shows the capacity toast and
        // no selection view.
        while (gm.customerAry.Count < gm.parkVo.gk_max)
        {
            gm.customerAry.Add(gm.configManager.getCustomerVoAry(1, 1)[0]);
        }
        Play.click(Zhao);
        Assert.Contains(PromptCont.gk_not, Engine.Show("GameView/topCanvas"));
        Assert.False(SceneTool.isViewShow(SceneTool.CustomerSelView));
    }
}
