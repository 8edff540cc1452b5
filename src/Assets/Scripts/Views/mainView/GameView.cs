/*
 * Runs the main park scene. It sizes the camera and UI for the screen, loads the saved park,
 * building, staff, customer, task and chest data, and then drives the game from Update. In Update,
 * a one-second accumulator calls timerCall to tick stamina, task deadlines, chest unlocks,
 * production, fights and shop purchases, while roleMove advances customers every frame. Start
 * registers button handlers and EventBus listeners and then calls updateData, which leads to
 * initData; until initData sets isInit, Update, OnApplicationPause and the intro button do
 * nothing. customerBuy, customerAtk, nextXQ and customerLeave pass a customer between needs,
 * buildings and exits, and state changes are written back through localManager. Panning and pinch
 * zoom keep mainCtn inside bounds derived from bgP and store the result in parkVo.moveScaleAry.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using DG.Tweening;
using UnityEngine.UI;
using System.Runtime.InteropServices;

public class GameView : BaseScene
{
    /// <summary>
    /// Ad unit id passed to every ADTool.LoadRewardAd call in this class: in initData, after an ad
    /// closes, two seconds after a load error, and from Update once ADTool.cacheTime is more than
    /// 3000 old.
    /// </summary>
    private const string rewardAdId = "YOUR_REWARD_AD_ID";
    /// <summary>
    /// One slot per building view, filled in Awake from mainCtn children buildCtn/Build1 to
    /// buildCtn/Build13. The length must match the number of those children, because Find returns
    /// null for a missing name and the GetComponent call on it then throws.
    /// </summary>
    private Build[] buildViewAry = new Build[13];
    /// <summary>
    /// Pool of RoleItem views for customers. createRole reuses any entry whose customer state is 0
    /// before instantiating a new prefab, and this class never removes entries.
    /// </summary>
    private List<RoleItem> roleAry = new List<RoleItem>();
    private Transform mainCtn;
    private Transform sceneUI;
    private Button btn_zhao;
    private Button btn_menu;
    /// <summary>
    /// Shows stamina as "num/max". While tl_num is 0 or below, timerCall writes the countdown to
    /// the next stamina point here instead.
    /// </summary>
    private Text txt_zhao;

    //---左上角-------
    private ExpBar expBar;
    private Text txt_lv;
    private Text txt_gold;
    private Text txt_zuan;

    //------右上角----------
    [SerializeField]
    private Transform img_task;
    [SerializeField]
    private Transform img_gk;
    [SerializeField]
    private Text txt_task;
    [SerializeField]
    private Image img_yd;
    [SerializeField]
    private Button btn_yd;
    [SerializeField]
    private Text txt_yd;

    /// <summary>
    /// Offset from the pointer's world position to mainCtn's position. OnMouseDown captures it so
    /// that OnMouseDrag can place the container at pointer plus offset without a jump.
    /// </summary>
    private Point startPoint = new Point();
    private bool isFristPage = true;
    private Transform roleCtn;
    /// <summary>
    /// Extent used in the pan and zoom clamps and in the default position set in initData. It is
    /// divided by 100 and multiplied by the current scale to get world units; for example, at scale
    /// 0.5 the X value gives 2000 × 0.5 / 100 = 10 units.
    /// </summary>
    private Point bgP = new Point(2000, 4474);
    /// <summary>
    /// Three intro lines shown in img_yd. btn_yd steps isYDTextCount from 0 to 2 through them, and
    /// the click after the third line hides the panel.
    /// </summary>
    private string[] ydAry = { "传说，森林之王陨落时", "将他的宝藏都埋藏在\n森林中最危险的地方", "只有最勇敢的动物\n才能找到宝藏\n成为下一个森林之王" };
    [SerializeField]
    private YGInfoDialog ygInfoDialog;
    [SerializeField]
    private UpgradeDialog upgradeDialog;
    [SerializeField]
    private Transform tips;
    [SerializeField]
    private ZuanshiADDialog tlzsDialog;
    [SerializeField]
    private ZuanshiDialog tishiDialog;
    [SerializeField]
    private LixianDialog lixianDialog;
    private CreateBuildDialog createBuildDialog;

    [SerializeField]
    private ShuiBX shuixiang;
    [SerializeField]
    private BXDialog bxDialog;
    [SerializeField]
    private Effect chuansong;
    [SerializeField]
    private Button btn_set;
    [SerializeField]
    private SetDialog setDialog;

    [SerializeField]
    private Button btn_addzuan;
    /// <summary>
    /// True between OnMouseDown (when no dialog or view blocks it) and OnMouseUp. zoom clears it as
    /// soon as two fingers touch, so a pinch does not also pan.
    /// </summary>
    private bool isDrag;
    /// <summary>
    /// Current uniform scale of mainCtn, loaded from moveScaleAry[0] in initData and changed by
    /// zoom. The pan clamps use it, so the limits grow and shrink with the map.
    /// </summary>
    private float scale;
    /// <summary>
    /// distP holds the pinch midpoint's offset from mainCtn, and oldPos holds the container
    /// position. Both are captured on the first two-finger frame and stay the fixed baseline for
    /// every later frame of that pinch.
    /// </summary>
    private Point distP = new Point();
    private Point oldPos = new Point();
    [SerializeField]
    private StatusDialog statusDilaog;

    private bool isUpdatebase;
    private ParkVo parkVo;
    /// <summary>
    /// Frame-time accumulators: secondTime fires timerCall once it reaches 1, and minuteTime fires
    /// saveTimeData at 60. Both reset to 0 instead of subtracting, so any overshoot in the firing
    /// frame is dropped.
    /// </summary>
    private float secondTime;
    private float minuteTime;

    protected override void Awake()
    {
        base.Awake();
        // vSyncCount must be 0, because Unity ignores targetFrameRate while vertical sync is on.
        QualitySettings.vSyncCount = 0;
        Application.targetFrameRate = 60;
        // Design-width units per screen pixel. Show_tips divides its box size by this to get pixel
        // sizes for its edge checks.
        GameTool.viewScale = GameTool.width / Screen.width;
        // Multiplies the orthographic size by the screen aspect (height/width) divided by the
        // design aspect (GameTool.height/GameTool.width), so the design width stays in view. For
        // example, a design ratio of 1.78 on a 2.17 screen scales the size by about 1.22.
        Camera.main.orthographicSize = Camera.main.orthographicSize / (GameTool.height / GameTool.width) * (Screen.height * 1.0f / Screen.width);
        configManager.initData();

        sceneUI = transform.Find("sceneUI");
        mainCtn = transform.Find("mainCtn");
        btn_zhao = transform.Find("Canvas/Panel/Bottom/btn_zhao").GetComponent<Button>();
        btn_menu = transform.Find("Canvas/Panel/Bottom/btn_menu").GetComponent<Button>();
        txt_zhao = btn_zhao.transform.Find("Text").GetComponent<Text>();
        Transform top = transform.Find("topCanvas/top");
        Transform imgBlack = transform.Find("topCanvas/img_black");
        // Screens more than twice as tall as they are wide show the black top strip and move the
        // top bar 88 units down; other screens hide the strip.
        if (Screen.height * 1.0f / Screen.width > 2)
        {
            imgBlack.gameObject.SetActive(true);
            top.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -88);
        }
        else
        {
            imgBlack.gameObject.SetActive(false);
        }
        expBar = top.Find("lvCtn/Expbar").GetComponent<ExpBar>();
        expBar.setBigCHN();

        txt_lv = top.Find("lvCtn/Image/txt_lv").GetComponent<Text>();
        txt_gold = top.Find("img_gold/Text").GetComponent<Text>();
        txt_zuan = top.Find("img_zuan/Text").GetComponent<Text>();
        //设置建筑单元

        for (int i = 0; i < buildViewAry.Length; i++)
        {
            // Child names are 1-based while the array is 0-based, so slot i holds Build(i+1).
            buildViewAry[i] = mainCtn.Find("buildCtn/Build" + (i + 1).ToString()).GetComponent<Build>();
        }
        roleCtn = transform.Find("mainCtn/roleCtn");
        createBuildDialog = transform.Find("Canvas/Panel/CreateBuildDialog").GetComponent<CreateBuildDialog>();

        // Static hooks that let SceneTool and TaskTool parent views and prompts in this scene and
        // show the hand pointer and the dialogue box. They must be set before either tool is used.
        SceneTool.parentTran = sceneUI;
        SceneTool.promptPar = transform.Find("topCanvas");
        TaskTool.shouRect = transform.Find("topCanvas/img_shou").GetComponent<RectTransform>();
        TaskTool.shouRect.gameObject.SetActive(false);
        TaskTool.duihuaDialog = transform.Find("topCanvas/duihua").GetComponent<DuihuaDialog>();
        tips.gameObject.SetActive(false);
    }

    // Start is called before the first frame update
    void Start()
    {
        for (int i = 0; i < buildViewAry.Length; i++)
        {
            buildViewAry[i].setOnClickFunc((buildId, type, build) =>
            {
                // Guards, checked in order: the touch landed on UI; any dialog or scene view is
                // open; the dialogue box or intro panel is up; the upgrade dialog or purchase
                // dialog is showing. Any one of them swallows the click.
                if (GameTool.IsPointerOverUIObject())
                    return;
                if (BaseDialog.isViewAllShow() || SceneTool.isViewShow() || TaskTool.duihuaDialog.isShow || img_yd.gameObject.activeSelf)
                    return;
                if (upgradeDialog.isShow)
                    return;
                if (createBuildDialog.isShow)
                    return;

                // type 1 means the building is unlocked but not built. The purchase dialog reports
                // the building's gold cost back through the callback.
                if (type == 1)
                {
                    createBuildDialog.show();
                    createBuildDialog.setData(buildId, (gold) =>
                    {
                        // With enough gold, the cost is deducted and the park saved first. Then a
                        // level-1 G_BuildVo is assembled from level-1 config rows, appended to
                        // gameManager.buildAry, and the building view is shown. For example, 500
                        // gold against a cost of 300 leaves 200; 200 against 300 only shows the
                        // gold prompt.
                        if (parkVo.getGold() >= gold)
                        {
                            AudioMgr.instance.playSound("audio/qt/build");
                            parkVo.reduceGold(gold);
                            showBaseData();
                            localManager.saveParkData(parkVo);
                            G_BuildVo vo = new G_BuildVo();
                            vo.buildingVo = configManager.getBuildingVo(buildId);
                            vo.levelVo = configManager.getBuildLvVo(1);
                            vo.customerSeatVo = configManager.getCustomerSeatVo(1);
                            vo.staffSeatVo = configManager.getStaffSeatVo(1);
                            vo.huojiaVo = configManager.getHuojiaVo(1);
                            vo.specialSkillVo = configManager.getSpecialSkillVo(1);
                            vo.spoilsVo = configManager.getSpoilsVo(1);
                            gameManager.buildAry.Add(vo);
                            build.show();
                            localManager.saveBuildData(gameManager.buildAry);
                            // Buying build_1 advances guide step 5, and buying build_2 advances
                            // step 12.
                            if (vo.buildingVo.ID == (int)BuildType.build_1)
                                TaskTool.doYdTask(5, 0, null);
                            else if (vo.buildingVo.ID == (int)BuildType.build_2)
                                TaskTool.doYdTask(12, 0, null);
                        }
                        else
                        {
                            SceneTool.prompt(PromptCont.gold_not);
                        }

                    }); TaskTool.hideYD();
                }
                else if (type == 2)
                {
                    // type 2 hides the top widgets and opens the view named ShopView_<buildId>
                    // with the id in paramInt. It also hides every map role and building guide
                    // marker; Close_View later restores the top widgets and the roles with state
                    // 1.
                    img_gk.gameObject.SetActive(false);
                    img_task.gameObject.SetActive(false);
                    ParamVo paramVo = new ParamVo();
                    paramVo.paramInt = buildId;
                    SceneTool.showScene(SceneTool.ShopView + "_" + buildId.ToString(), paramVo);
                    for (int i = 0; i < roleAry.Count; i++)
                    {
                        roleAry[i].hideItem();
                    }
                    for (int i = 0; i < buildViewAry.Length; i++)
                    {
                        buildViewAry[i].hideYD();
                    }
                }
            });
        }
        // Task panel click: hides the panel's Image child and opens MenuView with paramInt 1.
        // img_gk opens the same view with 3, and btn_menu opens it with no parameter.
        img_task.GetComponent<Button>().onClick.AddListener(() =>
    {
        img_task.Find("Image").gameObject.SetActive(false);
        img_gk.gameObject.SetActive(false);
        img_task.gameObject.SetActive(false);
        ParamVo paramVo = new ParamVo();
        paramVo.paramInt = 1;
        SceneTool.showScene(SceneTool.MenuView, paramVo);
    });
        // vallong carries the id of the customer to send away.
        EventBus.Instance().addListener(GameEvent.GK_Leave, (object data) =>
        {
            BaseEventVo eventVo = data as BaseEventVo;
            customerLeave(eventVo.vallong);
        });
        // Lets other views push a gold, diamond or exp change. The labels are refreshed, which may
        // level the player up through showExp, and parkVo is saved.
        EventBus.Instance().addListener(GameEvent.Update_base, (object data) =>
        {
            showBaseData();
            localManager.saveParkData(parkVo);
        });
        // The label reads current customers over gk_max, e.g. "3/5".
        EventBus.Instance().addListener(GameEvent.Update_gkNum, (object data) =>
        {
            img_gk.Find("Text").GetComponent<Text>().text = gameManager.customerAry.Count.ToString() + "/" + parkVo.gk_max.ToString();
        });

        EventBus.Instance().addListener(GameEvent.Heroxz_complete, (object data) =>
       {//添加进度
           // Finishing customer selection spends one stamina point. The regen clock starts only if
           // the count is now below tl_max and no clock is running (tl_time 0), so an existing
           // countdown is kept.
           parkVo.tl_num--;
           if (parkVo.tl_num < parkVo.tl_max && parkVo.tl_time == 0)
           {
               parkVo.tl_time = GameTool.GetTimeStamp();
           }
           showBaseData();
           localManager.saveParkData(parkVo);
           XZheroObj xZheroObj = (XZheroObj)data;
           // Scans every need of every chosen customer: a type-2 need advances guide step 8, and a
           // type-8 need advances step 25.
           for (int i = 0; i < xZheroObj.gAry.Count; i++)
           {
               G_CustomerVo vo = xZheroObj.gAry[i];
               for (int j = 0; j < vo.xqVoAry.Length; j++)
               {
                   if (vo.xqVoAry[j] != null)
                   {
                       if (vo.xqVoAry[j].type == 2)
                       {
                           TaskTool.doYdTask(8, 1, null);
                       }
                       else if (vo.xqVoAry[j].type == 8)
                       {
                           TaskTool.doYdTask(25, 1, null);
                       }
                   }
               }
           }
           // createRole assigns ids and places the roles. Clearing isSelRole afterwards lets
           // Update resume ticking; btn_zhao paused it when it opened the selection view.
           createRole(xZheroObj.gAry);
           isSelRole = false;
           if (gameManager.taskVo.taskCondVoAry[0].taskCondVo.condition_id == 1)//是否是漫游吟诗人任务
           {
               TaskTool.hideYD();
           }
           TaskTool.doYdTask(1, 3, this);
           TaskTool.doYdTask(17, 3, null);
       });

        // When any view other than ChestView closes, the top widgets and every role with state 1
        // reappear. If no dialogue is up, the guide is refreshed, and a level-up dialog deferred
        // by upgrade (isShowUp) is shown once.
        EventBus.Instance().addListener(GameEvent.Close_View, (object data) =>
      {
          if ((data as BaseEventVo).valstr != SceneTool.ChestView)
          {//不是宝箱的界面
              img_gk.gameObject.SetActive(true);
              img_task.gameObject.SetActive(true);
              for (int i = 0; i < roleAry.Count; i++)
              {
                  if (roleAry[i].getCustomerVo().state == 1)
                  {
                      roleAry[i].showItem();
                  }
              }
              if (TaskTool.duihuaDialog.isShow == false)
              {
                  TaskTool.showYdTask(GameManager.Instance().taskVo, "mainView", null, null, false);
                  if (!TaskTool.duihuaDialog.isShow && !SceneTool.isViewShow() && isShowUp)
                  {
                      isShowUp = false;
                      upgradeDialog.show();
                  }
              }
          }
          else if (!SceneTool.isViewShow(SceneTool.MenuView))
          {
              // Closing ChestView only restores the top widgets, and only when MenuView is not
              // still open underneath.
              img_gk.gameObject.SetActive(true);
              img_task.gameObject.SetActive(true);
          }

      });

        // valVec3 packs (item index, building id, customer id) as floats, the same layout
        // timerCall posts with Ready_Sell. This lets the shop view hand a confirmed sale back to
        // customerBuy; the index is -1 for fuhao customers.
        EventBus.Instance().addListener(GameEvent.Start_Sell, (object data) =>
      {
          BaseEventVo ev = data as BaseEventVo;
          G_BuildVo buildVo = gameManager.getBuildVo((int)ev.valVec3.y);
          for (int i = 0; i < gameManager.customerAry.Count; i++)
          {
              if (gameManager.customerAry[i].customerId == (int)ev.valVec3.z)
              {
                  customerBuy(buildVo, (int)ev.valVec3.x, i);
                  break;
              }
          }

      });
        EventBus.Instance().addListener(GameEvent.BX_TSPZ, (object data) =>
        {
            // With no free chest count left, the ShuiBX object is hidden instead of refreshed.
            if (parkVo.mfBxCount <= 0)
            {
                shuixiang.gameObject.SetActive(false);
                return;
            }
            shuixiang.changePinzhi();
        });
        EventBus.Instance().addListener(GameEvent.Dead, (object data) =>
        {
            // Result of a fight resolved by the open shop view. The customer is found by id, and
            // customerAtk applies the result; deadPos is passed on to the Show_Zhanlip event.
            DeadObj ev = data as DeadObj;
            for (int i = 0; i < gameManager.customerAry.Count; i++)
            {
                G_CustomerVo go = gameManager.customerAry[i];
                if (go.customerId == ev.customerId)
                {
                    customerAtk(ev.buildVo, go, ev.isGuaiDie, ev.deadPos);
                    break;
                }
            }
        });
        EventBus.Instance().addListener(GameEvent.AD_jl, (object data) =>
        {
            BaseEventVo eventVo = data as BaseEventVo;
            // Ad reward. type_enter1 and type_enter2 come from the two checkZuobi dialogs, and
            // both increment zuobiNum, so any later failed check hides the map instead of offering
            // another ad. type_enter1 also stamps openTime3 with now so the re-run of initData
            // passes the check; type_enter2 continues with pauseToBack.
            if (eventVo.valstr == ADType.type_enter1)
            {
                parkVo.zuobiNum++;
                parkVo.openTime3 = GameTool.GetTimeStamp();
                localManager.saveParkData(parkVo);
                initData();
            }
            else if (eventVo.valstr == ADType.type_enter2)
            {
                parkVo.zuobiNum++;
                localManager.saveParkData(parkVo);
                pauseToBack();
            }
            else if (eventVo.valstr == ADType.type_tl)
            {
                // Stamina ad: adds valint to tl_num without touching the regen clock.
                parkVo.tl_num += eventVo.valint;
                SceneTool.prompt("获得" + eventVo.valint.ToString() + "体力");
                localManager.saveParkData(gameManager.parkVo);
                showBaseData();
            }
            else if (eventVo.valstr == ADType.type_zs)
            {
                // Diamond ad: adds valint diamonds and uses up one of the daily buyZuanNum
                // purchases that btn_addzuan checks.
                parkVo.zuan += (eventVo.valint);
                parkVo.buyZuanNum--;
                SceneTool.prompt("获得" + eventVo.valint.ToString() + "钻石");
                localManager.saveParkData(gameManager.parkVo);
                showBaseData();
            }
        }); btn_zhao.onClick.AddListener(() =>
        {
            // Stops the pulsing tween that EffectTool.ppScale started on this button in initData.
            btn_zhao.transform.DOKill();
            // The customer cap is checked before stamina, so a full park never spends stamina or
            // shows the purchase dialog.
            if (gameManager.customerAry.Count >= parkVo.gk_max)
            {
                SceneTool.prompt(PromptCont.gk_not);
                return;
            }
            // With stamina available, the selection view opens, and isSelRole pauses Update's tick
            // until Heroxz_complete clears it.
            if (parkVo.tl_num > 0)
            {
                isSelRole = true;
                img_gk.gameObject.SetActive(false);
                img_task.gameObject.SetActive(false);
                TaskTool.hideYD();
                SceneTool.showScene(SceneTool.CustomerSelView, null);
                return;
            }

            // Out of stamina, the dialog offers 100 diamonds for 4 stamina or an ad for 3. Its
            // text includes the time left until the next point: tl_hfjg minus the time since
            // tl_time.
            int buyZuan = 100;
            int bctl = 4;
            int adTl = 3;
            tlzsDialog.setData("体力购买", "黑喂狗累坏了。" + GameTool.showTimeStr(GameManager.tl_hfjg - (GameTool.GetTimeStamp() - parkVo.tl_time)) + "之后再出去散布谣言。是否消耗" + buyZuan.ToString() + "钻石补充" + bctl.ToString() + "点体力或者观看广告补充" + adTl.ToString() + "点", ADType.type_tl, adTl, buyZuan, type =>
            {
                if (parkVo.zuan >= buyZuan)
                {
                    // Assigns rather than adds, because this branch is only reached with tl_num at
                    // or below 0. tl_time is then cleared, stopping the countdown until
                    // Heroxz_complete restarts it on the next spend.
                    gameManager.parkVo.tl_num = bctl;
                    gameManager.parkVo.tl_time = 0;
                    gameManager.parkVo.zuan -= buyZuan;
                    localManager.saveParkData(gameManager.parkVo);
                    showBaseData();
                }
                else
                {
                    SceneTool.prompt(PromptCont.zuan_not);
                }
            });
            tlzsDialog.show();

        });
        img_gk.GetComponent<Button>().onClick.AddListener(() =>
        {
            img_gk.gameObject.SetActive(false);
            img_task.gameObject.SetActive(false);
            ParamVo paramVo = new ParamVo();
            paramVo.paramInt = 3;
            SceneTool.showScene(SceneTool.MenuView, paramVo);

        });

        // Opens MenuView with no parameter and hides the top widgets, as the task and customer
        // panels do.
        btn_menu.onClick.AddListener(() =>
        {
            img_task.Find("Image").gameObject.SetActive(false);
            img_gk.gameObject.SetActive(false);
            img_task.gameObject.SetActive(false);
            SceneTool.showScene(SceneTool.MenuView, null);
        });
        EventBus.Instance().addListener(GameEvent.Task_update, (object data) =>
        {
            showTask();
        });
        // valint is the id of the building whose guide marker should appear; only the first
        // matching view is marked.
        EventBus.Instance().addListener(GameEvent.Show_Build_YD, (object data) =>
        {
            BaseEventVo eventVo = data as BaseEventVo;
            for (int i = 0; i < buildViewAry.Length; i++)
            {
                if (buildViewAry[i].id == eventVo.valint)
                {
                    buildViewAry[i].showYD();
                    break;
                }
            }
        });
        EventBus.Instance().addListener(GameEvent.Hide_Build_YD, (object data) =>
        {
            for (int i = 0; i < buildViewAry.Length; i++)
            {
                buildViewAry[i].hideYD();
            }
        });
        EventBus.Instance().addListener(GameEvent.LVDH_Complete, (object data) =>
        {
            parkVo.lvDHComplete = parkVo.curLv;
            localManager.saveParkData(parkVo);
        });
        // After a dialogue changes, the guide is shown again (last argument true). A deferred
        // upgrade dialog is shown if no view is open.
        EventBus.Instance().addListener(GameEvent.DH_Change_YD, (object data) =>
        {
            TaskTool.showYdTask(gameManager.taskVo, "mainView", null, null, true);
            if (!SceneTool.isViewShow() && isShowUp)
            {
                isShowUp = false;
                upgradeDialog.show();
            }
        });
        // Drags that start on a building are forwarded to the same pan handlers as drags on the
        // background.
        EventBus.Instance().addListener(GameEvent.Build_startDrag, (object data) =>
        {
            OnMouseDown();
        });
        EventBus.Instance().addListener(GameEvent.Build_Draging, (object data) =>
        {
            OnMouseDrag();
        });
        EventBus.Instance().addListener(GameEvent.Build_endDrag, (object data) =>
        {
            OnMouseUp();
        });
        EventBus.Instance().addListener(GameEvent.Show_YGInfo, (object data) =>
       {
           BaseEventVo evVo = data as BaseEventVo;
           ParamVo paramVo = new ParamVo();
           paramVo.paramInt = evVo.valint;
           paramVo.paramStr = evVo.valstr;
           ygInfoDialog.show(paramVo);
       }); EventBus.Instance().addListener(GameEvent.Change_wuqi, (object data) =>
        {
            BaseEventVo evVo = data as BaseEventVo;
            for (int i = 0; i < roleAry.Count; i++)
            {
                if (roleAry[i].getCustomerVo().state != 0 && roleAry[i].getCustomerVo().customerId == evVo.vallong)
                {
                    roleAry[i].changeWQSkin();
                    break;
                }
            }
        });
        EventBus.Instance().addListener(GameEvent.Hide_tips, (object data) =>
        {
            tips.gameObject.SetActive(false);
        });
        EventBus.Instance().addListener(GameEvent.Show_tips, (object data) =>
        {
            BaseEventVo evVo = data as BaseEventVo;

            tips.gameObject.SetActive(true);

            tips.position = evVo.valVec3;
            tips.Find("Text").GetComponent<Text>().text = evVo.valstr;
            // The box is 350 wide and 105 plus valVec3.z tall, so z carries the extra height for
            // longer text, while x and y give the screen position.
            tips.GetComponent<RectTransform>().sizeDelta = new Vector2(350, 105 + evVo.valVec3.z);
            // Converts the box size to screen pixels so it can be tested against Screen.width and
            // 0. For example, with viewScale 1, a box at x 900 on a 1080-wide screen overflows
            // (900 + 350 > 1080) and moves left to 550. If its bottom would fall below 0, it also
            // moves up by its height.
            float w = 350 / GameTool.viewScale;
            float h = (105 + evVo.valVec3.z) / GameTool.viewScale;
            //如果超出右边界
            if (tips.position.x + w > Screen.width)
            {
                if (tips.position.y - h < 0)
                {
                    tips.position = new Vector2(tips.position.x - w, tips.position.y + h);
                }
                else
                {
                    tips.position = new Vector2(tips.position.x - w, tips.position.y);
                }
            }
            else
            {
                if (tips.position.y - h < 0)
                {
                    tips.position = new Vector2(tips.position.x, tips.position.y + h);
                }
            }
        });
        EventBus.Instance().addListener(GameEvent.Show_Top, (object data) =>
        {
            img_task.gameObject.SetActive(true);
            img_gk.gameObject.SetActive(true);
        });
        EventBus.Instance().addListener(GameEvent.Hide_Top, (object data) =>
        {
            img_task.gameObject.SetActive(false);
            img_gk.gameObject.SetActive(false);
        });
        // Shows and pops the task panel's Image child when a guide step completes; task and menu
        // clicks hide it again.
        EventBus.Instance().addListener(GameEvent.YD_COMPLETE, (object data) =>
        {

            img_task.Find("Image").gameObject.SetActive(true);
            EffectTool.ppScale(img_task.Find("Image"), 0.1f, 0.3f);
        });
        // vallong names the customer whose current need is finished; nextXQ moves them on to the
        // next one.
        EventBus.Instance().addListener(GameEvent.Next_XQ, (object data) =>
        {
            BaseEventVo baseEventVo = data as BaseEventVo;
            for (int i = 0; i < gameManager.customerAry.Count; i++)
            {
                if (gameManager.customerAry[i].customerId == baseEventVo.vallong)
                {
                    nextXQ(gameManager.customerAry[i]);
                    break;
                }
            }
        });
        EventBus.Instance().addListener(GameEvent.AD_loading, (object data) =>
        {
            BaseEventVo baseEventVo = data as BaseEventVo;
            // After an ad closes, a new one is loaded, and a running task deadline (time non-zero)
            // is moved back by ADTool.adTime so the ad does not eat into it. After a load error,
            // the reload is retried 2 seconds later.
            if (baseEventVo.valstr == "close")
            {
                ADTool.LoadRewardAd(rewardAdId);
                if (gameManager.taskVo.time != 0)
                {
                    gameManager.taskVo.time += ADTool.adTime;
                }
            }
            else if (baseEventVo.valstr == "error")
            {
                StartCoroutine(TimerDelay.DelayToInvoke(() =>
                {
                    ADTool.LoadRewardAd(rewardAdId);
                }, 2f));

            }
        });

        btn_yd.onClick.AddListener(() =>
        {
            if (isInit)
            {
                if (isYDTextCount <= 1)
                {
                    isYDTextCount++;
                    txt_yd.transform.DOKill();
                    txt_yd.text = ydAry[isYDTextCount];
                    Color fc = txt_yd.color;
                    fc.a = 0;
                    txt_yd.color = fc;
                    txt_yd.DOFade(1, 0.5f);

                }
                else
                {
                    img_yd.gameObject.SetActive(false);
                    TaskTool.showYdTask(gameManager.taskVo, "mainView", null, null, false);
                }
            }
        });
        // The chest dialog opens only when no scene view or dialog is already showing.
        shuixiang.setOnOpenBX(() =>
        {
            if (!isViewAllShow() && !BaseDialog.isViewAllShow())
                bxDialog.show();
        });
        btn_set.onClick.AddListener(() =>
        {
            setDialog.show();
        });
        btn_addzuan.onClick.AddListener(() =>
        {
            // buyZuanNum is the remaining daily count of diamond ads. initData and pauseToBack
            // reset it to 5 on a new day, and the AD_jl type_zs reward decrements it. The dialog's
            // callback is empty because that handler grants the diamonds.
            if (parkVo.buyZuanNum > 0)
            {
                int num = 100;
                tlzsDialog.setData("钻石购买", "是否观看广告获取" + num.ToString() + "钻石", ADType.type_zs, num, -1, type =>
                 {

                 });
                tlzsDialog.show();
            }
            else
            {
                SceneTool.prompt("购买次数已达上限");
            }
        });
        img_task.Find("Image").gameObject.SetActive(false);
        // updateData runs last in Start, so every listener above is registered before initData can
        // post or react to events.
        GameTool.reqPermission(new string[] { "android.permission.READ_PHONE_STATE", "android.permission.ACCESS_FINE_LOCATION" });
        updateData();

    }
    /// <summary>
    /// On Android or iOS, initialisation waits for TaptapTool. A logged-in user goes straight to
    /// renzheng; otherwise LoginView is shown. The registered renzheng callback hides LoginView and
    /// runs initData. Other platforms call initData directly.
    /// </summary>
    void updateData()
    {
        string cID = "YOUR_TAPTAP_CLIENT_ID";

        TaptapTool.init(cID, "YOUR_TAPTAP_CLIENT_TOKEN", "https://tapserver.example");

        if (GameTool.isAndroid() || GameTool.isIOS())
        {
            TaptapTool.onListenRenzheng(cID, false, false, false, () =>
            {
                SceneTool.hideScene(SceneTool.LoginView);
                initData();

            });


            TaptapTool.checkLogin((isLogin, userIdentifier) =>
            {
                if (isLogin)
                {
                    TaptapTool.renzheng(userIdentifier);
                }
                else
                {
                    SceneTool.showScene(SceneTool.LoginView, null);
                }
            });


        }
        else
        {
            initData();

        }

    }
    /// <summary>
    /// Acts only on resume (pause false), after initialisation, and not while an ad is on screen. A
    /// failed time check stops the resume work and shows the penalty dialog instead.
    /// </summary>
    private void OnApplicationPause(bool pause)
    {
        if (isInit && !ADTool.isShowAD)
        {
            if (!pause)
            {
                if(checkZuobi(2))
                {
                    return;
                }
                pauseToBack();
            }
        }
    }
    /// <summary>
    /// Catch-up after returning to the app: regenerates stamina for the time away, resets daily
    /// counters on a new date, re-shows ShuiBX and pays offline gold through lixian.
    /// </summary>
    void pauseToBack()
    {

        if (parkVo.tl_time != 0)
        {
            // Counts whole intervals since tl_time. For example, tl_time 100, now 1000 and tl_hfjg
            // 300 give 3; with tl_num 2 and tl_max 10, the count becomes 5 and tl_time advances to
            // 1000, keeping the partial interval. Reaching the cap clamps to tl_max and stops the
            // clock.
            int plus = (int)Mathf.Floor((GameTool.GetTimeStamp() - parkVo.tl_time) / GameManager.tl_hfjg);
            if (plus + parkVo.tl_num >= parkVo.tl_max)
            {
                parkVo.tl_num = parkVo.tl_max;
                parkVo.tl_time = 0;
            }
            else
            {
                parkVo.tl_num = plus + parkVo.tl_num;
                parkVo.tl_time += plus * GameManager.tl_hfjg;
            }
        }
        // Daily reset: a first run (openTime3 0), or a saved date earlier than today, restores 3
        // free chests and 5 diamond ads.
        if (parkVo.openTime3 == 0)
        {
            parkVo.mfBxCount = 3;
            parkVo.buyZuanNum = 5;
        }
        else
        {
            if (GameTool.GetTimeDate(parkVo.openTime3) < GameTool.GetTimeDate())
            {
                parkVo.mfBxCount = 3;
                parkVo.buyZuanNum = 5;
            }
        }
        // Stamping now makes checkZuobi compare the next launch or resume against this moment.
        parkVo.openTime3 = GameTool.GetTimeStamp();
        localManager.saveParkData(parkVo);
        // Written directly because showBaseData skips this label when tl_num is 0.
        txt_zhao.text = parkVo.tl_num.ToString() + "/" + parkVo.tl_max.ToString();
        // ShuiBX appears from level 4 while free chests remain. The activeSelf test avoids
        // restarting its float tween when it is already shown.
        if (parkVo.curLv >= 4 && !shuixiang.gameObject.activeSelf && parkVo.mfBxCount > 0)
        {
            shuixiang.gameObject.SetActive(true);
            shuixiang.changePinzhi();
            EffectTool.ppMoveY(shuixiang.transform, 0.05f, 0.5f);
        }
        lixian();
    }
    /// <summary>
    /// Offline earnings are paid only when at least 300 timestamp units have passed since
    /// localManager.heartTime. saveTimeData is then called whether or not any gold was earned.
    /// </summary>
    void lixian()
    {
        //隔300秒统计离线时间
        if (GameTool.GetTimeStamp() >= localManager.heartTime + 300)
        {
            // Number of whole 300-unit intervals, capped at 96; a gap of 950 gives 3.
            int lixianNum = (GameTool.GetTimeStamp() - localManager.heartTime) / 300;
            lixianNum = lixianNum > 96 ? 96 : lixianNum;
            float gold = 0;
            // The per-interval rate sums build_cost / 1000 × build level over every owned
            // building. For example, two buildings with cost 2000 at level 2 give 4 + 4 = 8, so 3
            // intervals pay 24 gold, truncated to int.
            for (int i = 0; i < gameManager.buildAry.Count; i++)
            {
                gold += gameManager.buildAry[i].buildingVo.build_cost / 1000.0f *
                gameManager.buildAry[i].levelVo.build_level;
            }
            int lixianGold = (int)(lixianNum * gold);
            if (lixianGold > 0)
            {
                parkVo.addGold(lixianGold);
                localManager.saveParkData(parkVo);
            }
            localManager.saveTimeData();
            // The dialog is shown even when lixianGold is 0, unless a dialogue box is on screen.
            if (!TaskTool.duihuaDialog.isShow)
            {

                ParamVo paramVo = new ParamVo();
                paramVo.paramInt = lixianGold;
                lixianDialog.show(paramVo);
            }
        }
    }
    /// <summary>
    /// Set while the customer selection view is open; Update skips all ticking and movement while
    /// it is true.
    /// </summary>
    private bool isSelRole=false;
    /// <summary>
    /// One-second simulation tick, called from Update only when initialised, not selecting
    /// customers, and with no dialogue showing. Order: stamina regen, timed task deadline, chest
    /// unlocks, the free-change cooldown, production in each building, then fight and shop steps
    /// per customer.
    /// </summary>
    void timerCall(object obj)
    {
        if (parkVo != null)
        {
            if (parkVo.tl_time != 0)
            {

                // Adds one stamina point per full tl_hfjg since tl_time. The clock restarts at now
                // rather than at tl_time + tl_hfjg, so any leftover time is dropped; reaching
                // tl_max stops it.
                if (GameManager.tl_hfjg <= GameTool.GetTimeStamp() - parkVo.tl_time)
                {

                    parkVo.tl_num += 1;
                    txt_zhao.text = parkVo.tl_num.ToString() + "/" + parkVo.tl_max.ToString();
                    if (parkVo.tl_num >= parkVo.tl_max)
                    {
                        parkVo.tl_time = 0;
                    }
                    else
                    {
                        parkVo.tl_time = GameTool.GetTimeStamp();
                    }
                    localManager.saveParkData(parkVo);
                    txt_zhao.text = parkVo.tl_num.ToString() + "/" + parkVo.tl_max.ToString();
                }
            }
            // With no stamina, the button label shows the countdown to the next point instead of
            // the count.
            if (parkVo.tl_num <= 0)
            {
                txt_zhao.text = GameTool.showTimeStr
                (GameManager.tl_hfjg - (GameTool.GetTimeStamp()
                - parkVo.tl_time));
            }
            // Timed challenge (misson_type 2, accepted, isTimeTask 1). Once taskCD has passed
            // since taskVo.time, the task is marked failed (accept 2), and the Task_update post
            // makes showTask redraw it. Otherwise showTask refreshes the remaining-time line every
            // second.
            if (gameManager.taskVo.taskVo.misson_type == 2 && gameManager.taskVo.accept == 1 && gameManager.taskVo.isTimeTask == 1)
            {

                if (GameManager.taskCD <= GameTool.GetTimeStamp() - gameManager.taskVo.time)
                {
                    gameManager.taskVo.accept = 2;
                    gameManager.taskVo.time = 0;
                    BaseEvent ev = new BaseEvent(GameEvent.Task_update, null);
                    EventBus.Instance().post(ev);
                    AudioMgr.instance.playSound("audio/qt/taskfail");
                    SceneTool.prompt(PromptCont.task_fail);

                }
                else
                {
                    showTask();

                }
            }

            //---检测宝箱--------

            for (int i = 0; i < gameManager.chestVoAry.Count; i++)
            {
                G_ChestVo vo = gameManager.chestVoAry[i];
                if (vo.state == 1)
                {

                    // unlock_timer is multiplied by 60 before it is compared with the elapsed
                    // timestamp units; 5 gives 300.
                    if (vo.chestVo.unlock_timer * 60 <= GameTool.GetTimeStamp() - vo.time)
                    {
                        vo.unlock();
                        BaseEvent ev = new BaseEvent(GameEvent.Chest_update, null);
                        EventBus.Instance().post(ev);
                    }

                }
            }
            //-----免费数据刷新
            if (GameManager.freeCD <= GameTool.GetTimeStamp() - parkVo.freeTaskChange_time)
            {
                parkVo.freeTaskChange_time = 0;
            }

            for (int i = 0; i < gameManager.buildAry.Count; i++)
            {
                // Per-building busy map keyed by staffId: 1 means that staff member already
                // advanced an item this tick, so each works on one queued item at a time. The item
                // loop and the monster loop of the same building share the map.
                Dictionary<int, int> sDic = new Dictionary<int, int>();
                G_BuildVo bvo = gameManager.buildAry[i];
                //---检测制作-----
                for (int j = 0; j < bvo.itemAry.Count; j++)
                {
                    G_ItemVo itemVo = bvo.itemAry[j];
                    if (itemVo.time > 0)
                    {

                        if (!sDic.ContainsKey(itemVo.staffId) || sDic[itemVo.staffId] == 0)
                        {
                            sDic[itemVo.staffId] = 1;
                            itemVo.time--;

                            // A finished item frees its staff entry, so the next queued item for
                            // the same staff member can start in the same tick. For example, items
                            // A (time 1) and B (time 5) for staff 7 end this tick with A done and
                            // B at 4.
                            if (itemVo.time == 0)
                            {
                                sDic[itemVo.staffId] = 0;
                                // isCreateSucc is set here only while the building's shop view is
                                // closed; with the view open, this class leaves it unset.
                                if (!SceneTool.isViewShow(SceneTool.ShopView + "_" + bvo.buildingVo.ID.ToString()))
                                {
                                    itemVo.isCreateSucc = true;
                                    localManager.saveBuildData(gameManager.buildAry);
                                }
                            }

                        }

                    }
                }

                //-----建筑类型
                for (int j = 0; j < bvo.monsterAry.Count; j++)
                {
                    G_MonsterVo itemVo = bvo.monsterAry[j];
                    if (itemVo.time > 0)
                    {
                        if (!sDic.ContainsKey(itemVo.staffId) || sDic[itemVo.staffId] == 0)
                        {
                            sDic[itemVo.staffId] = 1;
                            itemVo.time--;
                            if (itemVo.time == 0)
                            {
                                sDic[itemVo.staffId] = 0;
                                if (!SceneTool.isViewShow(SceneTool.ShopView + "_" +
                                bvo.buildingVo.ID.ToString()))
                                {
                                    itemVo.isCreateSucc = true;
                                }
                                // A finished monster gets a unique id from parkVo.onlyId, the same
                                // counter createRole uses for customer ids, so the park and
                                // building lists are saved together.
                                itemVo.monsterId = parkVo.onlyId;
                                parkVo.onlyId++;
                                localManager.saveBuildAndParkData(parkVo, gameManager.buildAry);
                            }

                        }

                    }
                }
            }
            // Iterates backwards. The shop branch below can return from timerCall entirely, which
            // ends the tick for the remaining customers at lower indices.
            for (int i = gameManager.customerAry.Count - 1; i >= 0; i--)
            {
                G_CustomerVo guestVo = gameManager.customerAry[i];
                // buildId 0 means the customer is not at a building. Ids at or above
                // GameType.battle_scene are fight buildings; lower ids are shops.
                if (guestVo.buildId != 0)
                {
                    if (guestVo.buildId >= GameType.battle_scene)
                    {

                        // Fighting starts only after roleMove has paired the customer with a
                        // monster; a missing monster skips this customer.
                        if (guestVo.targetMonsterId != 0)
                        {
                            G_BuildVo buildVo = gameManager.getBuildVo(guestVo.buildId);
                            G_MonsterVo monsterVo = buildVo.getMonsterVo(guestVo.targetMonsterId);
                            if (monsterVo == null)
                            {
                                continue;
                            }
                            // isAttack alternates turns. While it is false, the customer's timer
                            // counts toward atkTotalTime; while it is true, the monster's does.
                            // Each side flips it after striking.
                            if (!guestVo.isAttack)
                            {
                                guestVo.atkTime++;
                                if (guestVo.atkTime >= guestVo.atkTotalTime)
                                {
                                    // A customer strike costs 20 fl and deals levelVo.atk to the
                                    // monster; a 50 hp monster hit for 20 has 30 left.
                                    guestVo.atkTime = 0;
                                    guestVo.isAttack = true;
                                    //杀怪扣魔法值
                                    guestVo.fl -= 20;
                                    guestVo.eatMagic();
                                    monsterVo.hp -= guestVo.levelVo.atk;
                                    //任务处理

                                    TaskTool.doHpTask(guestVo.levelVo.atk);
                                    // With the shop view open, the view plays and resolves the hit
                                    // through the Atk event. Otherwise, a kill or running out of
                                    // fl is resolved here through customerAtk.
                                    if (SceneTool.isViewShow(SceneTool.ShopView + "_" + guestVo.buildId.ToString()))
                                    {
                                        AtkObj atkObj = new AtkObj(guestVo.customerId, true);
                                        EventBus.Instance().post(new BaseEvent(GameEvent.Atk, atkObj));
                                    }
                                    else
                                    {
                                        // A monster kill takes precedence over fl running out on
                                        // the same strike, so isGuaiDie is true even if fl also
                                        // reached 0; customerAtk then still adds the fl need.
                                        if (monsterVo.hp <= 0)
                                        {
                                            customerAtk(buildVo, guestVo, true, Vector3.zero);

                                        }
                                        else
                                        {
                                            if (guestVo.fl <= 0)
                                            {
                                                customerAtk(buildVo, guestVo, false, Vector3.zero);
                                            }
                                        }
                                    }
                                }

                            }
                            else
                            {
                                //怪物攻击
                                monsterVo.atkTime++;
                                // Monster strike: base atk plus any per-building bonus in
                                // GameManager.monsterAddAtk, e.g. 10 + 5 = 15 damage.
                                if (monsterVo.atkTime >= monsterVo.atkTotalTime)
                                {
                                    monsterVo.atkTime = 0;
                                    int atk = monsterVo.atk;
                                    if (GameManager.monsterAddAtk.ContainsKey(guestVo.buildId))
                                    {
                                        atk += GameManager.monsterAddAtk[guestVo.buildId];
                                    }
                                    guestVo.isAttack = false;
                                    guestVo.hp -= atk;
                                    guestVo.eatHp();
                                    // As with the customer's strike, an open view handles the
                                    // result. Otherwise, a customer at or below 0 hp leaves the
                                    // fight through customerAtk with the monster still alive.
                                    if (SceneTool.isViewShow(SceneTool.ShopView + "_" + guestVo.buildId.ToString()))
                                    {
                                        AtkObj atkObj = new AtkObj(monsterVo.monsterId, false);
                                        EventBus.Instance().post(new BaseEvent(GameEvent.Atk, atkObj));
                                    }
                                    else
                                    {
                                        if (guestVo.hp <= 0)
                                        {
                                            customerAtk(buildVo, guestVo, false, Vector3.zero);

                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // Shop branch: the customer has arrived (isReach 1) and has no purchase in
                        // progress (isOpear false).
                        if (guestVo.isReach == 1 && !guestVo.isOpear)
                        {
                            bool isMe = false;
                            G_BuildVo dvo = gameManager.getBuildVo(gameManager.customerAry[i].buildId);

                            // Finds the occupied queue slot (posIndex not -1) with the smallest
                            // youxianji. Only that customer is served this tick, and ties go to
                            // the earliest slot because the comparison is strict.
                            long youX = long.MaxValue;

                            int index = -1;
                            //-----返回最小的优先顺序，先购买优先级高的  //---当购买优先级下一个消费者要买的东西比1高时，从头开始
                            for (int j = 0; j < dvo.customerPosVoAry.Count; j++)
                            {
                                if (dvo.customerPosVoAry[j].posIndex != -1 && dvo.customerPosVoAry[j].youxianji < youX)
                                {
                                    youX = dvo.customerPosVoAry[j].youxianji;
                                    index = j;
                                }
                            }

                            // index stays -1 when no slot is occupied, and then nobody is served.
                            if (index != -1 && dvo.customerPosVoAry[index].customerVo.customerId == guestVo.customerId)
                            {
                                isMe = true;
                            }
                            if (isMe)
                            {
                                // fuhao customers get no Show_shopxq bubble; the payload reads
                                // id_0_0.
                                if (guestVo.customerVo.ID != CustomerType.fuhao)
                                {
                                    EventBus.Instance().post(new BaseEvent(GameEvent.Show_shopxq, new BaseEventVo(guestVo.customerId + "_0_0")));
                                }
                                // outTime counts seconds spent at the front of the queue. Reaching
                                // outTotalTime sends the customer empty-handed to shopLeavePos,
                                // frees the slot and ends the whole tick.
                                guestVo.outTime++;
                                if (guestVo.outTime >= guestVo.outTotalTime)
                                {
                                    /*碰到购买结束的通知显示信息*/
                                    guestVo.outTime = 0;
                                    // isReach 0 plus a new targetPoint hands the customer back to
                                    // roleMove, which walks them along battleAngle to the exit.
                                    guestVo.isReach = 0;
                                    guestVo.isOpear = true;
                                    guestVo.targetPoint = new Point(gameManager.shopLeavePos.x, gameManager.shopLeavePos.y);
                                    guestVo.battleAngle = Mathf.Atan2(guestVo.targetPoint.y - guestVo.buildPos.y, guestVo.targetPoint.x - guestVo.buildPos.x);
                                    dvo.clearCustomerPos(guestVo.customerId);
                                    EventBus.Instance().post(new BaseEvent(GameEvent.Show_shopxq2, new BaseEventVo(guestVo.customerId + "_2_3")));
                                    return;
                                }
                                else
                                {
                                    // buyTime counts toward getBuySp for this building. A purchase
                                    // is attempted when it reaches that value, and the counter
                                    // then restarts.
                                    guestVo.buyTime++;
                                    if (guestVo.buyTime >= guestVo.getBuySp(dvo.buildingVo.ID))
                                    {
                                        guestVo.buyTime = 0;

                                        //------购买
                                        if (guestVo.customerVo.ID == CustomerType.fuhao)
                                        {
                                            // fuhao customers buy only when the building has
                                            // stock. They pass -1 as the index because customerBuy
                                            // takes the whole stock for them.
                                            if (dvo.itemAry.Count > 0)
                                            {
                                                guestVo.isOpear = true;
                                                guestVo.outTime = 0;
                                                // With the shop view open, the sale goes through
                                                // Ready_Sell so the view can play it and return it
                                                // via Start_Sell; otherwise it is applied at once.
                                                if (SceneTool.isViewShow(SceneTool.ShopView + "_" + guestVo.buildId.ToString()))
                                                {
                                                    BaseEventVo eventVo = new BaseEventVo();
                                                    eventVo.valVec3 = new Vector3(-1, dvo.buildingVo.ID, guestVo.customerId);
                                                    EventBus.Instance().post(new BaseEvent(GameEvent.Ready_Sell, eventVo));
                                                }
                                                else
                                                {
                                                    customerBuy(dvo, -1, i);
                                                }


                                            }
                                        }
                                        else
                                        {
                                            // Current need; xqIndex must point at a non-null entry
                                            // here.
                                            XQVo xqVo = guestVo.xqVoAry[guestVo.xqIndex];
                                            // First choice is a finished item whose ID equals the
                                            // need's targetId.
                                            int buyIndex1 = -1;//优先级最高的
                                            for (int j = 0; j < dvo.itemAry.Count; j++)
                                            {
                                                if (dvo.itemAry[j].isCreateSucc && dvo.itemAry[j].itemVo.ID == xqVo.targetId)
                                                {
                                                    buyIndex1 = j;
                                                    break;
                                                }
                                            }
                                            // Fallback among finished items whose bind_need_id
                                            // matches the need type. Items with a job list (first
                                            // entry not "0") are skipped unless the list contains
                                            // the customer's job. An item whose race_priority
                                            // lists the customer's race is taken at once;
                                            // otherwise the highest item ID wins, so candidates 3
                                            // and 7 without a race match give 7.
                                            if (buyIndex1 == -1)
                                            {
                                                int id = -1;
                                                for (int j = 0; j < dvo.itemAry.Count; j++)
                                                {
                                                    G_ItemVo item2 = dvo.itemAry[j];
                                                    if (item2.isCreateSucc && item2.itemVo.bind_need_id == xqVo.type)
                                                    {
                                                        if (item2.itemVo.job_need[0] != "0")
                                                        {
                                                            if (Array.IndexOf(item2.itemVo.job_need, guestVo.customerVo.job.ToString()) == -1)
                                                            {
                                                                continue;
                                                            }
                                                        }
                                                        if (item2.itemVo.race_priority[0] != "0")
                                                        {
                                                            if (Array.IndexOf(item2.itemVo.race_priority, guestVo.customerVo.race.ToString()) != -1)
                                                            {
                                                                buyIndex1 = j;
                                                                break;
                                                            }
                                                        }
                                                        if (id < item2.itemVo.ID)
                                                        {
                                                            id = item2.itemVo.ID;
                                                            buyIndex1 = j;
                                                        }
                                                    }

                                                }
                                            }
                                            // isOpear blocks this customer from starting another
                                            // purchase until customerBuy clears it.
                                            if (buyIndex1 != -1)
                                            {
                                                guestVo.isOpear = true;
                                                guestVo.outTime = 0;
                                                G_ItemVo itemVo = dvo.itemAry[buyIndex1];
                                                if (SceneTool.isViewShow(SceneTool.ShopView + "_" + guestVo.buildId.ToString()))
                                                {
                                                    BaseEventVo eventVo = new BaseEventVo();
                                                    eventVo.valVec3 = new Vector3(buyIndex1, dvo.buildingVo.ID, guestVo.customerId);
                                                    // With the view open, a price × need above the
                                                    // customer's gold posts MONEY_NOT instead of
                                                    // Ready_Sell. customerBuy makes the same check when
                                                    // it is called directly.
                                                    if (itemVo.getSaleGold
                                                    (dvo.buildingVo.ID, dvo.buildingVo.build_cost) * xqVo.num > guestVo.gold)
                                                    {
                                                        EventBus.Instance().post(new BaseEvent(GameEvent.MONEY_NOT, eventVo));
                                                    }
                                                    else
                                                    {
                                                        EventBus.Instance().post(new BaseEvent(GameEvent.Ready_Sell, eventVo));
                                                    }

                                                }

                                                else
                                                {
                                                    customerBuy(dvo, buyIndex1, i);
                                                }
                                            }



                                        }

                                    }

                                }

                            }

                        }

                    }
                }
            }
        }
    }

    /// <summary>
    /// Ends a customer's fight. On a monster kill (isGuaiDie), it awards exp and drops and removes
    /// or refills the monster. In every case, it frees the customer's fighting slot and sends them
    /// toward the side exit, adding need 2 when hp is at or below 0 and type_3 when fl is.
    /// </summary>
    void customerAtk(G_BuildVo buildVo, G_CustomerVo gVo, bool isGuaiDie, Vector3 deadPos)
    {

        if (isGuaiDie)
        {
            int exp = 0;
            int itemId = 0;
            for (int i = 0; i < buildVo.monsterAry.Count; i++)
            {
                G_MonsterVo monsterVo = buildVo.monsterAry[i];
                // The killed monster is the one whose id matches targetMonsterId; num is how many
                // remain in that stack.
                if (monsterVo.monsterId == gVo.targetMonsterId)
                {
                    itemId = monsterVo.itemVo.ID;
                    exp = monsterVo.getSaleExp();
                    TaskTool.doYdTask(4, 1, null);
                    monsterVo.num--;
                    // An emptied stack is removed and passed to createMonsterBj; otherwise the
                    // next monster starts at full hp.
                    if (monsterVo.num <= 0)
                    {
                        buildVo.monsterAry.RemoveAt(i);
                        gameManager.createMonsterBj(buildVo, monsterVo);
                    }
                    else
                    {
                        monsterVo.hp = monsterVo.maxHp;
                    }
                    break;
                }

            }

            // The fight fulfilled the current need, so it is cleared; xqIndex must be in range
            // here or the assignment throws.
            gVo.xqVoAry[gVo.xqIndex] = null;
            gVo.xqIndex = -1;
            //------怪物掉落道具计算
            int rd = UnityEngine.Random.Range(0, 100);
            // While the first task condition has id 11, the roll is forced to 1, guaranteeing
            // exactly one drop.
            if (gameManager.taskVo.taskCondVoAry[0].taskCondVo.condition_id == 11)//是否是乘势而起任务
            {
                rd = 1;
            }
            // Drop count from a 0-99 roll: below 80 gives 1, 80-89 gives 2, 90-94 gives 3, 95-97
            // gives 4, and 98-99 gives none.
            int count = 0;
            if (rd < 80)
            {
                count = 1;
            }
            else if (rd < 90)
            {
                count = 2;
            }
            else if (rd < 95)
            {
                count = 3;
            }
            else if (rd < 98)
            {
                count = 4;
            }
            List<int> dlIdAry = new List<int>();
            //掉落

            int shun = UnityEngine.Random.Range(0, 2);
            // shun picks the scan direction over dlAry at random, so either end of the list may
            // get first pick.
            if (shun == 0)
            {
                while (count > 0)
                {
                    // Each pass takes one unit from every finished entry with stock until count is
                    // used up; a pass that takes nothing ends the loop. For example, count 3 over
                    // A (num 1) and B (num 5), scanning forward, takes A, B, then B.
                    bool ov = true;
                    for (int i = 0; i < buildVo.dlAry.Count; i++)
                    {
                        G_ItemVo itemVo = buildVo.dlAry[i];
                        if (itemVo.num > 0 && itemVo.isCreateSucc)
                        {
                            itemVo.num--;
                            exp += itemVo.getSaleExp();
                            dlIdAry.Add(itemVo.itemVo.ID);
                            TaskTool.doZhanlipTask(1, itemVo.itemVo.ID);
                            count--;
                            if (count <= 0)
                            {
                                break;
                            }
                            else
                            {
                                ov = false;
                            }
                        }
                    }
                    // ov stays true when the pass found nothing, or when it took the last needed
                    // unit and broke out.
                    if (ov)
                    {
                        break;
                    }
                }
            }
            else if (shun == 1)
            {
                while (count > 0)
                {
                    bool ov = true;
                    for (int i = buildVo.dlAry.Count - 1; i >= 0; i--)
                    {
                        G_ItemVo itemVo = buildVo.dlAry[i];
                        if (itemVo.num > 0 && itemVo.isCreateSucc)
                        {
                            itemVo.num--;
                            exp += itemVo.getSaleExp();
                            dlIdAry.Add(itemVo.itemVo.ID);
                            TaskTool.doZhanlipTask(1, itemVo.itemVo.ID);
                            count--;
                            if (count <= 0)
                            {
                                break;
                            }
                            else
                            {
                                ov = false;
                            }
                        }
                    }
                    if (ov)
                    {
                        break;
                    }
                }
            }
            //删除掉落物0的个数
            for (int i = buildVo.dlAry.Count - 1; i >= 0; i--)
            {
                // Emptied drop entries are removed after the passes, not during them, so the
                // indices used above stay stable.
                if (buildVo.dlAry[i].num <= 0)
                {
                    buildVo.dlAry.RemoveAt(i);
                }
            }
            TaskTool.doYdTask(27, exp, null);
            TaskTool.doMonsterTask(gVo.customerVo.job, gVo.customerVo.race, itemId, exp, 1);
            // exp is the monster's getSaleExp plus getSaleExp of every dropped unit.
            parkVo.exp += exp;
            localManager.saveBuildAndParkData(parkVo, gameManager.buildAry);
            showBaseData();
            // The Piao_zi payload is buildingId_exp_gold_customerId, with gold 0 for a fight.
            EventBus.Instance().post(new BaseEvent(GameEvent.Piao_zi, new BaseEventVo(buildVo.buildingVo.ID.ToString() + "_" + exp.ToString() + "_0_" + gVo.customerId.ToString())));
            EventBus.Instance().post(new BaseEvent(GameEvent.Update_item, new BaseEventVo(buildVo.buildingVo.ID)));
            if (dlIdAry.Count > 0)
            {
                TaskTool.doYdTask(11, 0, null);
                TaskTool.doYdTask(24, dlIdAry.Count, null);
                ZhanliObj z = new ZhanliObj(dlIdAry, gVo, deadPos, buildVo.buildingVo.ID);
                EventBus.Instance().post(new BaseEvent(GameEvent.Show_Zhanlip, z));
            }
        }
        // guaiPosAry holds customer ids per fighting slot; this customer's slot is reset to 0 so
        // it can be reused.
        int posIndex = Array.IndexOf(buildVo.guaiPosAry, gVo.customerId);
        if (posIndex != -1)
        {
            buildVo.guaiPosAry[posIndex] = 0;
        }
        gVo.targetMonsterId = 0;
        gVo.isStartBattle = 0;
        // The exit point follows the side the customer fought on; any other battleDirt keeps the
        // previous targetPoint.
        if (gVo.battleDirt == "left")
        {
            gVo.targetPoint = new Point(gameManager.battleLeftPos.x, gameManager.battleLeftPos.y);
        }
        else if (gVo.battleDirt == "right")
        {
            gVo.targetPoint = new Point(gameManager.battleRightPos.x, gameManager.battleRightPos.y);
        }

        // battleAngle is the heading roleMove uses for each 0.02 step toward the new target.
        gVo.battleAngle = Mathf.Atan2(gVo.targetPoint.y - gVo.buildPos.y, gVo.targetPoint.x - gVo.buildPos.x);
        if (gVo.hp <= 0)
        {
            GameManager.addXQ(gVo, 2);
        }
        if (gVo.fl <= 0)
        {
            GameManager.addXQ(gVo, XQType.type_3);
        }
    }

    /// <summary>
    /// Settles a purchase. youxianji is an index into buildVo.itemAry, or -1 for fuhao. Every path
    /// ends with the customer's queue slot freed, isOpear and isReach cleared, and the customer
    /// heading to shopLeavePos.
    /// </summary>
    void customerBuy(G_BuildVo buildVo, int youxianji, int customerIndex)
    {

        /*1.购买失败消费者的行为
         * 2.购买成功消费者的行为
         * 3.增加全局金币
         * 4.设置道具的状态
         * */
        G_CustomerVo customerVo = gameManager.customerAry[customerIndex];
        if (customerVo.customerVo.ID == CustomerType.fuhao)
        {
            int allGold = 0;
            int uAllExp = 0;
            // fuhao customers buy the whole stock. Each entry adds price × num gold and exp × num,
            // is removed (iterating backwards, so removal skips nothing) and is passed to
            // createBj. Their gold is not checked.
            for (int i = buildVo.itemAry.Count - 1; i >= 0; i--)
            {
                G_ItemVo itemVo = buildVo.itemAry[i];
                allGold += itemVo.getSaleGold(buildVo.buildingVo.ID, buildVo.buildingVo.build_cost) * itemVo.num;
                uAllExp += itemVo.getSaleExp() * itemVo.num;
                //删除物品
                buildVo.itemAry.RemoveAt(i);
                gameManager.createBj(buildVo, itemVo);
                TaskTool.dobuyTask(-1, -1, itemVo.itemVo.ID, itemVo.itemVo.bind_need_id, itemVo.num, itemVo.getSaleGold(buildVo.buildingVo.ID, buildVo.buildingVo.build_cost) * itemVo.num, buildVo.buildingVo.ID);
            }
            parkVo.addGold(allGold);
            parkVo.exp += uAllExp;
            localManager.saveBuildAndParkData(parkVo, gameManager.buildAry);
            showBaseData();
            EventBus.Instance().post(new BaseEvent(GameEvent.Piao_zi, new BaseEventVo(buildVo.buildingVo.ID.ToString() + "_"
                + uAllExp.ToString() + "_" + allGold.ToString() + "_0")));
            EventBus.Instance().post(new BaseEvent(GameEvent.Update_item, new BaseEventVo(buildVo.buildingVo.ID)));
            EventBus.Instance().post(new BaseEvent(GameEvent.Show_shopxq2, new BaseEventVo(customerVo.customerId + "_1_3")));
        }
        else
        {
            // The sale can come back from the view after the stock has changed, so the index, the
            // current need and the need type are checked again. Any mismatch sends the customer
            // away without a sale.
            G_ItemVo itemVo = null;
            if (buildVo.itemAry.Count > youxianji)
            {
                itemVo = buildVo.itemAry[youxianji];
            }
            XQVo xv = null;
            if (customerVo.xqIndex >= 0 && customerVo.xqVoAry.Length > customerVo.xqIndex)
            {
                xv = customerVo.xqVoAry[customerVo.xqIndex];
            }
            if (itemVo == null || xv == null || itemVo.itemVo.bind_need_id != xv.type)
            {
                Debug.Log("ss:" + customerVo.xqIndex);
                buildVo.clearCustomerPos(customerVo.customerId);
                customerVo.isOpear = false;
                customerVo.isReach = 0;
                customerVo.targetPoint = new Point(gameManager.shopLeavePos.x, gameManager.shopLeavePos.y);
                customerVo.battleAngle = Mathf.Atan2(customerVo.targetPoint.y - customerVo.buildPos.y, customerVo.targetPoint.x - customerVo.buildPos.x);
                return;
            }
            //判断金额是否足够   true false
            if (itemVo.getSaleGold(buildVo.buildingVo.ID, buildVo.buildingVo.build_cost) * xv.num > customerVo.gold)
            {
                // Too little gold means nothing is sold. isReadLeave makes roleMove call
                // customerLeave with isNotMoney once the customer reaches the exit.
                customerVo.isReadLeave = true;
                EventBus.Instance().post(new BaseEvent(GameEvent.Show_shopxq2, new BaseEventVo(customerVo.customerId + "_3_3")));
            }
            else
            {
                int gold = 0;
                int exp = 0;
                //一次性买下，如果需求小于库存，直接减去需求，如果需求大于库存，库存置0
                int num = 0;
                // Sells the smaller of stock and need. Stock 5 with need 3 leaves stock 2 and need
                // 0; stock 2 with need 3 leaves stock 0 and need 1. Gold and exp use the amount
                // actually sold.
                if (itemVo.num > xv.num)
                {
                    itemVo.num -= xv.num;
                    gold = itemVo.getSaleGold(buildVo.buildingVo.ID, buildVo.buildingVo.build_cost) * xv.num;
                    exp = itemVo.getSaleExp() * xv.num;
                    num = xv.num;
                    xv.num = 0;
                }
                else
                {
                    xv.num -= itemVo.num;
                    gold = itemVo.getSaleGold(buildVo.buildingVo.ID, buildVo.buildingVo.build_cost) * itemVo.num;
                    exp = itemVo.getSaleExp() * itemVo.num;
                    num = itemVo.num;
                    itemVo.num = 0;
                }

                customerVo.itemAry.Add(itemVo);
                // type_9 items change the customer's weapon skin through Change_wuqi.
                if (itemVo.itemVo.bind_need_id == XQType.type_9)//武器提升
                {
                    BaseEventVo eventVo = new BaseEventVo();
                    eventVo.valint = buildVo.buildingVo.ID;
                    eventVo.valstr = itemVo.itemVo.item_icon;
                    eventVo.vallong = customerVo.customerId;
                    EventBus.Instance().post(new BaseEvent(GameEvent.Change_wuqi, eventVo));
                }
                //--附加技能
                List<Business_skillVo> skillVos = itemVo.getSkillVo();
                for (int i = 0; i < skillVos.Count; i++)
                {
                    // type_17 adds para[2] percent to the price when the customer's race is
                    // para[0] or para[1], capped so the total does not exceed the customer's gold.
                    // For example, a price of 200 at 20% becomes 240, but a customer holding 220
                    // pays 220.
                    if (skillVos[i].skill_type == SkillType.type_17)//种族消费优惠
                    {
                        int pl = int.Parse(skillVos[i].type_para[0]);
                        int pl2 = int.Parse(skillVos[i].type_para[1]);

                        if (customerVo.customerVo.race == pl || customerVo.customerVo.race == pl2)
                        {
                            int jia = gold * int.Parse(skillVos[i].type_para[2]) / 100;
                            if (((gold + jia) > customerVo.gold))//消费优惠
                            {
                                jia = customerVo.gold - gold;
                            }
                            gold += jia;
                        }
                    }//职业消费优惠
                    else if (skillVos[i].skill_type == SkillType.type_18)
                    {
                        // type_18 works the same way, keyed on the customer's sex matching
                        // para[0], with para[1] as the percent.
                        int pl = int.Parse(skillVos[i].type_para[0]);
                        if (customerVo.customerVo.sex == pl)
                        {
                            int jia = gold * int.Parse(skillVos[i].type_para[1]) / 100;
                            if (((gold + jia) > customerVo.gold))//消费优惠
                            {
                                jia = customerVo.gold - gold;
                            }
                            gold += jia;
                        }
                    }
                }
                // Exp from the sale goes to the park, and the adjusted gold moves from the
                // customer to the park.
                parkVo.exp += exp;
                customerVo.gold -= gold;
                parkVo.addGold(gold);
                //处理消费者  被要求的数量
                if (xv.num <= 0)
                {
                    // A fully met need is cleared and xqIndex set to -1, so the next nextXQ call
                    // advances to index 0.
                    customerVo.xqVoAry[customerVo.xqIndex] = null;
                    customerVo.xqIndex = -1;

                    skillVos = itemVo.getSkillVo();//销售特效
                    for (int i = 0; i < skillVos.Count; i++)
                    {
                        // type_9 sale skill: if a 0-99 roll is below para[1], the customer gets a
                        // new need of type para[0].
                        if (skillVos[i].skill_type == SkillType.type_9)
                        {
                            int xd = int.Parse(skillVos[i].type_para[0]);
                            int jilv = int.Parse(skillVos[i].type_para[1]);
                            int rd = UnityEngine.Random.Range(0, 100);
                            if (rd < jilv)
                            {
                                GameManager.addXQ(customerVo, xd);
                            }
                        }
                    }
                }
                //处理道具  数量
                if (itemVo.num <= 0)
                {
                    // Removal by index is still valid because nothing was removed from itemAry
                    // earlier in this call.
                    buildVo.itemAry.RemoveAt(youxianji);
                    gameManager.createBj(buildVo, itemVo);
                }
                if (customerVo.hp <= 0)
                {
                    customerVo.eatHp();
                }
                if (customerVo.fl <= 0)
                {
                    customerVo.eatMagic();
                }
                TaskTool.dobuyTask(customerVo.customerVo.job, customerVo.customerVo.race, itemVo.itemVo.ID, itemVo.itemVo.bind_need_id, num, gold, buildVo.buildingVo.ID);
                localManager.saveBuildAndParkData(parkVo, gameManager.buildAry);
                showBaseData();
                EventBus.Instance().post(new BaseEvent(GameEvent.Piao_zi, new BaseEventVo(buildVo.buildingVo.ID.ToString()
                    + "_" + exp.ToString() + "_" + gold.ToString() + "_0")));
                EventBus.Instance().post(new BaseEvent(GameEvent.Update_item, new BaseEventVo(buildVo.buildingVo.ID)));
                EventBus.Instance().post(new BaseEvent(GameEvent.Show_shopxq2, new BaseEventVo(customerVo.customerId + "_1_3")));
                // A partly met need keeps its remaining num and its xqIndex.
                if (xv.num > 0)
                {
                    Debug.Log("没有买够");
                }
            }
        }
        // Shared tail: frees the queue slot, clears the in-progress flag and heads for
        // shopLeavePos; roleMove decides what happens on arrival.
        buildVo.clearCustomerPos(customerVo.customerId);
        customerVo.isOpear = false;
        customerVo.isReach = 0;
        customerVo.targetPoint = new Point(gameManager.shopLeavePos.x, gameManager.shopLeavePos.y);
        customerVo.battleAngle = Mathf.Atan2(customerVo.targetPoint.y - customerVo.buildPos.y, customerVo.targetPoint.x - customerVo.buildPos.x);
    }

    void Update()
    {

        // Nothing ticks or moves before initData, while customers are being chosen, or while a
        // dialogue box is open.
        if (isInit && !isSelRole&&!TaskTool.duihuaDialog.isShow)
        {
            secondTime += Time.deltaTime;
            if (secondTime >= 1)
            {
                secondTime = 0;
                timerCall(null);
                // Update_Second is posted only while a scene view is open.
                if (SceneTool.isViewShow())
                {
                    EventBus.Instance().post(new BaseEvent(GameEvent.Update_Second, null));
                }
                // Reloads the reward ad when ADTool.cacheTime is set and more than 3000 old.
                if (ADTool.cacheTime != 0 && GameTool.GetTimeStamp() > ADTool.cacheTime + 3000)
                {
                    ADTool.LoadRewardAd(rewardAdId);
                }
            }
            minuteTime += Time.deltaTime;
            if (minuteTime >= 60)
            {
                minuteTime = 0;
                localManager.saveTimeData();
            }
            // Movement runs every frame, unlike timerCall, and animation play and stop follow
            // after positions change.
            roleMove();
            rolePlayAndStop();
        }

    }
    void LateUpdate()
    {
        // zoom runs in LateUpdate, after Update's movement. Escape, which Unity also reports for
        // the Android back key, opens a quit confirmation.
        zoom();//计算缩放
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            tishiDialog.setData("提示", "是否退出游戏", 0, () =>
            {
                Application.Quit();

            });
            tishiDialog.show();
        }
    }
    /// <summary>
    /// Animations run only for roles whose local x lies strictly between -2 and 22. While any view
    /// covers the scene, every role is stopped.
    /// </summary>
    void rolePlayAndStop()
    {

        if (!BaseScene.isViewAllShow())
        {
            for (int i = 0; i < roleAry.Count; i++)
            {
                if (roleAry[i].transform.localPosition.x <= -2 || roleAry[i].transform.localPosition.x >= 22)
                {
                    if (roleAry[i].isPlay())
                        roleAry[i].stop();
                }
                else
                {
                    if (!roleAry[i].isPlay())
                        roleAry[i].play();
                }
            }
        }
        else
        {
            for (int i = 0; i < roleAry.Count; i++)
            {
                if (roleAry[i].isPlay())
                    roleAry[i].stop();
            }
        }
    }


    #region 事件执行区

    /// <summary>
    /// Loads all saved data, runs the time check, then builds the scene. isInit is set only after
    /// the check passes, so a failed check leaves Update idle until an ad reward calls initData
    /// again.
    /// </summary>
    void initData()
    {
        ADTool.LoadRewardAd(rewardAdId);
        localManager.ReadTimeData();
        localManager.ReadData();
        //初始化数据---------
        gameManager.buildAry = localManager.getBuildData();
        gameManager.staffAry = localManager.getStaffData();
        gameManager.customerAry = localManager.getCustomerData();
        parkVo = localManager.getParkData();
        if (checkZuobi(1))
        {
            return;
        }
        isInit = true;
        gameManager.parkVo = parkVo;
        gameManager.taskVo = localManager.getTaskData();
        gameManager.chestVoAry = localManager.getChestData();
        gameManager.teSkillHandle();
        gameManager.staffTeSkill();
        if (parkVo.openTime3 == 0)
        {
            parkVo.mfBxCount = 3;
            parkVo.buyZuanNum = 5;
        }
        else
        {
            if (GameTool.GetTimeDate(parkVo.openTime3) < GameTool.GetTimeDate())
            {
                parkVo.mfBxCount = 3;
                parkVo.buyZuanNum = 5;
            }
        }
        parkVo.openTime3 = GameTool.GetTimeStamp();
        localManager.saveParkData(parkVo);

        // On first launch there is no saved camera. The defaults are scale 0.5, X at the lower pan
        // clamp for that scale, and Y at -orthographicSize, the upper pan clamp.
        if (parkVo.moveScaleAry[0] == null)
        {
            parkVo.moveScaleAry[0] = (0.5f).ToString();
            parkVo.moveScaleAry[1] = (-bgP.x * 0.5f / 100 + Camera.main.orthographicSize * Screen.width / Screen.height).ToString();
            parkVo.moveScaleAry[2] = (-Camera.main.orthographicSize).ToString();
        }
        scale = float.Parse(parkVo.moveScaleAry[0]);
        mainCtn.localScale = new Vector3(scale, scale, 1);
        mainCtn.position = new Vector3(float.Parse(parkVo.moveScaleAry[1]), float.Parse(parkVo.moveScaleAry[2]));
        SetDialog.loopAudio(this, 1);
        initBuild();
        showBaseData();
        showTask();
        // fc and gk_max are refreshed from config for the saved level on each launch; img_gk below
        // uses the new cap.
        Player_levelVo plv = configManager.getPLvVoByLv(parkVo.curLv);
        parkVo.fc = plv.Standard;
        parkVo.gk_max = plv.vilage_count;

        // When the current task's accpet_con_para[0] is "0", the intro panel starts at
        // isYDTextCount (0 at launch) with a fade-in; otherwise the task guide starts directly.
        if (gameManager.taskVo.taskVo.accpet_con_para[0] == "0")
        {
            img_yd.gameObject.SetActive(true);
            txt_yd.text = ydAry[isYDTextCount];
            Color fc = txt_yd.color;
            fc.a = 0;
            txt_yd.color = fc;
            txt_yd.DOFade(1, 0.5f);
        }
        else
        {
            img_yd.gameObject.SetActive(false);
            TaskTool.showYdTask(gameManager.taskVo, "mainView", null, null, false);

        }
        img_gk.Find("Text").GetComponent<Text>().text = gameManager.customerAry.Count.ToString() + "/" + parkVo.gk_max.ToString();

        // Offline gold is checked here at launch and again by pauseToBack after each resume.
        lixian();
        // From level 4, ShuiBX is refreshed and floated, after first being hidden if no free
        // chests remain; below level 4 it is hidden.
        if (parkVo.curLv >= 4)
        {
            if (parkVo.mfBxCount <= 0)
            {
                shuixiang.gameObject.SetActive(false);
            }
            shuixiang.changePinzhi();
            EffectTool.ppMoveY(shuixiang.transform, 0.05f, 0.5f);
        }
        else
        {
            shuixiang.gameObject.SetActive(false);
        }
        TaskTool.showLvDH();
        EffectTool.ppScale(btn_zhao.transform, 0.05f, 0.5f);
    }

    /// <summary>
    /// Detects a saved openTime3 more than 600 timestamp units ahead of the clock, e.g. 10000
    /// against now 9000 (10000 &gt; 9600). The first detection (zuobiNum 0) shows an ad dialog
    /// whose reward resumes through AD_jl; later detections hide the map. type chooses whether the
    /// reward continues with initData (1) or pauseToBack (2). Returns true whenever the time is
    /// ahead, so the caller stops.
    /// </summary>
    bool checkZuobi(int type)
    {

        if (parkVo.openTime3 > GameTool.GetTimeStamp()+600)
        {
            if (parkVo.zuobiNum <= 0)
            {
                if (type == 1)
                {
                    tlzsDialog.setData("提示", "检测到作弊，作为惩罚，需要观看广告才能进入游戏,下次发现将不能进入游戏", ADType.type_enter1, 0, -1, null);
                }
                else
                {
                    tlzsDialog.setData("提示", "检测到作弊，作为惩罚，需要观看广告才能进入游戏,下次发现将不能进入游戏", ADType.type_enter2, 0, -1, null);
                }
                tlzsDialog.show();
            }
            else
            {
                mainCtn.gameObject.SetActive(false);
                SceneTool.prompt("检测到多次作弊,游戏出现异常");
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Writes the task panel text from taskVo.accept (0 not started, 1 in progress, 2 time expired,
    /// anything else complete), then sizes img_task to fit.
    /// </summary>
    void showTask()
    {
        if (gameManager.taskVo.accept == 0)
        {
            txt_task.text = "开启一项新任务或者挑战";
        }
        else if (gameManager.taskVo.accept == 1)
        {
            // misson_type 1 shows the first condition with state 0. Type 2 shows the first
            // condition against a total scaled by level and hard.
            if (gameManager.taskVo.taskVo.misson_type == 1)
            {
                for (int i = 0; i < gameManager.taskVo.taskCondVoAry.Count; i++)
                {
                    G_TaskCondVo condVo = gameManager.taskVo.taskCondVoAry[i];
                    if (condVo.state == 0)
                    {
                        txt_task.text = condVo.getMainDesc(condVo.num, condVo.taskCondVo.baseVal);
                        break;
                    }

                }
            }
            else if (gameManager.taskVo.taskVo.misson_type == 2)
            {
                G_TaskCondVo condVo = gameManager.taskVo.taskCondVoAry[0];
                int all = condVo.getTotal(parkVo.curLv, gameManager.taskVo.hard);
                txt_task.text = condVo.getMainDesc(condVo.num, all);

            }

        }
        else if (gameManager.taskVo.accept == 2)
        {
            txt_task.text = "任务时间到，请重新开启";
        }
        else
        {
            txt_task.text = "任务已完成";
            img_task.Find("Image").gameObject.SetActive(true);
            EffectTool.ppScale(img_task.Find("Image"), 0.1f, 0.3f);
        }
        //改变img_task的宽度
        string str = txt_task.text;
        // Width estimate: every character except the brackets counts 1, and the bracketed span
        // adds half its length again, rounded up. For example, "abc(12/30)" counts 8 + ceil(7 / 2)
        // = 12, which makes two 9-unit lines, so the height is 2 × 30 + 20 = 80. Only the last "("
        // and ")" positions are used.
        int count = 0;
        int start = 0;
        int end = 0;
        for (int i = 0; i < str.Length; i++)
        {
            string s = str.Substring(i, 1);
            if (s == "(")
            {
                start = i;
            }
            else if (s == ")")
            {
                end = i;
            }
            else
            {
                count += 1;
            }
        }
        if (end != 0)
        {
            count += (int)Mathf.Ceil(str.Substring(start, end - start + 1).Length / 2.0f);
        }
        float os = Mathf.Ceil(count / 9.0f) * 30 + 20;
        // Timed challenges append the remaining time (taskCD minus the time since the start) and
        // add 60 to the height for the two extra lines.
        if (gameManager.taskVo.accept == 1 && gameManager.taskVo.taskVo.misson_type == 2
             && gameManager.taskVo.isTimeTask == 1)
        {
            int timer = GameManager.taskCD - (GameTool.GetTimeStamp() - gameManager.taskVo.time);
            txt_task.text += "\n\n剩余时间 " + GameTool.showTimeStr(timer);
            os += 60;
        }
        img_task.GetComponent<RectTransform>().sizeDelta = new Vector2(255, os);




    }

    /// <summary>
    /// Syncs buildings with the player's level at startup. Buildings unlocked at curLv but not
    /// owned are unlocked on the map; fight buildings are created at level 1 automatically, while
    /// shop buildings wait for purchase. Every owned building is then shown. Default staff are
    /// created only when none are saved.
    /// </summary>
    void initBuild()
    {
        List<BuildingVo> list = configManager.getUnlockBuildAry(parkVo.curLv);
        for (int i = 0; i < list.Count; i++)
        {
            bool isHave = false;
            for (int j = 0; j < gameManager.buildAry.Count; j++)
            {
                if (list[i].ID == gameManager.buildAry[j].buildingVo.ID)
                {
                    isHave = true;
                    break;
                }
            }
            if (!isHave)
            {
                for (int j = 0; j < buildViewAry.Length; j++)
                {
                    if (buildViewAry[j].id == list[i].ID)
                    {
                        buildViewAry[j].unlock();
                        if (buildViewAry[j].id >= GameType.battle_scene)
                        {
                            G_BuildVo vo = new G_BuildVo();
                            vo.buildingVo = configManager.getBuildingVo(buildViewAry[j].id);
                            vo.levelVo = configManager.getBuildLvVo(1);
                            vo.customerSeatVo = configManager.getCustomerSeatVo(1);
                            vo.staffSeatVo = configManager.getStaffSeatVo(1);
                            vo.huojiaVo = configManager.getHuojiaVo(1);
                            vo.specialSkillVo = configManager.getSpecialSkillVo(1);
                            vo.spoilsVo = configManager.getSpoilsVo(1);
                            gameManager.buildAry.Add(vo);
                            localManager.saveBuildData(gameManager.buildAry);
                        }

                    }
                }
            }
        }
        for (int i = 0; i < gameManager.buildAry.Count; i++)
        {
            for (int j = 0; j < buildViewAry.Length; j++)
            {
                if (buildViewAry[j].id == gameManager.buildAry[i].buildingVo.ID)
                {
                    buildViewAry[j].show();
                }
            }
        }
        //初始化
        if (gameManager.staffAry.Count <= 0)
        {
            List<StaffVo> sAry = configManager.getUseStaffAry(parkVo.curLv);
            for (int i = 0; i < sAry.Count; i++)
            {
                //创建员工
                G_StaffVo gsVo = new G_StaffVo();
                gsVo.staffVo = sAry[i];
                gsVo.levelVo = configManager.getStaffLvVo(gsVo.staffVo.quality, 1);

                for (int j = 0; j < gsVo.staffVo.skill.Length; j++)
                {
                    int skillId = int.Parse(gsVo.staffVo.skill[j]);
                    G_SkillVo skillVo = new G_SkillVo();
                    skillVo.skillVo = configManager.getBusinessSkillVo(skillId);
                    // A skill level row is looked up only for skill types listed in
                    // GameType.type_skillLimit; other skills get no levelVo.
                    if (Array.IndexOf(GameType.type_skillLimit, skillVo.skillVo.skill_type) != -1)
                    {
                        skillVo.levelVo = configManager.getBusinessSkillLvVo(1, skillVo.skillVo.skill_type, skillVo.skillVo.skill_quality);
                    } gsVo.skillAry.Add(skillVo);

                }
                gameManager.staffAry.Add(gsVo);

            }
            localManager.saveStaffData(gameManager.staffAry);

        }

    }

    /// <summary>
    /// Runs after a level-up from showExp. It repeats initBuild's unlock and show pass for the new
    /// level, appends staff from getUseStaffAry whether or not staff already exist, posts
    /// Level_upgrade and queues the level-up dialog.
    /// </summary>
    void upgrade()
    {
        // Refreshes the customer cap label because showExp has just changed gk_max.
        img_gk.Find("Text").GetComponent<Text>().text = gameManager.customerAry.Count.ToString() + "/" + parkVo.gk_max.ToString();
        List<BuildingVo> list = configManager.getUnlockBuildAry(parkVo.curLv);

        for (int i = 0; i < list.Count; i++)
        {
            bool isHave = false;
            for (int j = 0; j < gameManager.buildAry.Count; j++)
            {
                if (list[i].ID == gameManager.buildAry[j].buildingVo.ID)
                {
                    isHave = true;
                    break;
                }
            }
            if (!isHave)
            {
                for (int j = 0; j < buildViewAry.Length; j++)
                {
                    if (buildViewAry[j].id == list[i].ID)
                    {
                        buildViewAry[j].unlock();
                        if (buildViewAry[j].id >= GameType.battle_scene)
                        {
                            G_BuildVo vo = new G_BuildVo();
                            vo.buildingVo = configManager.getBuildingVo(buildViewAry[j].id);
                            vo.levelVo = configManager.getBuildLvVo(1);
                            vo.customerSeatVo = configManager.getCustomerSeatVo(1);
                            vo.staffSeatVo = configManager.getStaffSeatVo(1);
                            vo.huojiaVo = configManager.getHuojiaVo(1);
                            vo.specialSkillVo = configManager.getSpecialSkillVo(1);
                            vo.spoilsVo = configManager.getSpoilsVo(1);
                            gameManager.buildAry.Add(vo);
                            localManager.saveBuildData(gameManager.buildAry);
                        }

                    }
                }
            }
        }
        for (int i = 0; i < gameManager.buildAry.Count; i++)
        {
            for (int j = 0; j < buildViewAry.Length; j++)
            {
                if (buildViewAry[j].id == gameManager.buildAry[i].buildingVo.ID)
                {
                    buildViewAry[j].show();
                }
            }
        }
        List<StaffVo> sAry = configManager.getUseStaffAry(parkVo.curLv);
        for (int i = 0; i < sAry.Count; i++)
        {
            //创建员工
            G_StaffVo gsVo = new G_StaffVo();
            gsVo.staffVo = sAry[i];
            gsVo.levelVo = configManager.getStaffLvVo(gsVo.staffVo.quality, 1);

            for (int j = 0; j < gsVo.staffVo.skill.Length; j++)
            {
                int skillId = int.Parse(gsVo.staffVo.skill[j]);
                G_SkillVo skillVo = new G_SkillVo();
                skillVo.skillVo = configManager.getBusinessSkillVo(skillId);
                if (Array.IndexOf(GameType.type_skillLimit, skillVo.skillVo.skill_type) != -1)
                {
                    skillVo.levelVo = configManager.getBusinessSkillLvVo(1, skillVo.skillVo.skill_type, skillVo.skillVo.skill_quality);
                } gsVo.skillAry.Add(skillVo);

            }
            gameManager.staffAry.Add(gsVo);

        }
        localManager.saveStaffData(gameManager.staffAry);

        BaseEvent upgradeEvent = new BaseEvent(GameEvent.Level_upgrade, null);//升级交由view处理;
        // The upgrade dialog waits 0.1 s. If a view or dialogue is open by then, isShowUp defers
        // it to Close_View or DH_Change_YD.
        EventBus.Instance().post(upgradeEvent); StartCoroutine(TimerDelay.DelayToInvoke(() =>
        {
            if (!SceneTool.isViewShow() && !TaskTool.duihuaDialog.isShow)
            {
                isShowUp = false;
                upgradeDialog.show();
            } else
            {
                isShowUp = true;
            }
        }, 0.1f));
        // Shows ShuiBX at the same point pauseToBack would, if the new level reaches 4 and free
        // chests remain.
        if (parkVo.curLv >= 4 && !shuixiang.gameObject.activeSelf && parkVo.mfBxCount > 0)
        {
            shuixiang.gameObject.SetActive(true);
            shuixiang.changePinzhi();
            EffectTool.ppMoveY(shuixiang.transform, 0.05f, 0.5f);
        }

    }


    /// <summary>
    /// Adds the chosen customers to gameManager.customerAry and gives each one a RoleItem, reusing
    /// pooled items whose state is 0 before instantiating the prefab.
    /// </summary>
    void createRole(List<G_CustomerVo> ary)
    {
        for (int i = 0; i < ary.Count; i++)
        {
            RoleItem item = null;
            for (int j = 0; j < roleAry.Count; j++)
            {
                if (roleAry[j].getCustomerVo().state == 0)
                {

                    item = roleAry[j];
                    item.showItem();
                    item.clearData();
                    break;
                }
            }
            if (item == null)
            {
                GameObject roleCtn2 = Instantiate(Resources.Load("prefab/scene/main/RoleItem")) as GameObject;
                roleCtn2.transform.SetParent(roleCtn, false);
                item = roleCtn2.GetComponent<RoleItem>();
                item.transform.localScale = new Vector3(1.1f, 1.1f, 1);
                roleAry.Add(item);
            }
            gameManager.customerAry.Add(ary[i]);
            // Customers in one batch are spaced 2 units apart. While the first task condition id
            // is 1 or less, they all appear at leavePos; otherwise each one has a 50% chance of
            // enterPos instead.
            if (UnityEngine.Random.Range(0, 100) < 50 && gameManager.taskVo.taskCondVoAry[0].taskCondVo.condition_id > 1)
            {
                item.transform.localPosition = new Vector3(gameManager.enterPos.x - 2 * i, gameManager.enterPos.y, 0);
            }
            else
            {
                item.transform.localPosition = new Vector3(gameManager.leavePos.x + 2 * i, gameManager.leavePos.y, 0);
            }
            // Ids come from the shared parkVo.onlyId counter and are set before setData, so the
            // view sees the final id; parkVo is saved once after the loop.
            ary[i].customerId = parkVo.onlyId;
            parkVo.onlyId += 1;
            item.setData(ary[i], buildViewAry);

            // state 1 marks the role as active, which roleMove, Close_View and the pool check all
            // rely on.
            item.getCustomerVo().state = 1;
            item.setShowHpBar(false);

        }
        localManager.saveParkData(parkVo);
        img_gk.Find("Text").GetComponent<Text>().text = gameManager.customerAry.Count.ToString() + "/" + parkVo.gk_max.ToString();
    }

    /// <summary>
    /// Advances to the next need slot, or sends the customer off when past the last one. With 3
    /// slots, xqIndex -1 becomes 0, while xqIndex 3 leaves. buildId is cleared either way, so
    /// roleMove and timerCall stop treating the customer as at a building.
    /// </summary>
    void nextXQ(G_CustomerVo gVo)
    {
        if (gVo.xqIndex >= gVo.xqVoAry.Length)
        {
            customerLeave(gVo.customerId);
        }
        else
        {
            gVo.xqIndex++;
            customerMoveToTarget(gVo.customerId);
        }
        gVo.buildId = 0;
    }

    /// <summary>
    /// Reached from roleMove at the shop exit in half of the cases. It sends the customer away if
    /// they are past the last need, then reactivates the matching role and calls its
    /// xianguang(true).
    /// </summary>
    void xianguang(G_CustomerVo gVo, int i)
    {
        if (gVo.xqIndex >= gVo.xqVoAry.Length)
        {
            customerLeave(gVo.customerId);
        }

        for (int j = 0; j < roleAry.Count; j++)
        {
            if (roleAry[j].getCustomerVo().customerId == gVo.customerId)
            {
                roleAry[j].getCustomerVo().state = 1;
                if (!SceneTool.isViewShow())
                {
                    roleAry[j].showItem();
                }
                roleAry[j].xianguang(true);

            }
        }
        gVo.buildId = 0;
    }


    /// <summary>
    /// If every need is null, the customer shows bubble (1, 5) and walks to leavePos or enterPos,
    /// 50% each. Otherwise a remaining xqResetNum buys another round through nextXQ; with none
    /// left, the customer shows bubble (2, 5) and takes the same exit walk.
    /// </summary>
    void customerLeave(long customerId, bool isNotMoney = false)
    {

        for (int i = 0; i < roleAry.Count; i++)
        {
            if (roleAry[i].getCustomerVo().customerId == customerId)
            {
                roleAry[i].getCustomerVo().state = 1;
                if (!SceneTool.isViewShow())
                {
                    roleAry[i].showItem();
                }
                bool isMan = true;
                for (int j = 0; j < roleAry[i].getCustomerVo().xqVoAry.Length; j++)
                {
                    if (roleAry[i].getCustomerVo().xqVoAry[j] != null)
                    {
                        isMan = false;
                        break;
                    }
                }
                roleAry[i].getCustomerVo().isMan = isMan;
                int rd = UnityEngine.Random.Range(0, 100);
                if (isMan)
                {
                    roleAry[i].showXQ2(1, 5);
                    if (rd < 50)
                    {
                        roleAry[i].setTargetPos(gameManager.leavePos.x, gameManager.leavePos.y);
                    }
                    else
                    {
                        roleAry[i].setTargetPos(gameManager.enterPos.x, gameManager.enterPos.y);
                    }
                }
                else
                {
                    if (roleAry[i].xqResetNum > 0)
                    {
                        roleAry[i].xqResetNum--;
                        // isNotMoney is true when the customer could not pay. Their xqIndex is
                        // then kept, so nextXQ moves past that need, while a normal retry restarts
                        // at index 0.
                        if (!isNotMoney)
                        {
                            roleAry[i].getCustomerVo().xqIndex = -1;

                        }
                        nextXQ(roleAry[i].getCustomerVo());
                    }
                    else
                    {
                        roleAry[i].showXQ2(2, 5);
                        if (rd < 50)
                        {
                            roleAry[i].setTargetPos(gameManager.leavePos.x, gameManager.leavePos.y);
                        }
                        else
                        {
                            roleAry[i].setTargetPos(gameManager.enterPos.x, gameManager.enterPos.y);
                        }
                    }
                }

                break;
            }

        }
    }

    //顾客向道具移动
    void customerMoveToTarget(long customerId)
    {
        // Activates the role and asks it for its target position. showItem runs only when that
        // target differs from the current position and no scene view is open.
        for (int j = 0; j < roleAry.Count; j++)
        {
            if (roleAry[j].getCustomerVo().customerId == customerId)
            {
                roleAry[j].getCustomerVo().state = 1;
                float[] items = roleAry[j].moveTargetpos(false);
                if (items[0] != roleAry[j].transform.localPosition.x ||
                items[1] != roleAry[j].transform.localPosition.y)
                {
                    if (SceneTool.isViewShow())
                    {
                        break;
                    }
                    roleAry[j].showItem();
                }
                break;
            }

        }
    }




    /// <summary>
    /// Per-frame movement: RoleItem.move for active roles, then each customer at a building steps
    /// 0.02 along battleAngle toward targetPoint. That is about 1.2 units per second at the 60 fps
    /// target, so speed follows the frame rate.
    /// </summary>
    void roleMove()
    {
        for (int i = 0; i < roleAry.Count; i++)
        {
            if (roleAry[i].getCustomerVo().state == 1)
            {
                roleAry[i].move();
            }
        }
        for (int i = gameManager.customerAry.Count - 1; i >= 0; i--)
        {
            G_CustomerVo guestVo = gameManager.customerAry[i];
            if (guestVo.buildId != 0)
            {
                if (guestVo.buildId >= GameType.battle_scene)
                {
                    // The fight walk applies while the customer is not fighting, has a target and
                    // isJianZhanlip is false.
                    if (guestVo.isStartBattle == 0 && guestVo.targetPoint != null && !guestVo.isJianZhanlip)
                    {
                        float stepX2 = Mathf.Cos(guestVo.battleAngle) * 0.02f;
                        float stepY2 = Mathf.Sin(guestVo.battleAngle) * 0.02f;
                        // Arrival is when the remaining distance is shorter than one step; the
                        // position then snaps to the target, so it never overshoots.
                        if (Mathf.Sqrt((guestVo.targetPoint.x - guestVo.buildPos.x) * (guestVo.targetPoint.x - guestVo.buildPos.x)
                           + (guestVo.targetPoint.y - guestVo.buildPos.y) * (guestVo.targetPoint.y - guestVo.buildPos.y)) < Mathf.Sqrt(stepX2 * stepX2 + stepY2 * stepY2))
                        {
                            guestVo.buildPos.x = guestVo.targetPoint.x;
                            guestVo.buildPos.y = guestVo.targetPoint.y;
                            // Reaching a side exit ends the building visit; any other target is
                            // the fighting spot.
                            if (guestVo.targetPoint.compare(gameManager.battleLeftPos) || guestVo.targetPoint.compare(gameManager.battleRightPos))
                            {
                                guestVo.targetPoint = null;
                                guestVo.state = 1;
                                if (GameManager.deBuffMap.ContainsKey(guestVo.buildId))
                                {
                                    // deBuffMap entries are "chance_needType". If a 0-99 roll is
                                    // below chance, the customer gains that need, and a successful
                                    // add cancels a pending isReadLeave.
                                    string[] dic = GameManager.deBuffMap[guestVo.buildId].Split("_".ToCharArray());
                                    if (UnityEngine.Random.Range(0, 100) < int.Parse(dic[0]))
                                    {
                                        if (GameManager.addXQ(guestVo, int.Parse(dic[1]), () =>
                                       {
                                           guestVo.eatMagic(GameManager.typeToIcon[XQType.type_3]);
                                       }))
                                        {
                                            guestVo.isReadLeave = false;
                                        }

                                    }
                                }
                                // buildId is cleared before nextXQ or customerLeave decide the
                                // next move.
                                guestVo.buildId = 0;
                                if (guestVo.isReadLeave)
                                {
                                    customerLeave(guestVo.customerId, true);
                                }
                                else
                                {
                                    nextXQ(guestVo);
                                }
                            }
                            else
                            {
                                // At the fighting spot, the customer engages a monster that is not
                                // yet fighting, and both ids are linked. With none free, the visit
                                // ends at once through customerAtk with no kill.
                                G_MonsterVo monsterVo = gameManager.getNoBattleMonsterVo(guestVo.buildId);
                                if (monsterVo != null)
                                {
                                    guestVo.isStartBattle = 1;
                                    guestVo.targetMonsterId = monsterVo.monsterId;
                                    monsterVo.targetEnemyId = guestVo.customerId;
                                    guestVo.targetPoint = null;
                                }
                                else
                                {
                                    G_BuildVo buildVo = gameManager.getBuildVo(guestVo.buildId);
                                    customerAtk(buildVo, guestVo, false, Vector3.zero);
                                    EventBus.Instance().post(new BaseEvent(GameEvent.Show_shopxq2, new BaseEventVo(guestVo.customerId.ToString() + "_2")));

                                }
                            }
                        }
                        else
                        {
                            guestVo.buildPos.x += stepX2;
                            guestVo.buildPos.y += stepY2;
                        }
                    }
                }
                else
                {
                    // Shop walk: only while the customer has not arrived (isReach 0) and has a
                    // target.
                    if (guestVo.isReach == 0 && guestVo.targetPoint != null)
                    {

                        float stepX = Mathf.Cos(guestVo.battleAngle) * 0.02f;
                        float stepY = Mathf.Sin(guestVo.battleAngle) * 0.02f;
                        if (Mathf.Sqrt((guestVo.targetPoint.x - guestVo.buildPos.x) * (guestVo.targetPoint.x - guestVo.buildPos.x)
                           + (guestVo.targetPoint.y - guestVo.buildPos.y) * (guestVo.targetPoint.y - guestVo.buildPos.y)) < Mathf.Sqrt(stepX * stepX + stepY * stepY))
                        {
                            guestVo.buildPos.x = guestVo.targetPoint.x;
                            guestVo.buildPos.y = guestVo.targetPoint.y;
                            // Reaching shopLeavePos ends the visit: customers who could not pay
                            // leave, fuhao customers take their own route via fuhaoMove, and the
                            // rest split 50/50 between xianguang and nextXQ. Reaching any other
                            // target sets isReach 1, which starts the queue handling in timerCall.
                            if (guestVo.targetPoint.compare(gameManager.shopLeavePos))
                            {
                                guestVo.targetPoint = null;
                                guestVo.state = 1;
                                guestVo.buildId = 0;

                                if (guestVo.isReadLeave)
                                {
                                    customerLeave(guestVo.customerId, true);
                                }
                                else
                                {
                                    if (guestVo.customerVo.ID == CustomerType.fuhao)
                                    {
                                        for (int j = 0; j < roleAry.Count; j++)
                                        {
                                            if (roleAry[j].getCustomerVo().customerId == guestVo.customerId)
                                            {
                                                if (!SceneTool.isViewShow())
                                                {
                                                    roleAry[j].showItem();
                                                }
                                                roleAry[j].fuhaoMove();
                                                break;
                                            }
                                        }
                                    }
                                    else if (UnityEngine.Random.Range(0, 100) < 50)
                                    {
                                        xianguang(guestVo, i);
                                    }
                                    else
                                        nextXQ(guestVo);
                                }
                            }
                            else
                            {
                                guestVo.isReach = 1;
                            }
                        }
                        else
                        {
                            guestVo.buildPos.x += stepX;
                            guestVo.buildPos.y += stepY;
                        }
                    }

                }
            }

        }


    }

    /// <summary>
    /// Refreshes the stamina, gold and diamond labels, then calls showExp, which may level the
    /// player up.
    /// </summary>
    void showBaseData()
    {
        // The stamina label is left alone at 0 because timerCall shows the regen countdown there.
        if (parkVo.tl_num != 0)
        {
            txt_zhao.text = parkVo.tl_num.ToString() + "/" + parkVo.tl_max.ToString();
        }

        txt_gold.text = GameTool.getBigStrCHN(parkVo.getGold());
        txt_zuan.text = parkVo.zuan.ToString();
        showExp();
    }

    /// <summary>
    /// Levels up once per call when exp reaches the need for curLv, and exp is not deducted. The
    /// rewards are applied, upgrade runs, and the nested showBaseData calls showExp again, so a
    /// large gain can chain several levels. Level 3 does not advance while the current task's
    /// misson_type is 1.
    /// </summary>
    void showExp()
    {
        long maxExp = configManager.getLvNeedExp(GameType.type_playerlv, parkVo.curLv);
        if (parkVo.exp >= maxExp)
        {
            if (gameManager.taskVo.taskVo.misson_type != 1 || parkVo.curLv != 3)
            {
                parkVo.curLv += 1;
                Player_levelVo lvVo = configManager.getPLvVoByLv(parkVo.curLv);
                parkVo.fc = lvVo.Standard;
                parkVo.gk_max = lvVo.vilage_count;
                parkVo.zuan += lvVo.diamon_reward;
                parkVo.tl_num += lvVo.energy_reward;
                // If the reward pushes stamina to or past tl_max, the regen clock stops; tl_num
                // can exceed tl_max here.
                if (parkVo.tl_num >= parkVo.tl_max)
                {
                    parkVo.tl_time = 0;
                }
                maxExp = configManager.getLvNeedExp(GameType.type_playerlv, parkVo.curLv);
                localManager.saveParkData(parkVo);
                upgrade();
                showBaseData();
            }

        }
        txt_lv.text = parkVo.curLv.ToString();
        expBar.setMax(maxExp);
        expBar.setValue(parkVo.exp);
    }

    public void OnMouseDrag()
    {

        // Panning is ignored during a two-finger touch so it does not conflict with zoom.
        if (isDrag && Input.touchCount != 2)
        {

            Vector3 curPoint = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            float toPosX = startPoint.x + curPoint.x;
            float toPosY = startPoint.y + curPoint.y;


            // Y is clamped between -orthographicSize and -bgP.y × scale / 100 + orthographicSize,
            // so size 5 at scale 0.5 gives -5 down to about -17.37. X works the same way with the
            // half width (size × width / height); on a 1080 × 1920 screen that is -2.8125 down to
            // -7.1875.
            if (toPosY >= -Camera.main.orthographicSize)
            {
                toPosY = -Camera.main.orthographicSize;
            }
            else if (toPosY <= (-bgP.y * scale / 100 + Camera.main.orthographicSize))
            {
                toPosY = -bgP.y * scale / 100 + Camera.main.orthographicSize;
            }

            if (toPosX >= -Camera.main.orthographicSize * Screen.width / Screen.height)
            {
                toPosX = -Camera.main.orthographicSize * Screen.width / Screen.height;
            }
            else if (toPosX <= (-bgP.x * scale / 100 + Camera.main.orthographicSize * Screen.width / Screen.height))
            {
                toPosX = -bgP.x * scale / 100 + Camera.main.orthographicSize * Screen.width / Screen.height;
            }

            mainCtn.position = new Vector3(toPosX, toPosY, 0);
            // Only moveScaleAry is updated here; it is saved with the next saveParkData.
            parkVo.moveScaleAry[1] = toPosX.ToString();
            parkVo.moveScaleAry[2] = toPosY.ToString();


        }

    }


    public void OnMouseDown()
    {
        tips.gameObject.SetActive(false);
        // Tips are hidden and MOUSE_DOWN is posted even when an open view or dialog then blocks
        // the press.
        EventBus.Instance().post(new BaseEvent(GameEvent.MOUSE_DOWN, new BaseEventVo(Input.mousePosition)));
        if (BaseDialog.isViewAllShow() || SceneTool.isViewShow() || TaskTool.duihuaDialog.isShow||img_yd.gameObject.activeSelf)
        {

            return;
        }
        isDrag = true;
        Vector3 curPoint = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        startPoint.x = mainCtn.position.x - curPoint.x;
        startPoint.y = mainCtn.position.y - curPoint.y;


    }

    public void OnMouseUp()
    {
        isDrag = false;


    }


    /// <summary>
    /// Two-finger pinch zoom. The first two-finger frame records the finger distance, the midpoint
    /// offset, the scale and the position. Later frames add 0.1 × (distance change) to the recorded
    /// scale, clamp it to 0.375-0.5, and shift the container by the offset times that change before
    /// the pan clamps apply.
    /// </summary>
    void zoom()
    {
        if (Input.touchCount != 2)
        {
            touch_twoFristTouch = true;
        }

        if (Input.touchCount == 2)
        {

            isDrag = false;
            Camera mCamera = Camera.main;
            Vector2 touch01;
            Touch touch = Input.GetTouch(0);

            touch01 = mCamera.ScreenToWorldPoint(touch.position);
            Vector2 touch02;
            touch = Input.GetTouch(1);
            touch02 = mCamera.ScreenToWorldPoint(touch.position);
            if (touch_twoFristTouch)
            {
                touch_twoFristTouch = false;
                //如果下一帧出现两个手指，那么更新
                startDist = Vector2.Distance(touch01, touch02);
                float posX = (touch01.x + touch02.x) / 2;
                float posY = (touch01.y + touch02.y) / 2;
                distP.x = posX - mainCtn.position.x;
                distP.y = posY - mainCtn.position.y;
                oldScale = mainCtn.localScale.x;
                oldPos.x = mainCtn.position.x;
                oldPos.y = mainCtn.position.y;
            }
            else
            {
                //永远不会出现在第一帧就运算
                //之前于之后距离
                float dt = (Vector2.Distance(touch01, touch02) - startDist) * 0.1f;
                // Changes within ±0.001 are ignored to avoid jitter.
                if (dt <= 0.001 && dt >= -0.001)
                {
                    return;
                }
                // For example, oldScale 0.45 with the fingers 1 unit further apart gives dt 0.1,
                // which is cut to 0.05 so the scale stops at 0.5.
                if ((oldScale + dt) < 0.375)
                {
                    dt = 0.375f - oldScale;
                }
                if ((oldScale + dt) > 0.5f)
                {
                    dt = 0.5f - oldScale;
                }
                // dt is 0 after clamping when the pinch pushes against a limit already reached.
                if (dt == 0)
                {
                    return;
                }
                mainCtn.localScale = new Vector3(oldScale + dt, oldScale + dt, 1);
                scale = mainCtn.localScale.x;
                // Moves the container opposite to the recorded midpoint offset, in proportion to
                // dt, to offset the growth around the container's origin.
                float toPosX = oldPos.x - distP.x * dt;
                float toPosY = oldPos.y - distP.y * dt;

                if (toPosY >= -Camera.main.orthographicSize)
                {
                    toPosY = -Camera.main.orthographicSize;
                }
                else if (toPosY <= (-bgP.y * scale / 100 + Camera.main.orthographicSize))
                {
                    toPosY = -bgP.y * scale / 100 + Camera.main.orthographicSize;
                }

                if (toPosX >= -Camera.main.orthographicSize * Screen.width / Screen.height)
                {
                    toPosX = -Camera.main.orthographicSize * Screen.width / Screen.height;
                }
                else if (toPosX <= (-bgP.x * scale / 100 + Camera.main.orthographicSize * Screen.width / Screen.height))
                {
                    toPosX = -bgP.x * scale / 100 + Camera.main.orthographicSize * Screen.width / Screen.height;
                }

                mainCtn.position = new Vector3(toPosX, toPosY, 0);
                // The new scale and position are stored for saving, as in OnMouseDrag.
                parkVo.moveScaleAry[0] = scale.ToString();
                parkVo.moveScaleAry[1] = toPosX.ToString();
                parkVo.moveScaleAry[2] = toPosY.ToString();

            }

        }
    }

    /// <summary>
    /// True until the first frame with two touches records the pinch baseline; it is reset whenever
    /// the touch count is not 2.
    /// </summary>
    bool touch_twoFristTouch = true;
    /// <summary>
    /// Finger distance in world units at the start of the pinch.
    /// </summary>
    float startDist;
    /// <summary>
    /// Container scale at the start of the pinch. Each frame's zoom is measured from it, not added
    /// up frame by frame.
    /// </summary>
    float oldScale;

    /// <summary>
    /// Set by initData after the time check passes; gates Update, OnApplicationPause and btn_yd.
    /// </summary>
    private bool isInit = false;
    /// <summary>
    /// Set when a level-up dialog could not be shown; Close_View and DH_Change_YD show the dialog
    /// and clear the flag.
    /// </summary>
    private bool isShowUp = false;
    /// <summary>
    /// Index of the ydAry line currently on screen.
    /// </summary>
    private int isYDTextCount;
    #endregion
}
