/*
 * Draws the current task and the chest row of a menu page from GameManager state, and handles
 * accepting, claiming, changing tasks and opening chests. The button handlers change the shared
 * taskVo, parkVo and chestVoAry, save them through localManager, then post events. The Task_update
 * and Chest_update listeners redraw from those events. Update_Second redraws both parts each tick,
 * but only while the page is active, so countdowns stay current. setData must be called once for
 * the first draw. Chest items are pooled and reused by list position.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

//任务页：当前任务和宝箱列表
public class TaskCtn : MonoBehaviour
{
    [SerializeField]
    private Text txt_name;
    [SerializeField]
    private Text txt_desc;
    [SerializeField]
    private Text txt_reward;
    [SerializeField]
    private Text txt_time;
    [SerializeField]
    private Button btn_accept;
    [SerializeField]
    private Button btn_get;
    [SerializeField]
    private Button btn_change;
    [SerializeField]
    private ChangeTaskDialog changeTaskDialog;
    [SerializeField]
    private GameObject gameObj;
    [SerializeField]
    private RectTransform chestCtn;
    /// <summary>
    /// Pool of chest items. It grows to match chestVoAry and is never shrunk; surplus entries are
    /// hidden instead.
    /// </summary>
    private List<GameObject> chestItemAry = new List<GameObject>();

    private void Awake()
    {
        btn_accept.onClick.AddListener(() =>
        {
            acceptTask();
        });
        btn_get.onClick.AddListener(() =>
        {
            getReward();
        });
        btn_change.onClick.AddListener(() =>
        {
            changeTaskDialog.show();
            // The callback receives the diamond cost chosen in the dialog. A cost of 0 takes the
            // free branch in changeTask.
            changeTaskDialog.setData((zuan) =>
            {
                changeTask(zuan);
            });
        });
    }

    void Start()
    {
        EventBus.Instance().addListener(GameEvent.Task_update, new UnityAction<Object>((data) =>
        {
            showTask();
        }));
        EventBus.Instance().addListener(GameEvent.Chest_update, new UnityAction<Object>((data) =>
        {
            showChest();
        }));
        // Redrawing only while the page is active keeps the task timer and chest unlock timers
        // current without doing work when the page is hidden.
        EventBus.Instance().addListener(GameEvent.Update_Second, new UnityAction<Object>((data) =>
        {
            if (gameObject.activeInHierarchy)
            {
                showTask();
                showChest();
            }
        }));
    }

    /// <summary>
    /// The menuView argument is not used. This draws the page once; after that, the event listeners
    /// keep it current.
    /// </summary>
    public void setData(MenuView menuView)
    {
        showTask();
        showChest();
    }

    private void showTask()
    {
        GameManager gameManager = GameManager.Instance();
        G_TaskVo taskVo = gameManager.taskVo;
        int lv = gameManager.parkVo.curLv;
        // misson_type 1 is labelled a guide task and every other value a random one. The buttons
        // and timer below treat only 2 as random.
        txt_name.text = taskVo.taskVo.misson_type == 1 ? "引导任务" : "随机任务";
        string str = "";
        for (int i = 0; i < taskVo.taskCondVoAry.Count; i++)
        {
            G_TaskCondVo condVo = taskVo.taskCondVoAry[i];
            if (i > 0)
            {
                str += "\n";
            }
            // Guide conditions show their base value and a done mark when state is 1. Random
            // conditions scale their target by park level and task difficulty, so num 3 with total
            // 10 reads (3/10).
            if (taskVo.taskVo.misson_type == 1)
            {
                str += condVo.getDesc(condVo.taskCondVo.baseVal) + (condVo.state == 1 ? "(已完成)" : "");
            }
            else
            {
                int total = condVo.getTotal(lv, taskVo.hard);
                str += condVo.getDesc(total) + "(" + condVo.num + "/" + total + ")";
            }
        }
        txt_desc.text = str;
        txt_reward.text = "奖励：声望+" + taskVo.getExp();
        // chestId 0 means there is no chest reward; otherwise the chest name is appended to the
        // reward line.
        if (taskVo.chestId != 0)
        {
            txt_reward.text += "," + gameManager.configManager.getChestVoById(taskVo.chestId).chest_name;
        }

        bool isRan = taskVo.taskVo.misson_type == 2;
        // Accept shows only for random tasks at accept 0 or 2, claim shows only at accept 3, and
        // change is hidden once accept is 3.
        btn_accept.gameObject.SetActive(isRan && (taskVo.accept == 0 || taskVo.accept == 2));
        btn_get.gameObject.SetActive(taskVo.accept == 3);
        btn_change.gameObject.SetActive(isRan && taskVo.accept != 3);
        if (taskVo.accept == 1 && isRan && taskVo.isTimeTask == 1)
        {
            // Remaining time is taskCD minus the time since acceptance: with taskCD 600 and
            // acceptance 200 timestamp units ago, 400 is shown. This branch is checked before the
            // static timed label.
            txt_time.text = "剩余时间 " + GameTool.showTimeStr(GameManager.taskCD - (GameTool.GetTimeStamp() - taskVo.time));
        }
        else if (taskVo.accept == 2)
        {
            txt_time.text = "任务时间到，请重新开启";
        }
        else if (taskVo.accept == 3)
        {
            txt_time.text = "任务已完成";
        }
        else if (isRan && taskVo.isTimeTask == 1)
        {
            txt_time.text = "限时任务 " + GameTool.showTimeStr(GameManager.taskCD);
        }
        else
        {
            txt_time.text = "";
        }
    }

    //接受任务（超时的任务重新开始）
    private void acceptTask()
    {
        GameManager gameManager = GameManager.Instance();
        G_TaskVo taskVo = gameManager.taskVo;
        AudioMgr.instance.playSound("audio/qt/click");
        // Progress counters are zeroed, so a restarted task counts from nothing again.
        for (int i = 0; i < taskVo.taskCondVoAry.Count; i++)
        {
            taskVo.taskCondVoAry[i].num = 0;
        }
        taskVo.accept = 1;
        // The start time is only recorded for timed tasks. Saving before posting Task_update means
        // showTask redraws from stored state.
        if (taskVo.isTimeTask == 1)
        {
            taskVo.time = GameTool.GetTimeStamp();
        }
        gameManager.localManager.saveTaskData(taskVo);
        EventBus.Instance().post(new BaseEvent(GameEvent.Task_update, null));
    }

    //领取奖励，然后抽下一个随机任务
    private void getReward()
    {
        GameManager gameManager = GameManager.Instance();
        G_TaskVo taskVo = gameManager.taskVo;
        AudioMgr.instance.playSound("audio/qt/click");
        // The reward exp is added first. A chest reward becomes a new G_ChestVo stamped with the
        // current time and is saved with the list.
        gameManager.parkVo.exp += taskVo.getExp();
        if (taskVo.chestId != 0)
        {
            G_ChestVo g_ChestVo = new G_ChestVo();
            g_ChestVo.time = GameTool.GetTimeStamp();
            g_ChestVo.chestVo = gameManager.configManager.getChestVoById(taskVo.chestId);
            gameManager.chestVoAry.Add(g_ChestVo);
            gameManager.localManager.saveChestData(gameManager.chestVoAry);
        }
        // 0 is passed as the id to exclude when drawing the next task; changeTask passes the
        // current task's ID instead.
        nextTask(0);
        EventBus.Instance().post(new BaseEvent(GameEvent.Update_base, null));
        // No Chest_update is posted here, so the new chest is drawn directly.
        showChest();
    }

    //更换任务：免费或者花钻石
    private void changeTask(int zuan)
    {
        GameManager gameManager = GameManager.Instance();
        // Cost 0 is the free change and records its time. A paid change deducts diamonds only if
        // the balance covers the cost; otherwise it prompts and returns without changing the task.
        if (zuan == 0)
        {
            gameManager.parkVo.freeTaskChange_time = GameTool.GetTimeStamp();
        }
        else if (gameManager.parkVo.zuan >= zuan)
        {
            gameManager.parkVo.zuan -= zuan;
        }
        else
        {
            SceneTool.prompt(PromptCont.zuan_not);
            return;
        }
        nextTask(gameManager.taskVo.taskVo.ID);
        EventBus.Instance().post(new BaseEvent(GameEvent.Update_base, null));
    }

    private void nextTask(int delId)
    {
        GameManager gameManager = GameManager.Instance();
        G_TaskVo g_TaskVo = new G_TaskVo();
        // The replacement is drawn for the current park level, excluding delId. createTask(0) runs
        // before it replaces the global task, is saved and is announced.
        g_TaskVo.taskVo = gameManager.configManager.getRanTaskVo(gameManager.parkVo.curLv, delId);
        g_TaskVo.createTask(0);
        gameManager.taskVo = g_TaskVo;
        gameManager.localManager.saveTaskData(g_TaskVo);
        EventBus.Instance().post(new BaseEvent(GameEvent.Task_update, null));
    }

    private void showChest()
    {
        List<G_ChestVo> chestVoAry = GameManager.Instance().chestVoAry;
        // Only list entries beyond the pool get new items. Each listener captures its own copy of
        // the index, so a slot always opens the chest at that list position.
        for (int i = chestItemAry.Count; i < chestVoAry.Count; i++)
        {
            GameObject obj = Instantiate<GameObject>(gameObj);
            obj.transform.SetParent(chestCtn, false);
            int index = i;
            obj.GetComponent<Button>().onClick.AddListener(() =>
            {
                onChest(index);
            });
            chestItemAry.Add(obj);
        }
        for (int i = 0; i < chestVoAry.Count; i++)
        {
            G_ChestVo vo = chestVoAry[i];
            Transform item = chestItemAry[i].transform;
            chestItemAry[i].SetActive(true);
            item.Find("img").GetComponent<Image>().sprite = Resources.Load<Sprite>("img/menu/bx/" + vo.chestVo.chest_icon);
            Text txt = item.Find("Text").GetComponent<Text>();
            if (vo.state == 0)
            {
                // State 0 shows the full unlock time, unlock_timer*60. State 1 shows what remains:
                // unlock_timer 5 gives 300, and with 120 elapsed it shows 180. Any other state
                // shows the open label.
                txt.text = "解锁需" + GameTool.showTimeStr(vo.chestVo.unlock_timer * 60);
            }
            else if (vo.state == 1)
            {
                txt.text = GameTool.showTimeStr(vo.chestVo.unlock_timer * 60 - (GameTool.GetTimeStamp() - vo.time));
            }
            else
            {
                txt.text = "打开";
            }
        }
        // Hides pooled items left over after chests were removed.
        for (int i = chestVoAry.Count; i < chestItemAry.Count; i++)
        {
            chestItemAry[i].SetActive(false);
        }
    }

    private void onChest(int index)
    {
        GameManager gameManager = GameManager.Instance();
        G_ChestVo vo = gameManager.chestVoAry[index];
        // Clicking state 0 starts the unlock timer. Clicking state 2 removes the chest, saves and
        // redraws before opening it. Clicks in any other state do nothing.
        if (vo.state == 0)
        {
            //开始解锁
            AudioMgr.instance.playSound("audio/qt/click");
            vo.state = 1;
            vo.time = GameTool.GetTimeStamp();
            gameManager.localManager.saveChestData(gameManager.chestVoAry);
            showChest();
        }
        else if (vo.state == 2)
        {
            gameManager.chestVoAry.RemoveAt(index);
            gameManager.localManager.saveChestData(gameManager.chestVoAry);
            showChest();
            ChestTool.openChest(vo.chestVo);
        }
    }
}
