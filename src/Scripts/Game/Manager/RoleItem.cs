/*
 * Drives one customer figure on the park map. It picks where the customer heads and steps it
 * toward that point. It also shows a need bubble, hp and fl bars and floating reward text, and
 * plays walk, idle and attack triggers on one of two animators. setData builds the building
 * position map and sets the first destination. After that, something outside must call move() each
 * frame, because Update is empty. Each arrival hands control to createTemppos, moveBuild,
 * xianguang, fuhaoMove or moveTargetpos, which choose the next leg, until the customer enters a
 * building or reaches the enter or leave position. The customerVo passed in is shared, and its
 * pos, state, xqIndex and curWQId are written here.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class RoleItem : MonoBehaviour
{
    [SerializeField]
    private GameObject piaozi;
    [SerializeField]
    private SpriteRenderer xqBg;
    [SerializeField]
    private SpriteRenderer xq;
    [SerializeField]
    private Effect hitEffect;
    [SerializeField]
    private Text txt;
    /// <summary>
    /// 动画变化回调
    /// </summary>
    private UnityAction<string, RoleItem> action;
    //移动速度
    private float sp;
    /// <summary>
    /// Maps each building id to that building's local position and is rebuilt by setData from the
    /// Build views. Places that index it directly throw KeyNotFoundException for an id that was
    /// never added.
    /// </summary>
    private Dictionary<int, Point> buildPosMap = new Dictionary<int, Point>();
    /// <summary>
    /// Pool of floating text objects created by piao; an inactive entry is reused before a new one
    /// is instantiated.
    /// </summary>
    private List<GameObject> piaoAry = new List<GameObject>();
    /// <summary>
    /// Holds the unlocked building ids below GameType.battle_scene that the fuhao customer has not
    /// visited yet. fuhaoMove removes each pick, and moveBuild puts an id back when that building
    /// is full.
    /// </summary>
    private List<int> fhBuildAry = new List<int>();
    /// <summary>
    /// Counts the wander points left to visit before the destination is chosen again. moveBuild
    /// sets it to 3 when a building is full, and each arrival at a ranAry point counts it down.
    /// </summary>
    private int xgNum;
    public int xqResetNum;
    private G_CustomerVo customerVo;
    /// <summary>
    /// Building the customer is currently heading for; moveBuild looks it up on arrival.
    /// </summary>
    private int buildId;
    private AnimController animator;
    private BaseController fuhaoAnim;
    [SerializeField]
    private ExpBar hpBar;
    [SerializeField]
    private ExpBar flBar;

    /// <summary>
    /// Child whose x scale mirrors the figure; walk and idle set it to 1 for left and to -1 for any
    /// other direction.
    /// </summary>
    private Transform res;
    [SerializeField]
    private Transform yinying;
    /**目标位置 */
    private Point targetP = new Point();
    /// <summary>
    /// Intermediate waypoint between map layers; x == -1 means there is no waypoint and the
    /// customer heads straight for targetP.
    /// </summary>
    private Point tempP = new Point();
    [HideInInspector]
    public bool isStartBattle;
    [HideInInspector]
    public bool isStartBuy;
    /// <summary>
    /// Pending auto-hide coroutine for the bubble, kept so a newer showXQ or hideXQ can stop it
    /// before it fires.
    /// </summary>
    private IEnumerator xqtor;
    /// <summary>
    /// Finds children by fixed path, so the prefab must contain res, res/juese and res/fuhao; the
    /// bubble starts hidden.
    /// </summary>
    protected void Awake()
    {
        res = transform.Find("res");
        animator = transform.Find("res/juese").GetComponent<AnimController>();
        fuhaoAnim = transform.Find("res/fuhao").GetComponent<BaseController>();
        txt.gameObject.SetActive(false);
        hideXQ();
    }

    // Use this for initialization
    void Start()
    {
        hpBar.hideP();
        flBar.hideP();

        // Only the attack-complete event is handled. The figure goes back to idle before the owner
        // callback runs, and nothing happens until setOnStateChange has supplied a callback.
        animator.onController((string type) => {
            if (action != null)
            {
                if (type == AnimController.Attack_Complete)
                {
                    idle();
                    action(type, this);
                }
            }
        });
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void showItem()
    {
        // The fuhao type has its own animator object, and every other type uses the shared one.
        if (customerVo.customerVo.ID == CustomerType.fuhao)
        {
            fuhaoAnim.gameObject.SetActive(true);
        }
        else
        {
            animator.gameObject.SetActive(true);
        }
        yinying.gameObject.SetActive(true);
        resetWalk();
    }

    public void hideItem()
    {
        animator.gameObject.SetActive(false);
        fuhaoAnim.gameObject.SetActive(false);
        yinying.gameObject.SetActive(false);
    }

    /// <summary>
    /// Shows the bubble only while the regular animator is active, so a fuhao customer never gets
    /// one. xqState picks the background sprite. The icon comes from the need's own icon for
    /// type_1, and from the target item's icon otherwise.
    /// </summary>
    public void showXQ(XQVo xqVo, int xqState, int second)
    {
        if (animator.gameObject.activeSelf)
        {
            xqBg.gameObject.SetActive(true);
            xq.gameObject.SetActive(true);
            xqBg.sprite = Resources.Load<Sprite>("img/main/xq" + xqState);
            if (xqVo.type == XQType.type_1)
            {
                xq.sprite = Resources.Load<Sprite>("img/xzhero/xqicon/" + xqVo.icon);
            } else
            {
                ItemVo itemVo = GameManager.Instance().configManager.getItemVo(xqVo.targetId);
                xq.sprite = Resources.Load<Sprite>("img/shop/item/" + itemVo.item_icon);
            }
            // Stops any earlier timer so it cannot hide this new bubble early.
            if (xqtor != null)
            {
                StopCoroutine(xqtor);
            }
            // A second value of 0 keeps the bubble up until hideXQ. The timer only starts while
            // the object is active in the hierarchy; otherwise it is stored but never runs.
            if (second != 0)
            {
                xqtor = TimerDelay.DelayToInvoke(() =>
                {
                    hideXQ();
                }, second);
                if (gameObject.activeInHierarchy)
                {
                    StartCoroutine(xqtor);
                }
            }
        }
    }
    /// <summary>
    /// Same bubble without the animator check. States 2 and above share the xq2 background and
    /// lower states use xq1, while the icon sprite follows the exact state.
    /// </summary>
    public void showXQ2(int xqState, int second)
    {
        xqBg.gameObject.SetActive(true);
        xq.gameObject.SetActive(true);
        if (xqState >= 2)
        {
            xqBg.sprite = Resources.Load<Sprite>("img/main/xq2");
        } else
        {
            xqBg.sprite = Resources.Load<Sprite>("img/main/xq1");
        }
        xq.sprite = Resources.Load<Sprite>("img/main/xqlian_" + xqState);
        if (xqtor != null)
        {
            StopCoroutine(xqtor);
        }
        if (second != 0)
        {
            xqtor = TimerDelay.DelayToInvoke(() =>
            {
                hideXQ();
            }, second);
            if (gameObject.activeInHierarchy)
            {
                StartCoroutine(xqtor);
            }
        }
    }
    public void hideXQ()
    {
        // Stops and forgets the timer so it cannot fire after the bubble has been hidden or shown
        // again.
        if (xqtor != null)
        {
            StopCoroutine(xqtor);
            xqtor = null;
        }
        xqBg.gameObject.SetActive(false);
        xq.gameObject.SetActive(false);
    }

    public bool isPlay()
    {
        return animator.isPlay();
    }

    public void play()
    {
        animator.play();
    }

    public void stop()
    {
        animator.stop();
    }

    /// <summary>
    /// Returns 0 when no data is set, the same value move() writes when a customer leaves.
    /// </summary>
    public int getState()
    {
        if (customerVo != null)
        {
            return customerVo.state;
        }
        return 0;
    }

    public void updateHp()
    {
        if (customerVo != null)
        {
            hpBar.setValue(customerVo.hp);
            // Hp at 0 or below reports death through dead().
            if (customerVo.hp <= 0)
            {
                dead();
            }
        }
    }

    public void updatefl()
    {
        if (customerVo != null)
        {
            flBar.setValue(customerVo.fl);
            // Fl at 0 or below reports through noBattle().
            if (customerVo.fl <= 0)
            {
                noBattle();
            }
        }
    }

    public void setShowHpBar(bool val)
    {
        hpBar.gameObject.SetActive(val);
        flBar.gameObject.SetActive(val);
    }

    public void resetWalk()
    {
        if (customerVo.customerVo.ID == CustomerType.fuhao)
        {
            fuhaoAnim.ResetTrigger("Idle");
            fuhaoAnim.SetTrigger("Walk");
        }
        else
        {
            animator.ResetTrigger("Idle");
            animator.SetTrigger("Walk");
        }
    }

    /// <summary>
    /// A dirt of "left" sets scale x to 1, any other non-empty value mirrors it to -1, and an empty
    /// string keeps the current facing. The Idle and Attack triggers are reset so only Walk stays
    /// set.
    /// </summary>
    public void walk(string dirt = "")
    {
        if (dirt != "")
        {
            if (dirt == "left")
            {
                res.transform.localScale = new Vector3(1, 1, 1);
            } else
            {
                res.transform.localScale = new Vector3(-1, 1, 1);
            }
        }
        if (customerVo.customerVo.ID == CustomerType.fuhao)
        {
            fuhaoAnim.ResetTrigger("Idle");
            fuhaoAnim.SetTrigger("Walk");
        } else
        {
            animator.ResetTrigger("Attack");
            animator.ResetTrigger("Idle");
            animator.SetTrigger("Walk");
        }
    }

    public void attack()
    {
        animator.ResetTrigger("Idle");
        animator.SetTrigger("Attack");
    }

    public string getTrigger()
    {
        if (customerVo.customerVo.ID == CustomerType.fuhao)
        {
            return fuhaoAnim.getTrigger();
        } else
        {
            return animator.getTrigger();
        }
    }

    /// <summary>
    /// Same facing rule as walk. Walk and Attack are reset so only Idle stays set.
    /// </summary>
    public void idle(string dirt = "")
    {
        if (dirt != "")
        {
            if (dirt == "left")
            {
                res.transform.localScale = new Vector3(1, 1, 1);
            } else
            {
                res.transform.localScale = new Vector3(-1, 1, 1);
            }
        }
        if (customerVo.customerVo.ID == CustomerType.fuhao)
        {
            fuhaoAnim.ResetTrigger("Walk");
            fuhaoAnim.SetTrigger("Idle");
        }
        else
        {
            animator.ResetTrigger("Attack");
            animator.ResetTrigger("Walk");
            animator.SetTrigger("Idle");
        }
    }

    /// <summary>
    /// The callback runs 0.1 s later inside a coroutine, so it reaches the owner on a later frame,
    /// and only while this object stays active.
    /// </summary>
    public void dead()
    {
        StartCoroutine(TimerDelay.DelayToInvoke(() =>
        {
            action(AnimController.Dead_Complete, this);
        }, 0.1f));
    }

    public void noBattle()
    {
        StartCoroutine(TimerDelay.DelayToInvoke(() =>
        {
            action(AnimController.NoBattle, this);
        }, 0.1f));
    }

    public void setOnStateChange(UnityAction<string, RoleItem> action)
    {
        this.action = action;
    }

    public void hit()
    {
        hitEffect.gameObject.SetActive(true);
        hitEffect.play(false, true, -1, 0);
    }

    public void clearData()
    {
        customerVo.clearData();
    }

    public G_CustomerVo getCustomerVo()
    {
        return customerVo;
    }

    /// <summary>
    /// Chooses the animator by type and sets the hp bar maximum from the level data. The fl bar
    /// always runs out of 100, with the tlbar fill for job_1 and job_2 and flbar for the other
    /// jobs. A null vo clears the data and leaves the visuals unchanged.
    /// </summary>
    public void setBattleData(G_CustomerVo vo)
    {
        customerVo = vo;

        if (vo != null)
        {
            if (customerVo.customerVo.ID == CustomerType.fuhao)
            {
                fuhaoAnim.gameObject.SetActive(true);
                animator.gameObject.SetActive(false);
            } else
            {
                fuhaoAnim.gameObject.SetActive(false);
                animator.gameObject.SetActive(true);
            }
            hpBar.setMax(customerVo.levelVo.hp);
            hpBar.setValue(customerVo.hp);
            if (customerVo.customerVo.job == CustomerType.job_1 || customerVo.customerVo.job == CustomerType.job_2)
            {
                flBar.setSprite(Resources.Load<Sprite>("img/battle/barbg"), Resources.Load<Sprite>("img/battle/tlbar"));
            } else
            {
                flBar.setSprite(Resources.Load<Sprite>("img/battle/barbg"), Resources.Load<Sprite>("img/battle/flbar"));
            }
            
            flBar.setMax(100);
            flBar.setValue(customerVo.fl);
        }

        if (customerVo != null)
        {
            txt.text = customerVo.customerId.ToString();
        }
    }

    public void setCustomerData(G_CustomerVo vo)
    {
        // Hiding first keeps a bubble from the previous customer from carrying over.
        hideXQ();
        customerVo = vo;
        if (customerVo != null)
        {
            if (customerVo.customerVo.ID == CustomerType.fuhao)
            {
                fuhaoAnim.gameObject.SetActive(true);
                animator.gameObject.SetActive(false);
            }
            else
            {
                fuhaoAnim.gameObject.SetActive(false);
                animator.gameObject.SetActive(true);
            }
        }
    }

    public void changeSkin(string name)
    {
        animator.changeSkin(customerVo, name, customerVo.curWQId);
    }

    public void changeFaceSkin(string name)
    {
        animator.changeFaceSkin(customerVo, name);
    }

    /// <summary>
    /// Uses the first item whose bind_need_id equals XQType.type_9 and ignores later matches; with
    /// no match the weapon skin stays as it is.
    /// </summary>
    public void changeWQSkin()
    {
        for (int i = 0; i < customerVo.itemAry.Count; i ++)
        {
            if (customerVo.itemAry[i].itemVo.bind_need_id == XQType.type_9) //武器
            {
                animator.changeWQSkin(customerVo.itemAry[i].itemVo.item_icon);
                break;
            }
        }
    }

    /// <summary>
    /// Resets the per-visit state and rebuilds the position map; a repeated Build id makes
    /// Dictionary.Add throw. The step is 0.03 per move() call, or 0.02 for the fuhao type.
    /// </summary>
    public void setData(G_CustomerVo vo, Build[] buildViewAry)
    {
        vo.jiaomaiNum = 8;
        xqResetNum = 2;
        fhBuildAry.Clear();
        buildPosMap.Clear();
        for (int i = 0; i < buildViewAry.Length; i ++)
        {
            Point p = new Point(buildViewAry[i].transform.localPosition.x, buildViewAry[i].transform.localPosition.y);
            buildPosMap.Add(buildViewAry[i].id, p);
        }

        customerVo = vo;

        sp = 0.03f;
        // The fuhao type tours every unlocked building below battle_scene in random order. Other
        // types get a weapon id by job, then start at the first entry of their need list with the
        // initial-spawn bubble timing.
        if (customerVo.customerVo.ID == CustomerType.fuhao)
        {
            fuhaoAnim.gameObject.SetActive(true);
            animator.gameObject.SetActive(false);

            //找到已通关的所有建筑
            for (int i = 0; i < buildViewAry.Length; i ++)
            {
                if (buildViewAry[i].isUnlock && buildViewAry[i].id < GameType.battle_scene)
                {
                    fhBuildAry.Add(buildViewAry[i].id);
                }
            }
            sp = 0.02f;
            fuhaoMove();
        } else
        {
            fuhaoAnim.gameObject.SetActive(false);
            animator.gameObject.SetActive(true);
            if (customerVo.customerVo.job == CustomerType.job_1)
            {
                customerVo.curWQId = "1401";
            } else if (customerVo.customerVo.job == CustomerType.job_2)
            {
                customerVo.curWQId = "1403";
            } else if (customerVo.customerVo.job == CustomerType.job_3)
            {
                customerVo.curWQId = "1405";
            } else if (customerVo.customerVo.job == CustomerType.job_4)
            {
                customerVo.curWQId = "1406";
            }
            animator.changeSkin(vo, "Idle", customerVo.curWQId);
            customerVo.xqIndex = 0;
            moveTargetpos(true);
        }
    }

    /// <summary>
    /// Picks a random unvisited building and removes it so it is not drawn again. For example, with
    /// ids [3,5,7] and Index 1, it heads to building 5 and [3,7] remain. With none left, it reports
    /// task type_26 and heads to the enter or leave position with even odds.
    /// </summary>
    public void fuhaoMove()
    {
        if (fhBuildAry.Count > 0)
        {
            int Index = UnityEngine.Random.Range(0, fhBuildAry.Count);
            buildId = fhBuildAry[Index];
            fhBuildAry.RemoveAt(Index);
            Point p = buildPosMap[buildId];
            setTargetPos(p.x, p.y);
        } else
        {
            TaskTool.doTeTask(TaskType.type_26, 1, 0, 0);
            if (UnityEngine.Random.Range(0, 100) < 50)
            {
                setTargetPos(GameManager.Instance().enterPos.x, GameManager.Instance().enterPos.y);
            }
            else
            {
                setTargetPos(GameManager.Instance().leavePos.x, GameManager.Instance().leavePos.y);
            }
        }
    }

    /// <summary>
    /// Walks the need list from xqIndex until an entry yields a destination, recursing after each
    /// skipped entry; past the end it posts GK_Leave. The returned array holds the target only when
    /// this call chose it, and stays [0,0] when the choice happened in a recursive call.
    /// </summary>
    public float[] moveTargetpos(bool isInit = false)
    {
        float[] po = new float[2];
        if (customerVo.xqIndex < customerVo.xqVoAry.Length)
        {
            XQVo xqVo = customerVo.xqVoAry[customerVo.xqIndex];
            if (xqVo != null)
            {
                if (xqVo.type == XQType.type_1)
                {
                    // A type_1 need is skipped once fl or hp is spent.
                    if (customerVo.fl <= 0 || customerVo.hp <= 0)
                    {
                        customerVo.xqIndex++;
                        moveTargetpos(isInit);
                        return po;
                    }
                    int ran = UnityEngine.Random.Range(0, 100);
                    int proSum = 0;
                    Player_levelVo plVo = GameManager.Instance().configManager.getPLvVoByLv(GameManager.Instance().parkVo.curLv);
                    int jzSum = 0, jzCnt = 0;
                    // Pools the weights of locked buildings (isSuo == 1) and spreads them evenly,
                    // rounded up, over the unlocked ones. For example, weights 30,30,40 with the
                    // second building locked give jzSum 30, jzCnt 2 and jzBaifb 15, so the weights
                    // become 45,0,55.
                    for (int i = 0; i < xqVo.jzId.Length; i ++)
                    {                       
                        int buildId = int.Parse(xqVo.jzId[i]);
                        G_BuildVo gBuildVo = GameManager.Instance().getBuildVo(buildId);
                        if (gBuildVo != null)
                        {
                            if (gBuildVo.isSuo == 1)
                            {
                                jzSum += int.Parse(plVo.dungeon_pro[i]);
                                plVo.dungeon_pro[i] = "0";
                            }
                            else
                            {
                                jzCnt++;
                            }
                        }
                    }
                    int jzBaifb = (int)Mathf.Ceil(jzSum * 1f / jzCnt);
                    for (int i = 0; i < plVo.dungeon_pro.Length; i ++)
                    {
                        int buildId = int.Parse(xqVo.jzId[i]);
                        G_BuildVo gBuildVo = GameManager.Instance().getBuildVo(buildId);
                        if (gBuildVo != null && gBuildVo.isSuo == 0)
                        {
                            plVo.dungeon_pro[i] = (int.Parse(plVo.dungeon_pro[i]) + jzBaifb).ToString();
                        }
                    }

                    // Cumulative pick against ran in 0..99. With 45,0,55, a roll of 50 passes 45,
                    // then reaches 100 and picks the third building. A zero weight can never be
                    // picked.
                    for (int i = 0; i < plVo.dungeon_pro.Length; i ++)
                    {
                        proSum += int.Parse(plVo.dungeon_pro[i]);
                        if (ran < proSum)
                        {
                            buildId = int.Parse(xqVo.jzId[i]);
                            Point p = buildPosMap[buildId];
                            po[0] = p.x;
                            po[1] = p.y;
                            setTargetPos(p.x, p.y);
                            // A normal pick shows the bubble for 10 s. The initial spawn shows it
                            // for 20 s and, half the time, sends the customer wandering first,
                            // replacing the target just set.
                            if (isInit == false)
                            {
                                showXQ(xqVo, 0, 10);
                            }
                            else
                            {
                                showXQ(xqVo, 0, 20);
                                if (UnityEngine.Random.Range(0, 100) < 50)
                                {
                                    xianguang(false);
                                }
                            }
                            break;
                        }
                    }
                    // If the roll is at or above the weight total, this need is dropped and the
                    // next one is tried.
                    if (ran >= proSum)
                    {
                        customerVo.xqIndex++;
                        moveTargetpos(isInit);
                    }
                } else
                {
                    // Other need types go to their first building, and are skipped if that
                    // building has no known position.
                    buildId = int.Parse(xqVo.jzId[0]);
                    if (buildPosMap.ContainsKey(buildId))
                    {
                        Point p = buildPosMap[buildId];
                        po[0] = p.x;
                        po[1] = p.y;
                        setTargetPos(p.x, p.y);
                        if (isInit == false)
                        {
                            showXQ(xqVo, 0, 10);
                        }
                        else
                        {
                            showXQ(xqVo, 0, 20);
                            if (UnityEngine.Random.Range(0, 100) < 50)
                            {
                                xianguang(false);
                            }
                        }
                    } else
                    {
                        customerVo.xqIndex++;
                        moveTargetpos(isInit);
                    }
                }
            } else
            {
                customerVo.xqIndex++;
                moveTargetpos(isInit);
            }
        } else
        {
            EventBus.Instance().post(new BaseEvent(GameEvent.GK_Leave, new BaseEventVo(customerVo.customerId)));
        }
        return po;
    }

    /// <summary>
    /// 目标点
    /// </summary>
    public void setTargetPos(float x, float y)
    {
        targetP.x = x;
        targetP.y = y;
        createTemppos();
    }
    /// <summary>
    /// Wander points stored as x, y pairs; xianguang picks a pair, and move() checks arrivals
    /// against them.
    /// </summary>
    private int[] ranAry = new int[] { 5, 5, 13, 5, 8, 13, 6, 19, 17, 17, 8, 4 };
    bool isMove = false;
    bool isChuan1_3 = false;
    bool isCHuan3_1 = false;
    float angle;
    float movex, movey;
    /// <summary>
    /// Splits the map by y into layers 1 to 3 at LayerData.layer1_2 and layer2_3, then plans one
    /// leg. Within a layer the customer goes straight (tempP.x = -1). Layers 1 and 2 connect
    /// through layer1_sc and layer2_ze. Layers 1 and 3 connect by a jump: standing exactly on
    /// layer1_sc or layer3_sc sets a flag, and move() places the figure on the other point. For
    /// example, from layer 2 to layer 3 it walks to layer2_ze, then to layer1_sc, jumps to
    /// layer3_sc and heads straight for the target.
    /// </summary>
    private void createTemppos()
    {
        isMove = true;
        isChuan1_3 = false;
        isCHuan3_1 = false;

        int targetLayer;
        if (targetP.y < LayerData.layer1_2)
        {
            targetLayer = 1;
        }
        else if (targetP.y < LayerData.layer2_3)
        {
            targetLayer = 2;
        } else
        {
            targetLayer = 3;
        }

        if (transform.localPosition.y < LayerData.layer1_2)
        {
            if (targetLayer == 1)
            {
                tempP.x = -1;
            } else if (targetLayer == 2)
            {
                // Uses exact float equality, which works because move() copies a waypoint's
                // coordinates onto the position on arrival.
                if (transform.localPosition.x == LayerData.layer1_sc.x && transform.localPosition.y == LayerData.layer1_sc.y)
                {
                    tempP.x = LayerData.layer2_ze.x;
                    tempP.y = LayerData.layer2_ze.y;
                }
                else
                {
                    tempP.x = LayerData.layer1_sc.x;
                    tempP.y = LayerData.layer1_sc.y;
                }
            } else if (targetLayer == 3)
            {
                if (transform.localPosition.x == LayerData.layer1_sc.x && transform.localPosition.y == LayerData.layer1_sc.y)
                {
                    isChuan1_3 = true;
                }
                else
                {
                    tempP.x = LayerData.layer1_sc.x;
                    tempP.y = LayerData.layer1_sc.y;
                }
            }
        } else if (transform.localPosition.y < LayerData.layer2_3)
        {
            if (targetLayer == 1)
            {
                if (transform.localPosition.x == LayerData.layer2_ze.x && transform.localPosition.y == LayerData.layer2_ze.y)
                {
                    tempP.x = LayerData.layer1_sc.x;
                    tempP.y = LayerData.layer1_sc.y;
                }else
                {
                    tempP.x = LayerData.layer2_ze.x;
                    tempP.y = LayerData.layer2_ze.y;
                }
            } else if (targetLayer == 2)
            {
                tempP.x = -1;
            } else if (targetLayer == 3)
            {
                if (transform.localPosition.x == LayerData.layer2_ze.x && transform.localPosition.y == LayerData.layer2_ze.y)
                {
                    tempP.x = LayerData.layer1_sc.x;
                    tempP.y = LayerData.layer1_sc.y;
                }
                else
                {
                    tempP.x = LayerData.layer2_ze.x;
                    tempP.y = LayerData.layer2_ze.y;
                }
            }
        } else
        {
            if (targetLayer == 1 || targetLayer == 2)
            {
                if (transform.localPosition.x == LayerData.layer3_sc.x && transform.localPosition.y == LayerData.layer3_sc.y)
                {
                    isCHuan3_1 = true;
                }
                else
                {
                    tempP.x = LayerData.layer3_sc.x;
                    tempP.y = LayerData.layer3_sc.y;
                }
            } else
            {
                tempP.x = -1;
            }
        }

        // Faces the figure toward the end of the leg and precomputes a step of length sp in that
        // direction.
        if (tempP.x != -1)
        {
            if (transform.localPosition.x > tempP.x)
            {
                walk("left");
            }
            else
            {
                walk("right");
            }
            angle = Mathf.Atan2(tempP.y - transform.localPosition.y, tempP.x - transform.localPosition.x);
        } else
        {
            if (transform.localPosition.x > targetP.x)
            {
                walk("left");
            }
            else
            {
                walk("right");
            }
            angle = Mathf.Atan2(targetP.y - transform.localPosition.y, targetP.x - transform.localPosition.x);
        }
        movex = Mathf.Cos(angle) * sp;
        movey = Mathf.Sin(angle) * sp;
    }

    /// <summary>
    /// Advances one step per call. When the remaining distance is within sp, it snaps onto the
    /// point so steps cannot overshoot, then replans. Every branch mirrors the position into
    /// customerVo.pos.
    /// </summary>
    public void move()
    {
        if (isMove)
        {
            Vector3 pos = transform.localPosition;
            // Layer jump: the figure is placed on the far point and the route is replanned without
            // walking.
            if (isChuan1_3)
            {
                isChuan1_3 = false;
                isMove = false;
                pos.x = LayerData.layer3_sc.x;
                pos.y = LayerData.layer3_sc.y;
                transform.localPosition = pos;
                customerVo.pos.x = pos.x;
                customerVo.pos.y = pos.y;
                createTemppos();
            } else if (isCHuan3_1)
            {
                isCHuan3_1 = false;
                isMove = false;
                pos.x = LayerData.layer1_sc.x;
                pos.y = LayerData.layer1_sc.y;
                transform.localPosition = pos;
                customerVo.pos.x = pos.x;
                customerVo.pos.y = pos.y;
                createTemppos();
            }else if (tempP.x != -1)
            {
                if (Mathf.Sqrt((tempP.x - pos.x) * (tempP.x - pos.x) + (tempP.y - pos.y) * (tempP.y - pos.y)) <= sp)
                {
                    pos.x = tempP.x;
                    pos.y = tempP.y;
                    transform.localPosition = pos;
                    customerVo.pos.x = pos.x;
                    customerVo.pos.y = pos.y;
                    isMove = false;
                    createTemppos();
                }
                else
                {
                    pos.x += movex;
                    pos.y += movey;
                    transform.localPosition = pos;
                    customerVo.pos.x = pos.x;
                    customerVo.pos.y = pos.y;
                }
            } else
            {
                // Final arrival. The enter or leave position ends the visit, a wander point counts
                // down xgNum, and any other point is treated as the building.
                if (Mathf.Sqrt((targetP.x - pos.x) * (targetP.x - pos.x) + (targetP.y - pos.y) * (targetP.y - pos.y)) <= sp)
                {
                    pos.x = targetP.x;
                    pos.y = targetP.y;
                    transform.localPosition = pos;
                    customerVo.pos.x = pos.x;
                    customerVo.pos.y = pos.y;
                    isMove = false;
                    if ((pos.x == GameManager.Instance().leavePos.x && pos.y == GameManager.Instance().leavePos.y) ||
                        (pos.x == GameManager.Instance().enterPos.x && pos.y == GameManager.Instance().enterPos.y))
                    {
                        Debug.Log("顾客离开：" + customerVo.isMan);
                        // isMan is cleared as it is reported, so the type_26 task counts only once
                        // for this customer.
                        if (customerVo.isMan)
                        {
                            customerVo.isMan = false;
                            TaskTool.doTeTask(TaskType.type_26, 1, 0, 0);
                        }
                        TaskTool.doTeTask(TaskType.type_28, 1, 0, customerVo.gold);
                        customerVo.state = 0;
                        // Removes the first entry with this customerId from the shared customer
                        // list, then posts Update_gkNum.
                        for (int i = 0; i < GameManager.Instance().customerAry.Count; i ++)
                        {
                            if (GameManager.Instance().customerAry[i].customerId == customerVo.customerId)
                            {
                                GameManager.Instance().customerAry.RemoveAt(i);
                                break;
                            }
                        }
                        EventBus.Instance().post(new BaseEvent(GameEvent.Update_gkNum, null));
                    }
                    else
                    {
                        bool isXg = false;
                        for (int i = 0; i < ranAry.Length; i ++)
                        {
                            // Checks every index of ranAry paired with the next value; a match
                            // means the customer is standing on a wander point.
                            if (ranAry[i] == pos.x && (ranAry.Length > i + 1 && ranAry[i + 1] == pos.y))
                            {
                                isXg = true;
                                break;
                            }
                        }
                        if (isXg)
                        {
                            xgNum--;
                            // For example, after moveBuild sets xgNum to 3, the customer visits
                            // three wander points before choosing again. Non-fuhao customers then
                            // restart their need list at index 0.
                            if (xgNum <= 0)
                            {
                                if (customerVo.customerVo.ID == CustomerType.fuhao)
                                {
                                    fuhaoMove();
                                } else
                                {
                                    customerVo.xqIndex = 0;
                                    moveTargetpos();
                                }
                            }
                            else
                            {
                                xianguang();
                            }
                            
                        }
                        else
                        {
                            moveBuild();
                        }
                    }

                }
                else
                {
                    pos.x += movex;
                    pos.y += movey;
                    transform.localPosition = pos;
                    customerVo.pos.x = pos.x;
                    customerVo.pos.y = pos.y;
                }
            }
        }
    }
    
    /// <summary>
    /// Enters buildId when it has free seats (customer_num above the current count), setting state
    /// 2 and hiding the figure. If the building is full, the fuhao type puts the id back in its
    /// list and wanders. Other types wander three points before retrying.
    /// </summary>
    private void moveBuild()
    {
        GameManager gm = GameManager.Instance();
        List<G_BuildVo> buildAry = gm.buildAry;
        for (int i = 0; i < buildAry.Count; i ++)
        {
            if (buildAry[i].buildingVo.ID == buildId)
            {
                if (customerVo.customerVo.ID == CustomerType.fuhao)
                {
                    int customerCnt = gm.getCustomerNum(buildId);
                    if (buildAry[i].customerSeatVo.customer_num > customerCnt)
                    {
                        customerVo.state = 2;
                        gm.enterBuild(customerVo.customerId, buildId, 0);
                        hideXQ();
                        hideItem();
                    } else
                    {
                        fhBuildAry.Add(buildId);
                        xianguang();
                    }
                }
                else
                {
                    // When the current task's first condition id is 2, a building with no monsters
                    // is not entered, and the customer wanders without resetting xgNum.
                    if (GameManager.Instance().taskVo.taskCondVoAry[0].taskCondVo.condition_id == 2)
                    {
                        if (buildAry[i].monsterAry.Count <= 0)
                        {
                            xianguang();
                            return;
                        }
                    }

                    int customerCnt = gm.getCustomerNum(buildId);
                    if (buildAry[i].customerSeatVo.customer_num > customerCnt)
                    {
                        customerVo.state = 2;
                        gm.enterBuild(customerVo.customerId, buildId, customerVo.xqIndex);
                        hideXQ();
                        hideItem();
                    }
                    else
                    {
                        xgNum = 3;
                        xianguang();
                    }
                }
                break;
            }
        }
    }

    public void xianguang(bool isHide = true)
    {
        if (isHide)
        {
            hideXQ();
        }
        // ranAry has 12 values, so index falls in 0..5; ranAry[index*2] is read as x and the next
        // value as y.
        int index = UnityEngine.Random.Range(0, ranAry.Length / 2);
        float x = ranAry[index * 2];
        float y = ranAry[index * 2 + 1];
        setTargetPos(x, y);
    }

    /// <summary>
    /// Reuses the first inactive pooled object, or instantiates a new one under the child Canvas at
    /// 1.5 scale. Type 1 shows swicon and other types show gold. The text rises from y -20 to 30
    /// over one second, then deactivates and returns to the pool.
    /// </summary>
    public void piao(int type, string str)
    {
        int index = -1;
        for (int i = 0; i < piaoAry.Count; i ++)
        {
            if (!piaoAry[i].activeSelf)
            {
                index = i;
                break;
            }
        }

        GameObject piao = null;
        if (index == -1)
        {
            piao = GameObject.Instantiate(piaozi);
            piao.GetComponent<RectTransform>().localScale = new Vector3(1.5f, 1.5f, 1);
            piao.transform.SetParent(transform.Find("Canvas"), false);
            piaoAry.Add(piao);
        } else
        {
            piao = piaoAry[index];
        }
        piao.SetActive(true);
        if (type == 1)
        {
            piao.transform.Find("Image").GetComponent<Image>().sprite = Resources.Load<Sprite>("img/shop/swicon");
        } else
        {
            piao.transform.Find("Image").GetComponent<Image>().sprite = Resources.Load<Sprite>("img/shop/gold");
        }
        piao.GetComponent<Text>().text = str;
        piao.GetComponent<RectTransform>().anchoredPosition = new Vector2(70, -20);
        piao.GetComponent<RectTransform>().DOAnchorPosY(30, 1f).OnComplete(() =>
        {
            piao.SetActive(false);
        });

    }
}
