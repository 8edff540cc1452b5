/*
 * Checks chests: one opened directly with ChestTool, task chests that unlock over time, the water
 * chest salvaged up to three times a day, staff draws bounded by all_number, and the guide's wood
 * chest. startAt writes a player level into the save and restarts, so that level is in force from
 * startup. tapThrough taps the reward view until it closes, reading each new tile's name and
 * number from the Engine.Show dump.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class ChestTests
{
    const string chestView = "GameView/sceneUI/ChestView(Clone)";
    const string chestItem = "GameView/sceneUI/MenuView(Clone)/taskCtn/chestCtn/gameObj(Clone)";

    static GameManager gm { get { return GameManager.Instance(); } }

    /** 一下一下点开宝箱界面直到它关上，点的是最新飞出的格子（格子不接点击，交给面板）；返回各格子的文字 */
    static List<string> tapThrough()
    {
        List<string> tiles = new List<string>();
        Play.click(chestView + "/Canvas/Panel");
        // At most 10 rounds, so a view that never closes fails the final assertion.
        for (int i = 0; i < 10 && Engine.Find(chestView).activeInHierarchy; i++)
        {
            Engine.Tick(1);
            // Splitting the dump on the tile name puts the newest tile in the last piece. The
            // regex takes its quoted txt_name and txt_num texts, and the two are joined together
            // as one entry.
            string[] shown = Engine.Show(chestView + "/Canvas/Panel").Split("gameObj(Clone)");
            Match tile = Regex.Match(shown[shown.Length - 1], "txt_name \"(.*)\"[\\s\\S]*?txt_num \"(.*)\"");
            if (shown.Length > 1 && tile.Success)
            {
                tiles.Add(tile.Groups[1].Value + tile.Groups[2].Value);
            }
            // When a tile is on screen the tile path is clicked, and otherwise the panel.
            if (shown.Length > 1)
            {
                Play.click(chestView + "/Canvas/Panel/gameObj(Clone)");
            }
            else
            {
                Play.click(chestView + "/Canvas/Panel");
            }
            // Tapping through rewards must never open the staff info dialog.
            Assert.False(Engine.Find("GameView/ygInfoDialog").activeSelf);
        }
        Assert.False(Engine.Find(chestView).activeInHierarchy);
        return tiles;
    }

    static GameView startAt(int lv)
    {
        string dir = Play.newDir();
        Play.start(dir);
        gm.parkVo.curLv = lv;
        gm.parkVo.lvDHComplete = lv;
        gm.localManager.saveParkData(gm.parkVo);
        return Play.start(dir);
    }

    [Fact]
    public void openingAChestAddsItsGoldAndStaffAndShowsThemTileByTile()
    {
        startAt(4);
        Dictionary<string, int> had = new Dictionary<string, int>();
        // Skill points are recorded by staff name before opening, so newly gained points can be
        // told apart.
        gm.staffAry.ForEach(vo => had[vo.staffVo.staff_name] = vo.getSkillNum());
        ChestTool.openChest(gm.configManager.getChestVoById(1002));
        Engine.Frame();
        List<string> tiles = tapThrough();
        // The first tile is gold, and its amount equals the whole balance, so the balance held
        // nothing before.
        Assert.Equal("金币+" + gm.parkVo.getGold(), tiles[0]);
        Assert.InRange(gm.parkVo.getGold(), 1440, 1760);
        Assert.InRange(tiles.Count, 2, 3);
        int added = 0;
        foreach (G_StaffVo vo in gm.staffAry)
        {
            int before = had.ContainsKey(vo.staffVo.staff_name) ? had[vo.staffVo.staff_name] : 0;
            if (vo.getSkillNum() != before)
            {
                Assert.Contains(vo.staffVo.staff_name + "技能点+" + (vo.getSkillNum() - before), tiles);
                added++;
            }
        }
        // Each tile after the gold one stands for one staff member whose skill points changed.
        Assert.Equal(tiles.Count - 1, added);
        LocalManager saved = new LocalManager();
        saved.ReadData();
        // A fresh LocalManager reads the save and finds every staff member stored.
        Assert.Equal(gm.staffAry.Count, saved.getStaffData().Count);
    }

    [Fact]
    public void aWonTaskChestUnlocksInTimeAndOpensWithATapWhenReady()
    {
        string dir = Play.newDir();
        Play.start(dir);
        G_ChestVo won = new G_ChestVo();
        won.time = GameTool.GetTimeStamp();
        won.chestVo = gm.configManager.getChestVoById(1002);
        gm.chestVoAry.Add(won);
        Play.click("GameView/Canvas/Panel/Bottom/btn_menu");
        // A won chest is locked and shows a 30-minute unlock time.
        Assert.Equal("解锁需30:00", Play.text(chestItem + "/Text"));
        Play.click(chestItem);
        // Tapping starts the unlock (state 1), and the timer has counted down at most one second.
        Engine.Tick(1.1f);
        Assert.Equal(1, gm.chestVoAry[0].state);
        Assert.Contains(Play.text(chestItem + "/Text"), new[] { "30:00", "29:59" });

        // 半小时后：GameView 标记可以打开；存档里还是解锁中，重开时一样可以打开
        gm.chestVoAry[0].time -= 1800;
        // The earlier start time is saved, so a restart also finds the chest ready.
        gm.localManager.saveChestData(gm.chestVoAry);
        Engine.Tick(1.1f);
        Assert.Equal("打开", Play.text(chestItem + "/Text"));
        Play.start(dir);
        // After the reload the chest is in state 2, ready to open.
        Assert.Equal(2, gm.chestVoAry[0].state);
        Play.click("GameView/Canvas/Panel/Bottom/btn_menu");
        Assert.Equal("打开", Play.text(chestItem + "/Text"));
        Play.click(chestItem);
        // Opening removes the chest from the list, and a restart shows that was saved.
        Assert.Empty(gm.chestVoAry);
        Assert.True(tapThrough().Count >= 2);
        Play.start(dir);
        Assert.Empty(gm.chestVoAry);
    }

    [Fact]
    public void theWaterChestIsSalvagedWaitedForAndOpenedThreeTimesADay()
    {
        startAt(4);
        GameObject shui = Play.find("GameView/shuixiang");
        float y = shui.transform.localPosition.y;
        Engine.Tick(1.1f);
        // Before salvage the water chest shows its rescue label.
        Assert.Equal("救命", Play.text("GameView/shuixiang/txt_time"));
        long gold = 0;
        // Three rounds count mfBxCount down from 3 to 0.
        for (int n = 3; n > 0; n--)
        {
            Assert.Equal(n, gm.parkVo.mfBxCount);
            shui.GetComponent<ShuiBX>().openBx();
            Engine.Frame();
            Assert.Equal("打捞", Play.text("GameView/bxDialog/btn_ok/Text"));
            // The first confirm salvages a chest (shuiBXId), whose chest_icon decides the sprite.
            // The second confirm closes the dialog.
            Play.click("GameView/bxDialog/btn_ok");
            ChestVo drawn = gm.configManager.getChestVoById(gm.parkVo.shuiBXId);
            Assert.Equal("shui_" + drawn.chest_icon, shui.GetComponent<SpriteRenderer>().sprite.name);
            Assert.Equal("确定", Play.text("GameView/bxDialog/btn_ok/Text"));
            Play.click("GameView/bxDialog/btn_ok");
            Assert.False(BaseDialog.isViewAllShow());

            // free_timer is in minutes, so moving the start back by that many seconds makes the
            // wait already over.
            gm.parkVo.shuiBXTime -= drawn.free_timer * 60;
            Engine.Tick(2.1f);
            Assert.Equal("已解锁", Play.text("GameView/shuixiang/txt_time"));
            shui.GetComponent<ShuiBX>().openBx();
            Engine.Frame();
            Assert.Equal("打开", Play.text("GameView/bxDialog/btn_ok/Text"));
            Play.click("GameView/bxDialog/btn_ok");
            Assert.Equal(n - 1, gm.parkVo.mfBxCount);
            // Opening takes one from the daily count, clears shuiBXId and pays gold.
            Assert.Equal(0, gm.parkVo.shuiBXId);
            Assert.True(gm.parkVo.getGold() > gold);
            gold = gm.parkVo.getGold();
            tapThrough();
        }
        // With no chests left, the water chest is hidden and the save holds 0.
        Assert.False(shui.activeSelf);
        LocalManager saved = new LocalManager();
        saved.ReadData();
        Assert.Equal(0, saved.getParkData().mfBxCount);

        // 第二天回到游戏：又有3个，宝箱回到水里
        gm.parkVo.openTime3 -= 86400;
        Engine.Pause(true);
        Engine.Pause(false);
        Assert.Equal(3, gm.parkVo.mfBxCount);
        Assert.True(shui.activeSelf);
        Assert.Equal(y, shui.transform.localPosition.y);//上下浮动从水面重新开始
    }

    [Fact]
    public void staffCountsStayWithinAllNumberAndOwnedStaffGetSkillPoints()
    {
        startAt(5);
        ChestVo gold = gm.configManager.getChestVoById(1003);
        for (int seed = 0; seed < 30; seed++)
        {
            // Seeds 0 to 29 make each draw repeatable.
            Random.InitState(seed);
            // The staff list is cleared so every drawn staff member is new.
            gm.staffAry.Clear();
            ChestTool.openChest(gold);
            // Counts are indexed by quality, which runs from 1 to 3.
            int[] num = new int[4];
            int[] skill = new int[4];
            foreach (G_StaffVo vo in gm.staffAry)
            {
                num[vo.staffVo.quality]++;
                skill[vo.staffVo.quality] += vo.getSkillNum();
                Assert.True(vo.getSkillNum() >= 1);
            }
            Assert.InRange(num[1], 1, 2);
            Assert.Equal(1, num[2]);
            Assert.InRange(num[1] + num[2] + num[3], 2, gold.all_number);
            // Each quality-3 staff member gets 6 or 7 skill points.
            Assert.InRange(skill[3], num[3] * 6, num[3] * 7);
            Assert.InRange(skill[1], 9, 11);
            Assert.InRange(skill[2], 8, 9);
        }

        // 已有的员工只加技能点
        startAt(1);
        int count = gm.staffAry.Count;
        int had = gm.getStaffVo(10101).getSkillNum();
        ChestTool.openChest(gm.configManager.getChestVoById(1001));
        Assert.Equal(count, gm.staffAry.Count);
        // An owned staff member gets 6 or 7 more points and the staff count does not change.
        Assert.InRange(gm.getStaffVo(10101).getSkillNum(), had + 6, had + 7);
    }

    [Fact]
    public void theGuideGivesAWoodChestAndItsFirstOpeningTheBee()
    {
        startAt(1);
        // Guide task 3 is rebuilt with every condition done except the one with condition_id 27.
        G_TaskVo guide = new G_TaskVo();
        guide.taskVo = gm.configManager.getTaskVo(3);
        guide.accept = 1;
        foreach (string id in guide.taskVo.done_con)
        {
            G_TaskCondVo cond = new G_TaskCondVo();
            cond.taskCondVo = gm.configManager.getTaskCondVo(int.Parse(id));
            cond.state = cond.taskCondVo.condition_id == 27 ? 0 : 1;
            guide.taskCondVoAry.Add(cond);
        }
        gm.taskVo = guide;
        // Finishing condition 27 gives wood chest 1001 in locked state 0 and moves the guide on to
        // condition 28.
        TaskTool.doYdTask(27, 10);
        Assert.Equal(1001, gm.chestVoAry[0].chestVo.ID);
        Assert.Equal(0, gm.chestVoAry[0].state);
        Assert.Equal(28, gm.taskVo.taskCondVoAry[0].taskCondVo.condition_id);

        gm.parkVo.curLv = 4;
        int had = gm.getStaffVo(10101).getSkillNum();
        ChestTool.openChest(gm.chestVoAry[0].chestVo);
        // At level 4 the first opening gives 10101 exactly 6 points and moves the guide to task 5.
        Assert.Equal(had + 6, gm.getStaffVo(10101).getSkillNum());
        Assert.Equal(5, gm.taskVo.taskVo.ID);
    }
}
