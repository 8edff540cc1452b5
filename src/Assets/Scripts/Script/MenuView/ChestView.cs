/*
 * Runs a chest-opening sequence driven by taps on the panel. initParam resets the state and shows
 * the closed chest. The first tap opens the chest and flies out a gold card. Each later tap flies
 * out one staff card, and a tap after the last card closes the view. flyComplete blocks taps while
 * a card is still moving; create sets it back to true only when the card's fly tween ends.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ChestView : BaseScene
{

    [SerializeField]
    private GameObject gameObj;
    [SerializeField]
    private RectTransform baoxiang;
    private List<YGHead> itemAry = new List<YGHead>();
    private bool isFirst = true;
    private int index;
    private ChestParamVo chestParamVo;
    private RectTransform bxRect;

    private bool flyComplete;
    private bool isRealyClose;
    protected override void Awake()
    {
        base.Awake();
    }

    void Start()
    {
        transform.Find("Canvas/Panel").GetComponent<Button>().onClick.AddListener(() =>
        {
            // Taps while a card is still flying are ignored, because flyComplete goes false here
            // and returns true only when create's tween finishes.
            if (flyComplete)
            {
                flyComplete = false;
                if (isFirst)
                {
                    isFirst = false;
                    baoxiang.localScale = new Vector3(0.7f, 0.7f, 1f);
                    // The chest pops from 0.7 to full scale over 0.2 s, and slot 0 is filled with
                    // the gold amount. The open sprite is swapped in halfway through, after 0.1 s.
                    baoxiang.DOScale(new Vector3(1f, 1f, 1f), 0.2f).OnComplete(() =>
                    {
                        index = 0;
                        create(index, 0, chestParamVo.gold);
                    });
                    StartCoroutine(TimerDelay.DelayToInvoke(() =>
                    {
                        baoxiang.GetComponent<Image>().sprite = Resources.Load<Sprite>("img/menu/bx/" + chestParamVo.icon + "_open");
                    }, 0.1f));
                    return;
                }
                // index counts the staff cards shown so far. When it reaches the skill count, the
                // next tap shows the guide step and closes the view.
                if (index >= chestParamVo.skillNumAry.Count)
                {
                    TaskTool.showYdTask(GameManager.Instance().taskVo, "menuView", null);
                    hide();
                    return;
                }
                baoxiang.localScale = new Vector3(0.7f, 0.7f, 1f);
                baoxiang.DOScale(new Vector3(1f, 1f, 1f), 0.2f).OnComplete(() =>
                {
                    // Card n uses entry n-1 of the staff and skill lists, because slot 0 holds the
                    // gold card. The chest is hidden once the last staff card is out.
                    index++;
                    if (index - 1 < chestParamVo.staffIdAry.Count)
                    {
                        create(index, chestParamVo.staffIdAry[index - 1], chestParamVo.skillNumAry[index - 1]);
                        if (index == chestParamVo.staffIdAry.Count)
                        {
                            baoxiang.gameObject.SetActive(false);
                        }
                    }
                });
            }
        });
    }
    void Update()
    {
    }
    public override void initParam(ParamVo vo)
    {
        // Resets the tap state so the view can be reused. Leftover cards from the previous chest
        // are hidden, and the guide is hidden while the chest is open.
        isRealyClose=false;
        SetDialog.playBaoAudio(this);
        flyComplete = true;
        chestParamVo = vo as ChestParamVo;
        isFirst = true;
        baoxiang.gameObject.SetActive(true);
        baoxiang.GetComponent<Image>().sprite = Resources.Load<Sprite>("img/menu/bx/" + chestParamVo.icon);
        for (int i = 0; i < itemAry.Count; i++)
        {
            itemAry[i].gameObject.SetActive(false);
        }
        TaskTool.hideYD();
    }
    /// <summary>
    /// Slots are filled in order 0, 1, 2 and so on, so at most one new card is created per call.
    /// Slot 0 shows gold and the other slots show staff. A newStaffAry entry of 1 plays the
    /// new-staff sound instead of the normal one.
    /// </summary>
    private void create(int index, int staffId, int num)
    {
        if (itemAry.Count <= index)
        {
            GameObject obj = Instantiate<GameObject>(gameObj);
            obj.transform.SetParent(transform.Find("Canvas/Panel"), false);
            itemAry.Add(obj.GetComponent<YGHead>());
        }
        itemAry[index].gameObject.SetActive(true);
        // Each card starts near the bottom, 600 above minus half the scaled screen height, then
        // flies to its slot after 0.2 s.
        itemAry[index].GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 600f - (Screen.height) * GameTool.viewScale / 2f);
        if (index == 0)
        {
            itemAry[index].setGold(num);
            AudioMgr.instance.playSound("audio/baoxiang/gold");
        }
        else
        {
            itemAry[index].setData(GameManager.Instance().getStaffVo(staffId),num);
            if (chestParamVo.newStaffAry[index - 1] == 1)
            {
                AudioMgr.instance.playSound("audio/baoxiang/newstaff");
            }
            else
            {
                AudioMgr.instance.playSound("audio/baoxiang/staff");
            }
        }
        StartCoroutine(TimerDelay.DelayToInvoke(() =>
        {
            if (Screen.height * 1f / Screen.width > 2f)
            {
                // The grid has four columns 185 apart, starting at x = -280, with rows 250 apart.
                // For example, slot 5 is column 1 (x = -95) on row 1, 500 below the top of the
                // scaled half-height. Tall screens also subtract GameTool.top.
                itemAry[index].GetComponent<RectTransform>().DOLocalMove(
              new Vector3(-280 + (index % 4) * 185, Screen.height * GameTool.viewScale / 2f - 250f - (index / 4) * 250 - GameTool.top), 0.2f).OnComplete(() =>
              {
                  flyComplete = true;
              });
                return;
            }

            itemAry[index].GetComponent<RectTransform>().DOLocalMove(
                new Vector3(-280 + (index % 4) * 185, Screen.height * GameTool.viewScale / 2f - 250f - (index / 4) * 250), 0.2f).OnComplete(() =>
            {
                flyComplete = true;
            });
        }, 0.2f));
    }


    public override void disableParam(ParamVo vo)
    {
        SetDialog.loopAudio(this, 1);
        EventBus.Instance().post(new BaseEvent(GameEvent.Close_View, new BaseEventVo(vo.name)));
    }
}
