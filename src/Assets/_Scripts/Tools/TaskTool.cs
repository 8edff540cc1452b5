/*
 * Tracks progress on the single current task held by GameManager and drives an on-screen pointer,
 * shouRect. The do*Task methods act only while the task has accept == 1 and misson_type != 1. They
 * add to the first condition's num according to its condition type, clamp num and set accept to 3
 * once it reaches getTotal, then save through localManager and post Task_update. doYdTask serves
 * tasks with misson_type <= 1: it marks conditions by condition_id and, once all are finished,
 * grants exp and installs the following task. showYdTask decides, per page and tab, where shouRect
 * goes or which building gets a Show_Build_YD event, and records its arguments in static fields so
 * doYdTask can show the pointer again later. shouRect and duihuaDialog must be assigned before any
 * show or hide call.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

public class TaskTool
{
    /// <summary>
    /// Page name from the most recent showYdTask call. doYdTask reads it, and so does its delayed
    /// lambda when that lambda runs, to show the pointer again without the caller passing the page.
    /// </summary>
    private static string pageName;
    /// <summary>
    /// Building from the most recent showYdTask call; null unless the caller passed one. The
    /// shopView branches of showYdTask dereference it.
    /// </summary>
    private static G_BuildVo g_BuildVo;
    /// <summary>
    /// Tab name from the most recent showYdTask call, compared against "staff", "diao", "base" and
    /// "task" in showYdTask.
    /// </summary>
    private static string tabName;
    /// <summary>
    /// Pointer that showYD activates, positions and bobs, and that hideYD deactivates. Both
    /// dereference it, so it has to be set externally first.
    /// </summary>
    public static RectTransform shouRect;
    /// <summary>
    /// Dialog that showLvDH and showYdTask open with a ParamVo holding a dialog id in paramInt and
    /// the tag "lvDH" or "ydDH" in paramStr.
    /// </summary>
    public static DuihuaDialog duihuaDialog;

    /// <summary>
    /// Credits a purchase or sale event to the current task. num is used as a count and money as an
    /// amount, and which one is added depends on the condition type. For most job or race based
    /// types, a job or race of -1 matches any entry. Only the first condition in taskCondVoAry is
    /// ever updated here.
    /// </summary>
    public static void dobuyTask(int job, int race, int itemId, int needId, int num, int money, int buildId)
    {
        ParkVo parkVo = GameManager.Instance().parkVo;
        G_TaskVo taskVo = GameManager.Instance().taskVo;
        // Leaves finished tasks (accept != 1) and tasks with misson_type 1 unchanged, and skips
        // the save and the event below. misson_type 1 tasks are handled by doYdTask instead.
        if (taskVo.accept != 1 || taskVo.taskVo.misson_type == 1)
        {
            return;
        }
        // Indexing [0] requires at least one condition. Any further conditions in the list are
        // ignored by all the do*Task methods.
        G_TaskCondVo taskCondVo = taskVo.taskCondVoAry[0];
        if (taskCondVo.taskCondVo.condition == TaskType.type_2 || taskCondVo.taskCondVo.condition == TaskType.type_6)
        {
            // The id lists hold strings, so needId is turned into a string before IndexOf. For
            // example, needId 305 matches an entry "305" but no numeric lookup is done.
            if (taskCondVo.xqAry.IndexOf(needId + "") != -1)
            {
                taskCondVo.num += num;
            }
        }
        else if (taskCondVo.taskCondVo.condition == TaskType.type_3)
        {
            taskCondVo.num += num;
        }
        else if (taskCondVo.taskCondVo.condition == TaskType.type_4)
        {
            // type_4 adds the money amount unconditionally, with no id filter.
            taskCondVo.num += money;
        }
        else if (taskCondVo.taskCondVo.condition == TaskType.type_5)
        {
            if (taskCondVo.xqAry.IndexOf(needId + "") != -1)
            {
                taskCondVo.num += money;
            }
        }
        else if (taskCondVo.taskCondVo.condition == TaskType.type_7 || taskCondVo.taskCondVo.condition == TaskType.type_14)
        {
            // Either the job is listed in jobAry or the caller passed -1, which counts for every
            // job.
            if (taskCondVo.jobAry.IndexOf(job + "") != -1 || job == -1)
            {
                taskCondVo.num += num;
            }
        }
        else if (taskCondVo.taskCondVo.condition == TaskType.type_8 || taskCondVo.taskCondVo.condition == TaskType.type_15)
        {
            if (taskCondVo.raceAry.IndexOf(race + "") != -1 || race == -1)
            {
                taskCondVo.num += num;
            }
        }
        else if (taskCondVo.taskCondVo.condition == TaskType.type_9 || taskCondVo.taskCondVo.condition == TaskType.type_16)
        {
            if (taskCondVo.jobAry.IndexOf(job + "") != -1 || job == -1)
            {
                taskCondVo.num += money;
            }
        }
        else if (taskCondVo.taskCondVo.condition == TaskType.type_10 || taskCondVo.taskCondVo.condition == TaskType.type_17)
        {
            // Logs race and money for every type_10 and type_17 event.
            Debug.Log(race + "," + money);
            if (taskCondVo.raceAry.IndexOf(race + "") != -1 || race == -1)
            {
                taskCondVo.num += money;
            }
        }
        else if (taskCondVo.taskCondVo.condition == TaskType.type_11)
        {
            // type_11 compares against exactly the first two jobAry entries: a match on [0] adds
            // money, and a match on [1] subtracts it with a floor of 0. When [0] does not match,
            // jobAry needs a second entry. A job of -1 always takes the adding branch, because it
            // is tested first. Example: num 30, money 50, job equal to jobAry[1] gives 30 - 50 =
            // -20, which is floored to 0.
            if (taskCondVo.jobAry[0] == job + "" || job == -1)
            {
                taskCondVo.num += money;
            }
            else
            if (taskCondVo.jobAry[1] == job + "" || job == -1)
            {
                taskCondVo.num -= money;
                if (taskCondVo.num <= 0)
                {
                    taskCondVo.num = 0;
                }

            }
        }
        else if (taskCondVo.taskCondVo.condition == TaskType.type_12)
        {
            // Same add and subtract scheme as type_11, keyed on raceAry[0] and raceAry[1] instead
            // of jobs.
            if (taskCondVo.raceAry[0] == race + "" || race == -1)
            {
                taskCondVo.num += money;
            }
            else
            if (taskCondVo.raceAry[1] == race + "" || race == -1)
            {
                taskCondVo.num -= money;
                if (taskCondVo.num <= 0)
                {
                    taskCondVo.num = 0;
                }

            }
        }
        else if (taskCondVo.taskCondVo.condition == TaskType.type_13)
        {
            // type_13 counts money only when buildId is listed in buildAry. There is no -1
            // wildcard here.
            if (taskCondVo.buildAry.IndexOf(buildId + "") != -1)
            {
                taskCondVo.num += money;
            }
        }
        else if (taskCondVo.taskCondVo.condition >= TaskType.type_29 && taskCondVo.taskCondVo.condition <= TaskType.type_31)
        {
            if (taskCondVo.raceAry.IndexOf(race + "") != -1 || race == -1)
            {
                taskCondVo.num += num;
            }
        }
        else if (taskCondVo.taskCondVo.condition >= TaskType.type_32 && taskCondVo.taskCondVo.condition <= TaskType.type_34)
        {
            if (taskCondVo.raceAry.IndexOf(race + "") != -1 || race == -1)
            {
                taskCondVo.num += money;
            }
        }
        // Runs even when no branch above matched. getTotal takes the park's current level and the
        // task's hard value. Example: total 100, num 90 and an event adding 25 gives 115, which is
        // clamped to 100; accept becomes 3, so later calls return at the guard.
        if (taskCondVo.num >= taskCondVo.getTotal(parkVo.curLv, taskVo.hard))
        {
            AudioMgr.instance.playSound("audio/qt/taskcomplete");
            taskCondVo.num = taskCondVo.getTotal(parkVo.curLv, taskVo.hard);
            taskVo.accept = 3;
            taskVo.time = 0;
        }

        // Every call that passes the guard saves and posts Task_update, even when num did not
        // change.
        GameManager.Instance().localManager.saveTaskData(taskVo);
        EventBus.Instance().post(new BaseEvent(GameEvent.Task_update, null));
    }

    /// <summary>
    /// Adds hp to the current task only when its first condition is type_24, then applies the same
    /// completion, save and event steps as dobuyTask.
    /// </summary>
    public static void doHpTask(int hp)
    {
        ParkVo parkVo = GameManager.Instance().parkVo;
        G_TaskVo taskVo = GameManager.Instance().taskVo;
        if (taskVo.accept != 1 || taskVo.taskVo.misson_type == 1)
        {
            return;
        }
        G_TaskCondVo taskCondVo = taskVo.taskCondVoAry[0];
        if (taskCondVo.taskCondVo.condition == TaskType.type_24)
        {
            taskCondVo.num += hp;
        }

        if (taskCondVo.num >= taskCondVo.getTotal(parkVo.curLv, taskVo.hard))
        {
            AudioMgr.instance.playSound("audio/qt/taskcomplete");
            taskCondVo.num = taskCondVo.getTotal(parkVo.curLv, taskVo.hard);
            taskVo.accept = 3;
            taskVo.time = 0;
        }

        GameManager.Instance().localManager.saveTaskData(taskVo);
        EventBus.Instance().post(new BaseEvent(GameEvent.Task_update, null));
    }

    /// <summary>
    /// type_22 counts every baonum. type_23 counts only when baoId appears, as a string, in
    /// itemAry. Other types only run the completion check.
    /// </summary>
    public static void doZhanlipTask(int baonum, int baoId)
    {
        ParkVo parkVo = GameManager.Instance().parkVo;
        G_TaskVo taskVo = GameManager.Instance().taskVo;
        if (taskVo.accept != 1 || taskVo.taskVo.misson_type == 1)
        {
            return;
        }
        G_TaskCondVo taskCondVo = taskVo.taskCondVoAry[0];
        if (taskCondVo.taskCondVo.condition == TaskType.type_22)
        {
            taskCondVo.num += baonum;
        }
        else if (taskCondVo.taskCondVo.condition == TaskType.type_23)
        {
            if (taskCondVo.itemAry.IndexOf(baoId + "") != -1)
            {
                taskCondVo.num += baonum;
            }
        }

        if (taskCondVo.num >= taskCondVo.getTotal(parkVo.curLv, taskVo.hard))
        {
            AudioMgr.instance.playSound("audio/qt/taskcomplete");
            taskCondVo.num = taskCondVo.getTotal(parkVo.curLv, taskVo.hard);
            taskVo.accept = 3;
            taskVo.time = 0;
        }


        GameManager.Instance().localManager.saveTaskData(taskVo);
        EventBus.Instance().post(new BaseEvent(GameEvent.Task_update, null));
    }


    /// <summary>
    /// Credits a monster event. type_18 adds exp, and types 19–21 and 35–37 add num only when the
    /// monster id, plus the job or race where required, is listed. Unlike dobuyTask, -1 is not a
    /// wildcard here.
    /// </summary>
    public static void doMonsterTask(int job, int race, int monsterId, int exp, int num)
    {
        ParkVo parkVo = GameManager.Instance().parkVo;
        G_TaskVo taskVo = GameManager.Instance().taskVo;
        if (taskVo.accept != 1 || taskVo.taskVo.misson_type == 1)
        {
            return;
        }
        G_TaskCondVo taskCondVo = taskVo.taskCondVoAry[0];
        if (taskCondVo.taskCondVo.condition == TaskType.type_18)
        {
            taskCondVo.num += exp;
        }
        else if (taskCondVo.taskCondVo.condition == TaskType.type_19)
        {
            if (taskCondVo.monsterAry.IndexOf(monsterId + "") != -1)
            {
                taskCondVo.num += num;
            }
        }
        else if (taskCondVo.taskCondVo.condition == TaskType.type_20)
        {
            // Both filters must match: the job in jobAry and the monster in monsterAry.
            if (taskCondVo.jobAry.IndexOf(job + "") != -1)
            {
                if (taskCondVo.monsterAry.IndexOf(monsterId + "") != -1)
                {
                    taskCondVo.num += num;
                }
            }
        }
        else if (taskCondVo.taskCondVo.condition == TaskType.type_21)
        {
            if (taskCondVo.raceAry.IndexOf(race + "") != -1)
            {
                if (taskCondVo.monsterAry.IndexOf(monsterId + "") != -1)
                {
                    taskCondVo.num += num;
                }
            }
        }
        else if (taskCondVo.taskCondVo.condition == TaskType.type_25)
        {
            // type_25 adds exactly one per call, ignoring the num argument.
            taskCondVo.num++;
        }
        else if (taskCondVo.taskCondVo.condition >= TaskType.type_35 && taskCondVo.taskCondVo.condition <= TaskType.type_37)
        {
            if (taskCondVo.raceAry.IndexOf(race + "") != -1)
            {
                if (taskCondVo.monsterAry.IndexOf(monsterId + "") != -1)
                {
                    taskCondVo.num += num;
                }
            }
        }
        if (taskCondVo.num >= taskCondVo.getTotal(parkVo.curLv, taskVo.hard))
        {
            AudioMgr.instance.playSound("audio/qt/taskcomplete");
            taskCondVo.num = taskCondVo.getTotal(parkVo.curLv, taskVo.hard);
            taskVo.accept = 3;
            taskVo.time = 0;

        }

        GameManager.Instance().localManager.saveTaskData(taskVo);
        EventBus.Instance().post(new BaseEvent(GameEvent.Task_update, null));
    }

    /// <summary>
    /// Counts only when the caller's type equals the first condition's type. For non-matching
    /// types, only the completion check, save and event run.
    /// </summary>
    public static void doTeTask(int type, int num, int needId, int xdGold)
    {
        ParkVo parkVo = GameManager.Instance().parkVo;
        G_TaskVo taskVo = GameManager.Instance().taskVo;
        if (taskVo.accept != 1 || taskVo.taskVo.misson_type == 1)
        {
            return;
        }
        G_TaskCondVo taskCondVo = taskVo.taskCondVoAry[0];
        if (taskCondVo.taskCondVo.condition == type)
        {
            if (type == TaskType.type_26)
            {
                taskCondVo.num += num;
            }
            else if (type == TaskType.type_27)
            {
                if (taskCondVo.xqAry.IndexOf(needId + "") != -1)
                {
                    taskCondVo.num += num;
                }
            }
            else if (type == TaskType.type_28)
            {
                // The event counts only when xdGold is below 100; for example 99 counts and 100
                // does not.
                if (xdGold < 100)
                {
                    taskCondVo.num += num;
                }
            }
        }
        if (taskCondVo.num >= taskCondVo.getTotal(parkVo.curLv, taskVo.hard))
        {
            AudioMgr.instance.playSound("audio/qt/taskcomplete");
            taskCondVo.num = taskCondVo.getTotal(parkVo.curLv, taskVo.hard);
            taskVo.accept = 3;
            taskVo.time = 0;
        }

        GameManager.Instance().localManager.saveTaskData(taskVo);
        EventBus.Instance().post(new BaseEvent(GameEvent.Task_update, null));
    }

    /// <summary>
    /// Advances tasks with misson_type &lt;= 1. Conditions are matched on condition_id against
    /// type, and every unfinished condition (state 0) with that id is updated, not only the first.
    /// monoBehaviour is dereferenced only when a newly installed task begins with condition_id 2.
    /// </summary>
    public static void doYdTask(int type, int num = 0, MonoBehaviour monoBehaviour = null)
    {

        G_TaskVo taskVo = GameManager.Instance().taskVo;
        if (taskVo.accept != 1 || taskVo.taskVo.misson_type > 1)
        {
            return;
        }
        for (int i = 0; i < taskVo.taskCondVoAry.Count; i++)
        {
            if (taskVo.taskCondVoAry[i].state == 0 && taskVo.taskCondVoAry[i].taskCondVo.condition_id == type)
            {
                // Single-step ids: one matching call finishes the condition, regardless of num.
                if (type == 2 || type == 5 || type == 6 || type == 9 || type == 10 || type == 11 || type == 12 || type == 13 || type == 15 || type == 16 || type == 18 || type == 19 || type == 20 || type == 21 || type == 23 || type == 28 || type == 30)
                {
                    taskVo.taskCondVoAry[i].state = 1;
                }
                else if (type == 1 || type == 3 || type == 4 || type == 7 || type == 8 || type == 14 || type == 17 || type == 22 || type == 24 || type == 25 || type == 26 || type == 27 || type == 29)
                {
                    taskVo.taskCondVoAry[i].num += num;
                    // id 4 uses a fixed threshold of 2 instead of the configured baseVal.
                    if (type == 4)
                    {
                        if (taskVo.taskCondVoAry[i].num >= 2)
                        {
                            taskVo.taskCondVoAry[i].state = 1;
                        }
                    }
                    else if (taskVo.taskCondVoAry[i].num >= taskVo.taskCondVoAry[i].taskCondVo.baseVal)
                    {
                        taskVo.taskCondVoAry[i].state = 1;
                    }
                }

                // Saved after each matching condition, so partial progress persists even if a
                // later step throws.
                GameManager.Instance().localManager.saveTaskData(taskVo);
                // Shows guidance again for the next step. The call is skipped when the matched
                // condition is the last in the list and has just finished, because the completion
                // block below then shows guidance for the new task. Through showYdTask this can
                // re-enter doYdTask.
                if (!(i == taskVo.taskCondVoAry.Count - 1 && taskVo.taskCondVoAry[i].state == 1))
                {
                    showYdTask(taskVo, pageName, g_BuildVo, tabName);
                }
            }
        }
        // A nested doYdTask reached through showYdTask may already have finished this task and
        // installed another one. This check stops the outer call from granting the reward or
        // building a successor a second time.
        if (GameManager.Instance().taskVo != taskVo)
        {
            return;
        }
        // The task finishes only when no condition has state 0. An empty condition list also
        // counts as finished.
        bool isAllFinished = true;
        for (int i = 0; i < taskVo.taskCondVoAry.Count; i++)
        {
            if (taskVo.taskCondVoAry[i].state == 0)
            {
                isAllFinished = false;
            }
        }
        if (isAllFinished)
        {
            AudioMgr.instance.playSound("audio/qt/taskcomplete");
            GameManager gameManager = GameManager.Instance();
            // The task's reward exp goes straight onto the park, and Update_base tells listeners
            // to refresh.
            gameManager.parkVo.exp += taskVo.getExp();
            EventBus.Instance().post(new BaseEvent(GameEvent.Update_base, null));
            TaskVo taskVo2;
            ConfigManager configManager = gameManager.configManager;
            // When the finished task's first condition_id is 27, a chest is added: config chest
            // 1001, timestamped now, appended to the chest list, and the list is saved.
            if (taskVo.taskCondVoAry[0].taskCondVo.condition_id == 27)
            {
                ChestVo chestVo = configManager.getChestVoById(1001);
                G_ChestVo g_ChestVo = new G_ChestVo();
                g_ChestVo.time = GameTool.GetTimeStamp();
                g_ChestVo.chestVo = chestVo;
                gameManager.chestVoAry.Add(g_ChestVo);

                gameManager.localManager.saveChestData(gameManager.chestVoAry);
            }
            // Looks up the following task from config using the finished task's ID. A null result
            // means there is no further task of this kind.
            taskVo2 = configManager.getYDTaskVo(taskVo.taskVo.ID);
            G_TaskVo g_TaskVo = new G_TaskVo();
            g_TaskVo.taskVo = taskVo2;
            // The new task starts accepted, with one fresh G_TaskCondVo per done_con entry. Each
            // entry is parsed with int.Parse, which throws on non-numeric text.
            if (taskVo2 != null)
            {
                g_TaskVo.accept = 1;
                for (int k = 0; k < taskVo2.done_con.Length; k++)
                {
                    G_TaskCondVo g_TaskCondVo = new G_TaskCondVo();
                    g_TaskCondVo.taskCondVo = configManager.getTaskCondVo(int.Parse(taskVo2.done_con[k]));
                    g_TaskVo.taskCondVoAry.Add(g_TaskCondVo);
                }
            }
            else
            {
                // Without a following task, guidance is hidden, a random task for the current
                // level is created through getRanTaskVo and createTask(0), and YD_COMPLETE is
                // posted. accept is left to createTask.
                hideYD();
                //应该是进到日常任务了
                g_TaskVo.taskVo = configManager.getRanTaskVo(GameManager.Instance().parkVo.curLv, 0);
                g_TaskVo.createTask(0);
                EventBus.Instance().post(new BaseEvent(GameEvent.YD_COMPLETE, null));
            }
            // The new task replaces the current one and is saved before any guidance is shown, so
            // the guard check at the top of showYdTask sees the new task's misson_type.
            GameManager.Instance().taskVo = g_TaskVo;
            GameManager.Instance().localManager.saveTaskData(g_TaskVo);
            if (g_TaskVo.accept == 1)
            {
                // A new task that starts with condition_id 2 shows its guidance after a 5 second
                // delay, using a coroutine on monoBehaviour. Any other new task shows its guidance
                // at once.
                if (g_TaskVo.taskCondVoAry[0].taskCondVo.condition_id == 2)
                {
                    monoBehaviour.StartCoroutine(TimerDelay.DelayToInvoke(() =>
                    {
                        // The lambda reads the static page, build and tab fields when it runs, so
                        // after 5 seconds it uses whatever page was recorded last, not the page at
                        // scheduling time.
                        showYdTask(g_TaskVo, pageName, g_BuildVo, tabName);
                    }, 5f));

                }
                else
                {
                    showYdTask(g_TaskVo, pageName, g_BuildVo, tabName);
                }
            }
            else
            {
                // A new task whose accept is not 1, which can only come from the createTask path,
                // leaves the pointer hidden.
                hideYD();
            }
        }
        EventBus.Instance().post(new BaseEvent(GameEvent.Task_update, null));
    }

    /// <summary>
    /// Shows the current level's dialog, if that level has a nonzero dia_id, whenever curLv exceeds
    /// lvDHComplete. lvDHComplete is only read here.
    /// </summary>
    public static void showLvDH()
    {
        ParkVo parkVo = GameManager.Instance().parkVo;
        if (parkVo.curLv > parkVo.lvDHComplete)
        {
            Player_levelVo player_LevelVo = GameManager.Instance().configManager.getPLvVoByLv(parkVo.curLv);
            if (player_LevelVo.dia_id != 0)
            {
                ParamVo eventVo = new ParamVo();
                eventVo.paramInt = player_LevelVo.dia_id;
                eventVo.paramStr = "lvDH";
                duihuaDialog.show(eventVo);
            }
        }
    }

    /// <summary>
    /// Picks guidance for the first unfinished condition only: every path inside the state 0 block
    /// ends in a return or a break. The pointer is always hidden first, so a branch that shows
    /// nothing leaves it hidden. Outcomes are showing the pointer, posting Show_Build_YD for a
    /// building, or calling doYdTask when the step is already satisfied. When pageName is
    /// "shopView", the condition branches that check a building dereference g_BuildVo.
    /// </summary>
    public static void showYdTask(G_TaskVo gtaskVo, string pageName, G_BuildVo g_BuildVo = null, string tabName = null, bool isDHChange = false)
    {
        // Tasks with misson_type above 1 get no guidance, and nothing is hidden or recorded for
        // them.
        if (gtaskVo.taskVo.misson_type > 1)
        {
            return;
        }
        hideYD();
        TaskTool.pageName = pageName;
        TaskTool.g_BuildVo = g_BuildVo;
        TaskTool.tabName = tabName;
        for (int i = 0; i < gtaskVo.taskCondVoAry.Count; i++)
        {
            if (gtaskVo.taskCondVoAry[i].state == 0)
            {
                // A condition with a pending dia_ID shows its dialog first, unless isDHChange is
                // set. On mainView the dialog opens and dia_ID is zeroed on that taskCondVo, so
                // the next call goes on to the step itself. On shopView the pointer goes to a
                // fixed spot and the dialog waits.
                if (pageName == "mainView" || pageName == "shopView")
                {
                    int dia_ID = gtaskVo.taskCondVoAry[i].taskCondVo.dia_ID;
                    if (dia_ID != 0 && !isDHChange)
                    {
                        if (pageName == "mainView")
                        {
                            gtaskVo.taskCondVoAry[i].taskCondVo.dia_ID = 0;
                            ParamVo eventVo = new ParamVo();
                            eventVo.paramInt = dia_ID;
                            eventVo.paramStr = "ydDH";
                            duihuaDialog.show(eventVo);
                        }
                        else
                        {
                            showYD(338f, 644f);
                        }
                        return;
                    }
                }



                // The numbers passed to showYD are anchoredPosition values in shouRect's parent.
                // Show_Build_YD carries the BuildType id of the building to highlight on the main
                // view.
                int condition_id = gtaskVo.taskCondVoAry[i].taskCondVo.condition_id;

                if (condition_id == 1)
                {
                    if (pageName == "mainView")
                    {
                        showYD(284f, 119f);
                        return;
                    }
                    break;
                }
                // Staff-hiring pattern, repeated for ids 6, 13 and 23 with other buildings. On the
                // building's staff tab, any nonzero entry in staffIdAry means the step is already
                // done, so doYdTask(2) completes it. Otherwise the pointer marks (-260, 552).
                // Other tabs of that building get (-153, 654).
                if (condition_id == 2)
                {
                    if (pageName == "mainView")
                    {
                        EventBus.Instance().post(new BaseEvent(GameEvent.Show_Build_YD, new BaseEventVo((int)BuildType.build_9)));
                        return;
                    }
                    else
                    if (pageName == "shopView" && g_BuildVo.buildingVo.ID == (int)BuildType.build_9)
                    {
                        if (tabName == "staff")
                        {
                            bool have_staff = false;
                            for (int k = 0; k < g_BuildVo.staffIdAry.Length; k++)
                            {
                                if (g_BuildVo.staffIdAry[k] != 0)
                                {
                                    have_staff = true;
                                    break;
                                }
                            }
                            if (!have_staff)
                            {
                                showYD(-260, 552);
                            }
                            else
                            {
                                doYdTask(2);
                            }
                        }
                        else
                        {
                            showYD(-153f, 654f);
                        }

                        return;
                    }

                    break;
                }
                // id 3 differs from id 2 only in its staff tab position (-98, 552) and in never
                // auto-completing.
                if (condition_id == 3)
                {
                    if (pageName == "mainView")
                    {
                        EventBus.Instance().post(new BaseEvent(GameEvent.Show_Build_YD, new BaseEventVo((int)BuildType.build_9)));
                        return;
                    }
                    else if (pageName == "shopView" && g_BuildVo.buildingVo.ID == (int)BuildType.build_9)
                    {
                        if (tabName == "staff")
                        {
                            showYD(-98f, 552f);
                        }
                        else
                        {
                            showYD(-153f, 654f);
                        }
                        return;
                    }
                    break;
                }
                // Needs build_1 to exist. If it is missing, the building is highlighted; if it
                // exists, the step completes at once. Pages other than mainView show nothing.
                if (condition_id == 5)
                {
                    if (pageName == "mainView")
                    {
                        if (GameManager.Instance().getBuildVo((int)BuildType.build_1) == null)
                        {
                            EventBus.Instance().post(new BaseEvent(GameEvent.Show_Build_YD, new BaseEventVo((int)BuildType.build_1)));
                        }
                        else
                        {
                            doYdTask(5);
                        }
                        return;
                    }
                    break;
                }
                if (condition_id == 6)
                {
                    if (pageName == "mainView")
                    {
                        EventBus.Instance().post(new BaseEvent(GameEvent.Show_Build_YD, new BaseEventVo((int)BuildType.build_1)));
                        return;
                    }
                    else
                    if (pageName == "shopView" && g_BuildVo.buildingVo.ID == (int)BuildType.build_1)
                    {
                        if (tabName == "staff")
                        {
                            bool have_staff = false;
                            for (int k = 0; k < g_BuildVo.staffIdAry.Length; k++)
                            {
                                if (g_BuildVo.staffIdAry[k] != 0)
                                {
                                    have_staff = true;
                                    break;
                                }
                            }
                            if (!have_staff)
                            {
                                showYD(-260, 552);
                            }
                            else
                            {
                                doYdTask(6);
                            }
                        }
                        else
                        {
                            showYD(-153f, 654f);
                        }

                        return;
                    }
                    break;
                }
                if (condition_id == 7)
                {
                    if (pageName == "mainView")
                    {
                        EventBus.Instance().post(new BaseEvent(GameEvent.Show_Build_YD, new BaseEventVo((int)BuildType.build_1)));
                        return;
                    }
                    else
                    if (pageName == "shopView" && g_BuildVo.buildingVo.ID == (int)BuildType.build_1)
                    {
                        if (tabName == "staff")
                        {
                            showYD(-98f, 552f);
                        }
                        else
                        {
                            showYD(-153f, 654f);
                        }
                        return;
                    }
                    break;
                }
                // ids 8, 17 and 25 need no building: a fixed spot on mainView, another on
                // shopView, and nothing elsewhere.
                if (condition_id == 8)
                {
                    if (pageName == "mainView")
                    {

                        showYD(284f, 119f);
                        return;
                    }
                    else if (pageName == "shopView")
                    {
                        showYD(338f, 644f);
                        return;
                    }

                    break;
                }
                if (condition_id == 9)
                {
                    if (pageName == "mainView")
                    {
                        EventBus.Instance().post(new BaseEvent(GameEvent.Show_Build_YD, new BaseEventVo((int)BuildType.build_9)));
                        return;
                    }
                    else
                    if (pageName == "shopView" && g_BuildVo.buildingVo.ID == (int)BuildType.build_9)
                    {
                        // On the "diao" tab, a zero dlStaffId means nobody is assigned, so the
                        // pointer marks the slot. Otherwise doYdTask(9) finishes the step.
                        if (tabName == "diao")
                        {
                            if (g_BuildVo.dlStaffId == 0)
                            {
                                showYD(-260, 162);
                            }
                            else
                            {
                                doYdTask(9);
                            }
                        }
                        else
                        {
                            showYD(134f, 654f);
                        }
                        return;
                    }
                    break;
                }
                // Only once dlStaffId is nonzero does the "diao" tab show (-98, 162). With it
                // still zero, control falls to the break and the pointer stays hidden, and the
                // same holds on a shopView for another building.
                if (condition_id == YDTASK.Create_item)
                {
                    if (pageName == "mainView")
                    {
                        EventBus.Instance().post(new BaseEvent(GameEvent.Show_Build_YD, new BaseEventVo((int)BuildType.build_9)));

                        return;
                    }
                    else
                    if (pageName == "shopView" && g_BuildVo.buildingVo.ID == (int)BuildType.build_9)
                    {

                        if (tabName == "diao")
                        {
                            if (g_BuildVo.dlStaffId != 0)
                            {
                                showYD(-98, 162);
                                return;
                            }
                        }
                        else
                        {
                            showYD(134f, 654f);
                            return;
                        }
                    }
                    break;
                }
                if (condition_id == 12)
                {
                    if (pageName == "mainView")
                    {
                        if (GameManager.Instance().getBuildVo((int)BuildType.build_2) == null)
                        {
                            EventBus.Instance().post(new BaseEvent(GameEvent.Show_Build_YD, new BaseEventVo((int)BuildType.build_2)));
                        }
                        else
                        {
                            doYdTask(12);
                        }
                        return;
                    }
                    break;
                }
                if (condition_id == 13)
                {
                    if (pageName == "mainView")
                    {
                        EventBus.Instance().post(new BaseEvent(GameEvent.Show_Build_YD, new BaseEventVo((int)BuildType.build_2)));
                        return;
                    }
                    else
                    if (pageName == "shopView" && g_BuildVo.buildingVo.ID == (int)BuildType.build_2)
                    {
                        if (tabName == "staff")
                        {
                            bool have_staff = false;
                            for (int k = 0; k < g_BuildVo.staffIdAry.Length; k++)
                            {
                                if (g_BuildVo.staffIdAry[k] != 0)
                                {
                                    have_staff = true;
                                    break;
                                }
                            }
                            if (!have_staff)
                            {
                                showYD(-260, 552);
                            }
                            else
                            {
                                doYdTask(13);
                            }
                        }
                        else
                        {
                            showYD(-153f, 654f);
                        }
                        return;
                    }
                    break;
                }
                if (condition_id == 14)
                {
                    if (pageName == "mainView")
                    {
                        EventBus.Instance().post(new BaseEvent(GameEvent.Show_Build_YD, new BaseEventVo((int)BuildType.build_2)));
                        return;
                    }
                    else
                    if (pageName == "shopView" && g_BuildVo.buildingVo.ID == (int)BuildType.build_2)
                    {
                        if (tabName == "staff")
                        {
                            // Once the condition's num reaches 1, the staff tab pointer moves from
                            // (-98, 552) to (30, 552).
                            if (gtaskVo.taskCondVoAry[i].num >= 1)
                            {
                                showYD(30f, 552f);
                                return;
                            }
                            else
                            {
                                showYD(-98, 552);
                            }
                        }
                        else
                        {
                            showYD(-153f, 654f);
                        }
                        return;
                    }
                    break;
                }
                if (condition_id == 15)
                {
                    if (pageName == "mainView")
                    {
                        EventBus.Instance().post(new BaseEvent(GameEvent.Show_Build_YD, new BaseEventVo((int)BuildType.build_2)));
                        return;
                    }
                    else
                    if (pageName == "shopView" && g_BuildVo.buildingVo.ID == (int)BuildType.build_2)
                    {
                        // ids 15 and 16 use the "base" tab instead of staff, with different y
                        // positions; other tabs get (-299, 654).
                        if (tabName == "base")
                        {
                            showYD(258f, 299f);
                        }
                        else
                        {
                            showYD(-299f, 654f);
                        }
                        return;
                    }
                    break;
                }
                if (condition_id == 16)
                {
                    if (pageName == "mainView")
                    {
                        EventBus.Instance().post(new BaseEvent(GameEvent.Show_Build_YD, new BaseEventVo((int)BuildType.build_2)));
                        return;
                    }
                    else
                    if (pageName == "shopView" && g_BuildVo.buildingVo.ID == (int)BuildType.build_2)
                    {
                        if (tabName == "base")
                        {
                            showYD(258f, 120f);
                        }
                        else
                        {
                            showYD(-299f, 654f);
                        }
                        return;
                    }
                    break;
                }
                if (condition_id == 17)
                {
                    if (pageName == "mainView")
                    {

                        showYD(284f, 119f);
                        return;
                    }
                    else if (pageName == "shopView")
                    {
                        showYD(338f, 644f);
                        return;
                    }

                    break;
                }
                // Guidance shows only while build_1 has free shelf space, meaning itemAry.Count is
                // below shelves_num. A full shelf leaves the pointer hidden. getBuildVo's result
                // is dereferenced, so build_1 must exist.
                if (condition_id == 18)
                {
                    G_BuildVo g_BuildVo2 = GameManager.Instance().getBuildVo((int)BuildType.build_1);
                    if (g_BuildVo2.itemAry.Count < g_BuildVo2.huojiaVo.shelves_num)
                    {
                        if (pageName == "mainView")
                        {
                            EventBus.Instance().post(new BaseEvent(GameEvent.Show_Build_YD, new BaseEventVo((int)BuildType.build_1)));
                            return;
                        }
                        else
                        if (pageName == "shopView" && g_BuildVo.buildingVo.ID == (int)BuildType.build_1)
                        {
                            if (tabName == "staff")
                            {
                                showYD(-98, 552);
                            }
                            else
                            {
                                showYD(-153f, 654f);
                            }
                            return;
                        }
                        break;
                    }
                    break;
                }
                // Same shelf-space rule as id 18, applied to build_2.
                if (condition_id == 19)
                {
                    G_BuildVo g_BuildVo3 = GameManager.Instance().getBuildVo((int)BuildType.build_2);
                    if (g_BuildVo3.itemAry.Count < g_BuildVo3.huojiaVo.shelves_num)
                    {
                        if (pageName == "mainView")
                        {
                            EventBus.Instance().post(new BaseEvent(GameEvent.Show_Build_YD, new BaseEventVo((int)BuildType.build_2)));
                            return;
                        }
                        else
                        if (pageName == "shopView" && g_BuildVo.buildingVo.ID == (int)BuildType.build_2)
                        {
                            if (tabName == "staff")
                            {
                                showYD(-98, 552);
                            }
                            else
                            {
                                showYD(-153f, 654f);
                            }
                            return;
                        }
                        break;
                    }
                    break;
                }
                if (condition_id == 20)
                {
                    // Counts monsterAry rather than itemAry against build_9's shelves_num.
                    G_BuildVo g_BuildVo4 = GameManager.Instance().getBuildVo((int)BuildType.build_9);
                    if (g_BuildVo4.monsterAry.Count < g_BuildVo4.huojiaVo.shelves_num)
                    {
                        if (pageName == "mainView")
                        {
                            EventBus.Instance().post(new BaseEvent(GameEvent.Show_Build_YD, new BaseEventVo((int)BuildType.build_9)));
                            return;

                        }
                        else
                        if (pageName == "shopView" && g_BuildVo.buildingVo.ID == (int)BuildType.build_9)
                        {
                            if (tabName == "staff")
                            {
                                showYD(-98, 552);
                            }
                            else
                            {
                                showYD(-153f, 654f);
                            }
                            return;
                        }
                        break;
                    }
                    break;
                }
                if (condition_id == YDTASK.Create_item_3)
                {
                    G_BuildVo g_BuildVo5 = GameManager.Instance().getBuildVo((int)BuildType.build_9);
                    // Uses dlAry against spoilsVo.spoils_num instead of shelf capacity. The "diao"
                    // tab gets (-98, 162) and other tabs get (134, 654).
                    if (g_BuildVo5.dlAry.Count < g_BuildVo5.spoilsVo.spoils_num)
                    {
                        if (pageName == "mainView")
                        {
                            EventBus.Instance().post(new BaseEvent(GameEvent.Show_Build_YD, new BaseEventVo((int)BuildType.build_9)));
                            return;
                        }
                        else
                        if (pageName == "shopView" && g_BuildVo.buildingVo.ID == (int)BuildType.build_9)
                        {
                            if (tabName == "diao")
                            {
                                showYD(-98f, 162f);
                            }
                            else
                            {
                                showYD(134f, 654f);
                            }
                            return;
                        }
                        break;
                    }
                    break;
                }
                if (condition_id == 23)
                {
                    if (pageName == "mainView")
                    {
                        EventBus.Instance().post(new BaseEvent(GameEvent.Show_Build_YD, new BaseEventVo((int)BuildType.build_3)));
                        return;
                    }
                    else
                    if (pageName == "shopView" && g_BuildVo.buildingVo.ID == (int)BuildType.build_3)
                    {
                        if (tabName == "staff")
                        {
                            bool have_staff = false;
                            for (int k = 0; k < g_BuildVo.staffIdAry.Length; k++)
                            {
                                if (g_BuildVo.staffIdAry[k] != 0)
                                {
                                    have_staff = true;
                                    break;
                                }
                            }
                            if (!have_staff)
                            {
                                showYD(-260, 552);
                            }
                            else
                            {
                                doYdTask(23);
                            }
                        }
                        else
                        {
                            showYD(-153f, 654f);
                        }
                        return;
                    }
                    break;
                }
                if (condition_id == 24)
                {
                    if (pageName == "mainView")
                    {
                        EventBus.Instance().post(new BaseEvent(GameEvent.Show_Build_YD, new BaseEventVo((int)BuildType.build_3)));
                        return;
                    }
                    else
                    if (pageName == "shopView" && g_BuildVo.buildingVo.ID == (int)BuildType.build_3)
                    {
                        if (tabName == "staff")
                        {
                            showYD(-98, 552);
                        }
                        else
                        {
                            showYD(-153f, 654f);
                        }
                        return;
                    }
                    break;
                }
                if (condition_id == 25)
                {
                    if (pageName == "mainView")
                    {

                        showYD(284f, 119f);
                        return;
                    }
                    else if (pageName == "shopView")
                    {
                        showYD(338f, 644f);
                        return;
                    }

                    break;
                }
                if (condition_id == 28)
                {
                    // Guidance shows only when at least one chest is waiting; with none, nothing
                    // is shown.
                    if (GameManager.Instance().chestVoAry.Count > 0)
                    {
                        if (pageName == "mainView")
                        {
                            showYD(-305, 119);
                            return;
                        }
                        else
                        if (pageName == "shopView")
                        {
                            showYD(338f, 644f);
                            return;
                        }
                        else if (pageName == "menuView")
                        {
                            if (tabName == "task")
                            {

                                // On the menu's task tab, y is measured from the scaled screen
                                // height. Example: Screen.height 1920 and viewScale 0.5 give 960 -
                                // 350 = 610; on a long screen with GameTool.top 40 it is 570.
                                if (GameTool.isLongSceen())
                                {
                                    showYD(-237, Screen.height * GameTool.viewScale - 350 - GameTool.top);
                                }
                                else
                                {
                                    showYD(-237, Screen.height * GameTool.viewScale - 350);
                                }
                            }
                            else
                            {
                                showYD(-135, 76);
                            }
                            return;
                        }
                        break;
                    }
                    break;
                }
                // Unlike id 28, there is no chest requirement. The menu staff tab uses an offset
                // of 250 and other menu tabs use (23, 76).
                if (condition_id == 29)
                {
                    if (pageName == "mainView")
                    {
                        showYD(-305, 119);
                        return;
                    }
                    else
                    if (pageName == "shopView")
                    {
                        showYD(338f, 644f);
                        return;
                    }
                    else if (pageName == "menuView")
                    {
                        if (tabName == "staff")
                        {

                            if (GameTool.isLongSceen())
                            {
                                showYD(-283, Screen.height * GameTool.viewScale - 250 - GameTool.top);
                            }
                            else
                            {
                                showYD(-283, Screen.height * GameTool.viewScale - 250);
                            }
                        }
                        else
                        {
                            showYD(23, 76);
                        }
                        return;
                    }
                    break;
                }
                if (condition_id == 30)
                {
                    // Same free-shelf rule as id 18 on build_1, with identical positions.
                    G_BuildVo g_BuildVo6 = GameManager.Instance().getBuildVo((int)BuildType.build_1);
                    if (g_BuildVo6.itemAry.Count < g_BuildVo6.huojiaVo.shelves_num)
                    {
                        if (pageName == "mainView")
                        {
                            EventBus.Instance().post(new BaseEvent(GameEvent.Show_Build_YD, new BaseEventVo((int)BuildType.build_1)));
                            return;
                        }
                        else
                        if (pageName == "shopView" && g_BuildVo.buildingVo.ID == (int)BuildType.build_1)
                        {
                            if (tabName == "staff")
                            {
                                showYD(-98, 552);
                            }
                            else
                            {
                                showYD(-153f, 654f);
                            }
                            return;
                        }
                        break;
                    }
                    break;
                }
                // Any other condition_id ends the search with the pointer hidden.
                break;
            }
        }
    }

    /// <summary>
    /// Activates the pointer, places it, and starts the endless bob around y. It does not kill
    /// earlier tweens itself; showYdTask calls hideYD before any showYD.
    /// </summary>
    static void showYD(float x, float y)
    {
        shouRect.gameObject.SetActive(true);
        shouRect.anchoredPosition = new Vector2(x, y);
        shouMove(y);
    }

    /// <summary>
    /// Posts Hide_Build_YD so any building highlight is cleared too. DOKill(false) stops running
    /// tweens without completing them, so no OnComplete fires and the shouMove chain ends.
    /// </summary>
    public static void hideYD()
    {
        EventBus.Instance().post(new BaseEvent(GameEvent.Hide_Build_YD, null));
        shouRect.gameObject.SetActive(false);
        shouRect.DOKill(false);
    }

    /// <summary>
    /// Tweens y to val + 10 and then to val - 10, each over 0.5 s, and calls itself again from the
    /// final OnComplete, so it loops until hideYD kills it. Example: val 552 moves 552 → 562 → 542
    /// → 562, a 1 s cycle after the first half-leg.
    /// </summary>
    static void shouMove(float val)
    {
        shouRect.DOAnchorPosY(val + 10, 0.5f).OnComplete(() =>
        {
            shouRect.DOAnchorPosY(val - 10, 0.5f).OnComplete(() =>
            {
                shouMove(val);
            });
        });

    }
}

/// <summary>
/// Plain data holder linking a G_CustomerVo to a posIndex and a long youxianji value. It has no
/// logic of its own.
/// </summary>
public class CustomerPosVo
{
    public int posIndex;
    public G_CustomerVo customerVo;
    public long youxianji;
}
