/*
 * Tests the menu's task panel, the staff panel and the guide dialogue. ranTask replaces the
 * current task with a one-condition task, so each test can target any condition id. counts accepts
 * that task, fires events through TaskTool, and checks that only events matching the drawn targets
 * add to num. The string constants are scene paths read through Play.text, Play.click and shown.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class MenuTests
{
    const string menu = "GameView/sceneUI/MenuView(Clone)/";
    const string task = menu + "taskCtn/";
    const string change = task + "changeTaskDialog/Panel/ctn/";
    const string info = "GameView/ygInfoDialog/";
    const string toast = "GameView/topCanvas/Prompt(Clone)/Text";
    const string duihua = "GameView/topCanvas/duihua";

    // 当前任务换成只有一个条件的随机任务（条件的目标由 createTask 抽取）
    internal static G_TaskCondVo ranTask(int condId, int isTime = 0)
    {
        GameManager gm = GameManager.Instance();
        G_TaskVo t = new G_TaskVo();
        // Config task 101 serves as the template; its done_con is replaced with the single
        // condition id before createTask builds the conditions.
        t.taskVo = gm.configManager.getTaskVo(101);
        t.taskVo.done_con = new[] { condId + "" };
        t.createTask(0);
        t.isTimeTask = isTime;
        gm.taskVo = t;
        return t.taskCondVoAry[0];
    }

    /// <summary>
    /// Unlike Play.find, this returns false for a missing or inactive object instead of throwing,
    /// so tests can assert that something is hidden.
    /// </summary>
    static bool shown(string path)
    {
        GameObject go = Engine.Find(path);
        return go != null && go.activeInHierarchy;
    }

    [Fact]
    public void randomTaskIsAcceptedAdvancedAndClaimed()
    {
        Play.start(Play.newDir());
        GameManager gm = GameManager.Instance();
        ranTask(103, 1);
        int chestId = gm.taskVo.chestId;
        Play.click("GameView/img_task");
        // At level 1 the goal for condition 103 is 330, the same value getTotal(1, 0) returns
        // below.
        Assert.Equal("赚取330金币(0/330)", Play.text(task + "txt_desc"));
        Assert.Equal("奖励：声望+30," + gm.configManager.getChestVoById(chestId).chest_name, Play.text(task + "txt_reward"));
        Assert.Equal("限时任务 01:00:00", Play.text(task + "txt_time"));

        Play.click(task + "btn_accept");
        Assert.Equal(1, gm.taskVo.accept);
        Assert.StartsWith("剩余时间", Play.text(task + "txt_time"));
        // Each call adds 200, so the first call gives 200/330 and the second reaches 400, which
        // completes the task and sets accept to 3.
        TaskTool.dobuyTask(-1, -1, 0, 0, 1, 200, 1);
        Assert.Equal("赚取330金币(200/330)", Play.text(task + "txt_desc"));
        TaskTool.dobuyTask(-1, -1, 0, 0, 1, 200, 1);
        Assert.Equal(3, gm.taskVo.accept);
        Assert.Equal("任务已完成", Play.text(task + "txt_time"));

        // Claiming gives 30 exp and exactly one chest with the promised id, then draws a new task
        // with a chest, and accept back at 0.
        Play.click(task + "btn_get");
        Assert.Equal(30, gm.parkVo.exp);
        Assert.Equal(chestId, Assert.Single(gm.chestVoAry).chestVo.ID);
        Assert.NotEqual(0, gm.taskVo.chestId);
        Assert.True(gm.taskVo.accept == 0 && shown(task + "btn_accept"));

        Play.click(menu + "btn_close");
        Assert.False(shown(menu));
        Assert.True(shown("GameView/img_task") && shown("GameView/img_gk"));
    }

    [Fact]
    public void randomTaskIsChangedFreeThenForDiamonds()
    {
        Play.start(Play.newDir());
        GameManager gm = GameManager.Instance();
        ranTask(103);
        Play.click("GameView/img_task");
        Play.click(task + "btn_change");
        // The first change is free, and it starts the free-change cooldown by setting
        // freeTaskChange_time.
        Assert.Equal("免费更换", Play.text(change + "btn_change/Text"));
        Play.click(change + "btn_change");
        Assert.NotEqual(101, gm.taskVo.taskVo.ID);
        Assert.NotEqual(0, gm.parkVo.freeTaskChange_time);

        int id = gm.taskVo.taskVo.ID;
        // Moving the clock back 3630 seconds leaves the cooldown still running, so the next change
        // costs 20 diamonds and shows the remaining time.
        gm.parkVo.freeTaskChange_time -= 3630;
        Play.click(task + "btn_change");
        Assert.Equal("20", Play.text(change + "btn_change/Text"));
        Assert.StartsWith("距离下次免费还有6时59分", Play.text(change + "txt_desc"));
        // With no diamonds the task stays the same and the not-enough-diamonds prompt appears.
        Play.click(change + "btn_change");
        Assert.Equal(id, gm.taskVo.taskVo.ID);
        Assert.Equal(PromptCont.zuan_not, Play.text(toast));

        // With 25 diamonds, a paid change costs 20 and leaves 5.
        gm.parkVo.zuan = 25;
        Play.click(task + "btn_change");
        Play.click(change + "btn_change");
        Assert.NotEqual(id, gm.taskVo.taskVo.ID);
        Assert.Equal(5, gm.parkVo.zuan);
    }

    [Fact]
    public void timedTaskFailsAndFreeChangeComesBackWhenTheirClocksRunOut()
    {
        Play.start(Play.newDir());
        GameManager gm = GameManager.Instance();
        G_TaskCondVo cond = ranTask(102, 1);
        Play.click("GameView/img_task");
        Play.click(task + "btn_accept");
        TaskTool.dobuyTask(-1, -1, 0, 0, 3, 0, 1);
        // With taskCD minus 2 seconds gone, the task is still running after a tick; 2 more seconds
        // make it fail (accept 2) and show the fail prompt.
        gm.taskVo.time -= GameManager.taskCD - 2;
        Engine.Tick(1f);
        Assert.Equal(1, gm.taskVo.accept);
        gm.taskVo.time -= 2;
        Engine.Tick(1f);
        Assert.Equal(2, gm.taskVo.accept);
        Assert.Equal(PromptCont.task_fail, Play.text(toast));
        Assert.Equal("任务时间到，请重新开启", Play.text(task + "txt_time"));
        // Accepting again restarts the timer and resets the condition's progress to 0.
        Play.click(task + "btn_accept");
        Assert.Equal(1, gm.taskVo.accept);
        Assert.Equal(0, cond.num);
        Assert.StartsWith("剩余时间 ", Play.text(task + "txt_time"));

        // freeTaskChange_time goes back to 0 only after the full freeCD has passed, and after that
        // the change is free again.
        gm.parkVo.freeTaskChange_time = GameTool.GetTimeStamp() - GameManager.freeCD + 2;
        Engine.Tick(1f);
        Assert.NotEqual(0, gm.parkVo.freeTaskChange_time);
        gm.parkVo.freeTaskChange_time -= 2;
        Engine.Tick(1f);
        Assert.Equal(0, gm.parkVo.freeTaskChange_time);
        Play.click(task + "btn_change");
        Assert.Equal("免费更换", Play.text(change + "btn_change/Text"));
    }

    [Fact]
    public void taskTotalsFollowLevelAndDifficultyAndDrawnTargetsFillTheText()
    {
        Play.start(Play.newDir());
        G_TaskCondVo cond = ranTask(103);
        // These pin how the goal grows with level and difficulty: 330 at level 1 with difficulty
        // 0, and 900 at level 10 with difficulty 50.
        Assert.Equal(330, cond.getTotal(1, 0));
        Assert.Equal(900, cond.getTotal(10, 50));
        // For every condition id from 101 to 133, the drawn targets must fill each placeholder in
        // the description.
        for (int id = 101; id <= 133; id++)
        {
            Assert.DoesNotContain("{", ranTask(id).getDesc(1));
        }
    }

    // 抽出的目标才计数：匹配的事件加到 num，不匹配的(miss)不加
    static void counts(int condId, int want, Action<G_TaskCondVo> hit, Action<G_TaskCondVo> miss = null)
    {
        G_TaskCondVo c = ranTask(condId);
        // Accept is set to 1 because events don't count for a task that is not accepted, as the
        // check at the end of the next test shows.
        GameManager.Instance().taskVo.accept = 1;
        if (miss != null)
        {
            // The miss runs first, so if it counted, num would end above want and the check would
            // fail.
            miss(c);
        }
        hit(c);
        Assert.True(c.num == want, "cond " + condId + ": " + c.num);
    }

    /// <summary>
    /// Parses entry i of a drawn target list, such as the job id drawn into jobAry.
    /// </summary>
    static int n(List<string> ary, int i = 0)
    {
        return int.Parse(ary[i]);
    }

    /// <summary>
    /// Fires a purchase event with the given job, race, need, building and money; the count
    /// argument is always 2.
    /// </summary>
    static void buy(int job, int race, int need, int build = 0, int money = 50)
    {
        TaskTool.dobuyTask(job, race, 0, need, 2, money, build);
    }

    static void kill(int job, int race, int monster)
    {
        TaskTool.doMonsterTask(job, race, monster, 7, 1);
    }

    [Fact]
    public void eachTaskTypeCountsOnlyItsTargets()
    {
        Play.start(Play.newDir());
        // Each line picks a condition, fires a non-matching event if one is given, then a matching
        // one, and states the num expected afterward. Counts come out as 2 from buy's fixed count
        // and 50 from its default money.
        counts(101, 2, c => buy(0, 0, n(c.xqAry)), c => buy(0, 0, 1));
        counts(102, 2, c => buy(0, 0, 0));
        counts(103, 50, c => buy(0, 0, 0));
        counts(110, 50, c => buy(0, 0, n(c.xqAry)), c => buy(0, 0, 1));
        counts(107, 2, c => buy(n(c.jobAry), 0, 0), c => buy(0, 0, 0));
        counts(108, 2, c => buy(0, n(c.raceAry), 0), c => buy(0, 0, 0));
        counts(111, 50, c => buy(n(c.jobAry), 0, 0), c => buy(0, 0, 0));
        counts(112, 50, c => buy(0, n(c.raceAry), 0), c => buy(0, 0, 0));
        counts(120, 30, c => buy(n(c.jobAry, 1), 0, 0, 0, 20), c => buy(n(c.jobAry), 0, 0));
        counts(121, 0, c => buy(0, n(c.raceAry, 1), 0, 0, 80), c => buy(0, n(c.raceAry), 0));
        counts(109, 50, c => buy(0, 0, 0, n(c.buildAry)), c => buy(0, 0, 0, 9));
        counts(123, 2, c => buy(0, n(c.raceAry), 0), c => buy(0, 0, 0));
        counts(125, 50, c => buy(0, n(c.raceAry), 0), c => buy(0, 0, 0));
        counts(114, 7, c => kill(0, 0, 0));
        counts(104, 1, c => kill(0, 0, n(c.monsterAry)), c => kill(0, 0, 1));
        counts(115, 1, c => kill(n(c.jobAry), 0, n(c.monsterAry)), c => kill(0, 0, n(c.monsterAry)));
        counts(129, 1, c => kill(0, n(c.raceAry), n(c.monsterAry)), c => kill(0, n(c.raceAry), 1));
        counts(127, 1, c => kill(0, n(c.raceAry), n(c.monsterAry)), c => kill(0, 0, n(c.monsterAry)));
        counts(105, 1, c => kill(0, 0, 0));
        counts(106, 2, c => TaskTool.doZhanlipTask(2, 0));
        counts(116, 2, c => TaskTool.doZhanlipTask(2, n(c.itemAry)), c => TaskTool.doZhanlipTask(2, 1));
        counts(117, 40, c => TaskTool.doHpTask(40));
        counts(122, 1, c => TaskTool.doTeTask(TaskType.type_26, 1, 0, 500));
        counts(118, 1, c => TaskTool.doTeTask(TaskType.type_27, 1, n(c.xqAry), 0), c => TaskTool.doTeTask(TaskType.type_27, 1, 1, 0));
        counts(119, 1, c => TaskTool.doTeTask(TaskType.type_28, 1, 0, 50), c => TaskTool.doTeTask(TaskType.type_28, 1, 0, 150));

        // A new task that is not accepted ignores the purchase, so num stays 0.
        G_TaskCondVo done = ranTask(102);
        buy(0, 0, 0);
        Assert.Equal(0, done.num);
        GameManager.Instance().taskVo.accept = 1;
        // Once accepted, a purchase with a count of 99 is expected to leave num at 11 and complete
        // the task (accept 3).
        TaskTool.dobuyTask(0, 0, 0, 0, 99, 0, 0);
        Assert.Equal(11, done.num);
        Assert.Equal(3, GameManager.Instance().taskVo.accept);
    }

    [Fact]
    public void staffSkillIsUpgradedWithPointsBoughtForDiamonds()
    {
        Play.start(Play.newDir());
        GameManager gm = GameManager.Instance();
        gm.parkVo.zuan = 100;
        gm.parkVo.setGold(1000);
        Play.click("GameView/Canvas/Panel/Bottom/btn_menu");
        Play.click(menu + "sToggleGroup/tab1");
        Assert.False(shown(task));
        Play.click(menu + "staffCtn/grid/gameObj(Clone)");
        Assert.Equal("小蜜蜂<size=25>(蜂蜜小铺)</size>", Play.text(info + "txt_name"));
        // Buying two skill points through the diamond dialog costs 20 diamonds in all, so 100
        // drops to 80.
        for (int i = 0; i < 2; i++)
        {
            Play.click(info + "btn_addSkillCtn/btn_addSkill");
            Play.click(info + "zuanshiDialog/btn_ok");
        }
        Assert.Equal(80, gm.parkVo.zuan);
        Assert.Equal("剩余技能点：2", Play.text(info + "txt_skillNum"));

        // Holding the up button for 0.8 seconds, rather than one click, spends both points. The
        // skill reaches level 2, 20 gold is spent, the staff member gets 20 exp, and the no-points
        // prompt shows.
        GameObject up = Play.find(info + "skillUpItemAry[0]/btn_up");
        Engine.PointerDown(up);
        Engine.Tick(0.8f);
        Engine.PointerUp(up);
        G_StaffVo staff = gm.getStaffVo(10101);
        Assert.Equal(2, staff.skillAry[0].levelVo.skill_level);
        Assert.Equal(980, gm.parkVo.getGold());
        Assert.Equal(20, staff.exp);
        Assert.Equal("剩余技能点：0", Play.text(info + "txt_skillNum"));
        Assert.Equal(PromptCont.skill_not, Play.text(toast));
    }

    [Fact]
    public void notHiredStaffIsBoughtForDiamonds()
    {
        Play.start(Play.newDir());
        GameManager gm = GameManager.Instance();
        // Level 2 makes a second staff member available for hire in grid2.
        gm.parkVo.curLv = 2;
        gm.parkVo.zuan = 200;
        Play.click("GameView/Canvas/Panel/Bottom/btn_menu");
        Play.click(menu + "sToggleGroup/tab1");
        Assert.Equal("熊猫掌柜", Play.text(menu + "staffCtn/grid2/gameObj(Clone)/txt_name"));
        Play.click(menu + "staffCtn/grid2/gameObj(Clone)");
        Assert.Equal("雇佣费用 150", Play.text(info + "btn_buy/Text"));
        Assert.False(shown(info + "btn_reset"));
        // Hiring costs 150 diamonds (200 down to 50) and sets the staff level to 1. It closes the
        // info dialog and moves the staff member to the hired grid, where the reset button
        // appears.
        Play.click(info + "btn_buy");
        Assert.Equal(50, gm.parkVo.zuan);
        Assert.Equal(1, gm.getStaffVo(20101).levelVo.level);
        Assert.False(shown(info));
        Assert.Contains("熊猫掌柜", Engine.Show(menu + "staffCtn/grid"));
        Assert.DoesNotContain("熊猫掌柜", Engine.Show(menu + "staffCtn/grid2"));
        Play.click(menu + "staffCtn/grid/gameObj(Clone)");
        Assert.True(shown(info + "btn_reset"));
    }

    [Fact]
    public void guideStepsFromItsFirstTaskToTheSecondThroughADialogue()
    {
        GameView view = Play.start(Play.newDir());
        GameManager gm = GameManager.Instance();
        for (int i = 0; i < 3; i++)
        {
            Play.click("GameView/btn_yd");
        }
        Assert.Equal("欢迎来到森林集市，我是村长猫头鹰。", Play.text(duihua + "/txt_content"));
        // The intro dialogue takes three clicks to finish; the pointing hand then shows.
        Play.click(duihua);
        Play.click(duihua);
        Assert.Equal("黑喂狗", Play.text(duihua + "/txt_name"));
        Play.click(duihua);
        Assert.False(shown(duihua));
        Assert.True(shown("GameView/topCanvas/img_shou"));

        // Finishing guide task 1 moves the guide to task 2 and gives 10 exp; after 5.1 seconds the
        // next dialogue opens on its own.
        TaskTool.doYdTask(1, 3, view);
        Assert.Equal(2, gm.taskVo.taskVo.ID);
        Assert.Equal(10, gm.parkVo.exp);
        Engine.Tick(5.1f);
        Assert.Equal("冒险者都往黑森林跑，可那里一只怪物都没有。", Play.text(duihua + "/txt_content"));
        Play.click(duihua);
        Play.click(duihua);
        Assert.False(shown(duihua));
        Assert.True(shown("GameView/mainCtn/buildCtn/Build9/img_yd"));

        // Shows the level-up dialogue for level 2; one click finishes it and records lvDHComplete
        // as 2.
        gm.parkVo.curLv = 2;
        TaskTool.showLvDH();
        Play.click(duihua);
        Assert.Equal(2, gm.parkVo.lvDHComplete);

        // Builds guide task 17 with condition 30 by hand and marks it accepted. Finishing it
        // switches to a task of misson_type 2, hides the hand and shows the task icon.
        G_TaskVo last = new G_TaskVo();
        last.taskVo = gm.configManager.getTaskVo(17);
        last.accept = 1;
        last.taskCondVoAry.Add(new G_TaskCondVo());
        last.taskCondVoAry[0].taskCondVo = gm.configManager.getTaskCondVo(30);
        gm.taskVo = last;
        TaskTool.doYdTask(30);
        Assert.Equal(2, gm.taskVo.taskVo.misson_type);
        Assert.False(shown("GameView/topCanvas/img_shou"));
        Assert.True(shown("GameView/img_task/Image"));
    }
}
