/*
 * Pairs a task config row (taskVo) with its runtime state and condition list, and converts both
 * ways with SaveTaskVo. getTaskVo keeps only the config ID plus the state fields. parse resolves
 * that ID back through configManager and rebuilds each condition with G_TaskCondVo.parse in saved
 * order. createTask and getExp both read taskVo, so it must be assigned before they run.
 */
using System.Collections.Generic;
using UnityEngine;

public class G_TaskVo {
    public TaskVo taskVo;
    //任务状态 0待开启 1进行中 2超时 3完成
    public int accept;
    public int hard;
    public int time;
    public int isTimeTask;
    public int isoutTime;
    public int chestId;
    public List<G_TaskCondVo> taskCondVoAry = new List<G_TaskCondVo>();

    public SaveTaskVo getTaskVo()
    {
        SaveTaskVo vo = new SaveTaskVo()
        {
            id = taskVo.ID,
            accept = accept,
            hard = hard,
            time = time,
            isTimeTask = isTimeTask,
            isoutTime = isoutTime,
            chestId = chestId
        };
        for (int i = 0; i < taskCondVoAry.Count; i++)
        {
            vo.taskCondVoAry.Add(taskCondVoAry[i].getTaskCondVo());
        }
        return vo;
    }

    public static G_TaskVo parse(SaveTaskVo vo)
    {
        G_TaskVo taskVo = new G_TaskVo()
        {
            taskVo = GameManager.Instance().configManager.getTaskVo(vo.id),
            accept = vo.accept,
            hard = vo.hard,
            time = vo.time,
            isTimeTask = vo.isTimeTask,
            isoutTime = vo.isoutTime,
            chestId = vo.chestId
        };
        for (int i = 0; i < vo.taskCondVoAry.Count; i++)
        {
            taskVo.taskCondVoAry.Add(G_TaskCondVo.parse(vo.taskCondVoAry[i]));
        }
        return taskVo;
    }

    //随机任务：从done_con中抽一个条件，按描述中的占位符抽取目标；一半是限时任务；奖励按概率抽一个宝箱
    public void createTask(int hard)
    {
        this.hard = hard;
        // Integer Random.Range excludes the upper bound, so this is 0 or 1.
        isTimeTask = Random.Range(0, 2);
        accept = 0;
        time = 0;
        chestId = GameManager.Instance().configManager.getChestID();
        // done_con must be non-empty and hold integer strings: the index comes from Random.Range
        // over its length, and the picked entry goes through int.Parse.
        TaskCondVo condVo = GameManager.Instance().configManager.getTaskCondVo(int.Parse(taskVo.done_con[Random.Range(0, taskVo.done_con.Length)]));
        G_TaskCondVo g_TaskCondVo = new G_TaskCondVo();
        g_TaskCondVo.taskCondVo = condVo;
        g_TaskCondVo.xqAry = draw(condVo.link_need, condVo.con_des, "{2}");
        g_TaskCondVo.jobAry = draw(condVo.job, condVo.con_des, "{3}");
        g_TaskCondVo.raceAry = draw(condVo.race, condVo.con_des, "{4}");
        g_TaskCondVo.monsterAry = draw(condVo.monster, condVo.con_des, "{5}");
        g_TaskCondVo.itemAry = draw(condVo.item, condVo.con_des, "{6}");
        g_TaskCondVo.buildAry = draw(condVo.building, condVo.con_des, "{7}");
        // Any previous conditions are replaced, so a created task holds exactly this one
        // condition.
        taskCondVoAry.Clear();
        taskCondVoAry.Add(g_TaskCondVo);
    }

    //描述中有几个占位符就抽几个不同的目标
    private static List<string> draw(string[] ary, string desc, string key)
    {
        List<string> pool = new List<string>(ary);
        List<string> list = new List<string>();
        // Counts the occurrences of key: "a {5} b {5}" splits into three pieces, so n is 2.
        int n = desc.Split(key).Length - 1;
        // Picks are removed from the copied pool, so targets never repeat, and the list is shorter
        // than n when the column has too few entries.
        while (list.Count < n && pool.Count > 0)
        {
            int i = Random.Range(0, pool.Count);
            list.Add(pool[i]);
            pool.RemoveAt(i);
        }
        return list;
    }

    public int getExp()
    {
        // Integer math with the multiply first: reward_exp 150 with hard 20 gives 150 * 120 / 100
        // = 180, and 7 with hard 10 gives 770 / 100 = 7.
        return taskVo.reward_exp * (100 + hard) / 100;
    }
}
