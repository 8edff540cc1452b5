/*
 * Runs a two-round customer pick on four card views. Cards slide in from alternating sides and the
 * player picks two. The two unpicked cards are then refilled with new customers and slid into the
 * bottom rows, and one pick from those ends the screen. initParam wires every card's select
 * callback, and the callbacks share selAry and selectedNum, which count picks across both rounds.
 * When the third customer is chosen, the cards slide out, the view hides and the three chosen
 * customer records go out in a Heroxz_complete event. When the first task condition has ID 8, a
 * hint panel is shown and the bottom replacement customer's gold is set to 300.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.Events;

public class CustomerSelView : BaseScene
{

    /// <summary>
    /// Y offsets of the four card rows, top to bottom, 225 apart; the row index also picks the
    /// entry side, with even rows coming from the left and odd rows from the right.
    /// </summary>
    private float[] posAry = { 0, -225, -450, -675 };
    /// <summary>
    /// The four cards in row order; the order of the lookups in Awake fixes which card starts in
    /// which row.
    /// </summary>
    private XZHeroItem[] allAry = new XZHeroItem[4];
    /// <summary>
    /// Cards picked so far, in pick order; this also becomes the order of the customers in the
    /// completion event.
    /// </summary>
    private List<XZHeroItem> selAry = new List<XZHeroItem>();

    [SerializeField]
    private Transform txt_ts;
    [SerializeField]
    private Text txt_info;

    /// <summary>
    /// Pick count kept in step with selAry; reaching 2 starts the second round and 3 marks the
    /// final pick.
    /// </summary>
    private int selectedNum;

    protected override void Awake()
    {
        base.Awake();
        allAry[0] = transform.Find("Canvas/Panel/ctn/HeroItem1").GetComponent<XZHeroItem>();
        allAry[1] = transform.Find("Canvas/Panel/ctn/HeroItem2").GetComponent<XZHeroItem>();
        allAry[2] = transform.Find("Canvas/Panel/ctn/HeroItem3").GetComponent<XZHeroItem>();
        allAry[3] = transform.Find("Canvas/Panel/ctn/HeroItem4").GetComponent<XZHeroItem>();
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public override void initParam(ParamVo vo)
    {
        AudioMgr.instance.playSound("audio/openclose/openclose");
        // Only the first task condition is checked; ID 8 shows the hint panel, and any other ID
        // hides it.
        if (gameManager.taskVo.taskCondVoAry[0].taskCondVo.condition_id==8) {
            txt_ts.gameObject.SetActive(true);
            txt_ts.Find("Text").GetComponent<Text>().text = "选择拥有最多金币和很多需求的英雄";
        }else{
            txt_ts.gameObject.SetActive(false);
        }
        
        txt_info.text = "选择2位顾客";

        for (int i = 0; i < allAry.Length; i++)
        {
            // Even rows start 750 units left of center and odd rows 750 units right, then each
            // tweens to x 0 over 0.4 s, so the cards alternate their entry side.
            if (i % 2 == 0)
            {
                allAry[i].GetComponent<RectTransform>().anchoredPosition = new Vector3(-750, posAry[i]);
            }
            else
            {

                allAry[i].GetComponent<RectTransform>().anchoredPosition = new Vector3(750, posAry[i]);
            }
            allAry[i].GetComponent<RectTransform>().DOAnchorPos(new Vector2(0, posAry[i]), 0.4f);
        }
        // Reset before rebinding so a reopened view starts round one with no picks.
        selectedNum = 0;
        selAry.Clear();
        // The list must hold at least six customers: indices 0-3 fill round one and indices 4-5
        // are the replacements.
        List<G_CustomerVo> voAry = configManager.getCustomerVoAry(gameManager.parkVo.curLv, gameManager.parkVo.fc);
        if (gameManager.taskVo.taskCondVoAry[0].taskCondVo.condition_id == 8) {
            // Index 5 is the customer that lands in the bottom row (nextIndex 3) in round two.
            voAry[5].gold = 300;
        }
        
        for (int i = 0; i < allAry.Length; i++)
        {

            allAry[i].initView();
            allAry[i].setData(voAry[i], (heroItem, isFanSel) =>
                {
                    // isFanSel true means the card was un-picked; once round two starts,
                    // setFanSel(false) locks the picked cards so this can no longer happen to
                    // them.
                    if (isFanSel)
                    {
                        selAry.Remove(heroItem);
                        selectedNum--;
                    }
                    else
                    {
                        selAry.Add(heroItem);
                        selectedNum++;
                    }
                    // Round two starts as soon as two cards are picked; an un-pick in between
                    // keeps the count below 2.
                    if (selectedNum == 2)
                    {
                        txt_info.text = "再来2位顾客，选择其中一位";
                        if (gameManager.taskVo.taskCondVoAry[0].taskCondVo.condition_id == 8) {
                            txt_ts.Find("Text").GetComponent<Text>().text = "再选1位英雄！最下边这个英雄拥有很多黄金，这就是你需要的";
                        }
                        
                        // selectIndex hands out rows 0 and 1 to the kept cards and nextIndex hands
                        // out rows 2 and 3 to the refilled ones, whose data comes from voAry[2 +
                        // nextIndex], so customers 4 and 5.
                        int selectIndex = 0;
                        int nextIndex = 2;

                        for (int j = 0; j < allAry.Length; j++)
                        {
                            // Locks every card: onSelected then ignores clicks on an
                            // already-picked card, so round-one picks can no longer be undone.
                            // setData below sets the flag back to true for the refilled cards.
                            allAry[j].setFanSel(false);
                            bool isSel = false;
                            for (int z = 0; z < selAry.Count; z++)
                            {

                                if (allAry[j] == selAry[z])
                                {
                                    isSel = true;
                                }
                            }
                            // Example: if cards 1 and 3 were picked, card 0 gets row 2 from the
                            // left with customer 4, card 2 gets row 3 from the right with customer
                            // 5, and cards 1 and 3 move up to rows 0 and 1.
                            if (!isSel)
                            {
                                if (nextIndex % 2 == 0)
                                {
                                    allAry[j].GetComponent<RectTransform>().anchoredPosition = new Vector2(-750, posAry[nextIndex]);
                                }
                                else
                                {

                                    allAry[j].GetComponent<RectTransform>().anchoredPosition = new Vector2(750, posAry[nextIndex]);
                                }
                                allAry[j].GetComponent<RectTransform>().DOAnchorPos(new Vector2(0, posAry[nextIndex]), 0.6f);
                                allAry[j].setData(voAry[2 + nextIndex], (heroItem2, isFanSel2) =>
                                    {
                                        // selectedNum is 2 on the first round-two pick and then
                                        // becomes 3, so only that first pick gets past this check.
                                        if (selectedNum <= 2)
                                        {
                                            selectedNum++;
                                            selAry.Add(heroItem2);
                                            // Snapshot of the three picked customers, taken now,
                                            // before the delayed callbacks run.
                                            List<G_CustomerVo> gAry = new List<G_CustomerVo>();
                                            for (int z = 0; z < selAry.Count; z++)
                                            {
                                               
                                                gAry.Add(selAry[z].gVo);
                                            }
                                            // After 0.3 s every card slides out horizontally over
                                            // 0.6 s, even rows to the left and odd rows to the
                                            // right.
                                            StartCoroutine(TimerDelay.DelayToInvoke(()=> {
                                                for (int i = 0; i < allAry.Length; i++)
                                                {
                                                    if (i % 2 == 0)
                                                    {
                                                        allAry[i].GetComponent<RectTransform>().DOAnchorPosX(-750, 0.6f);
                                                    }
                                                    else
                                                    {

                                                        allAry[i].GetComponent<RectTransform>().DOAnchorPosX(750, 0.6f);
                                                    }
                                                   
                                                }

                                            }, 0.3f));
                                            // At 0.9 s, when the 0.3 s delay plus the 0.6 s slide
                                            // has ended, the view hides and posts the picked
                                            // customers.
                                            StartCoroutine(TimerDelay.DelayToInvoke(()=>{
                                                hide();
                                                EventBus.Instance().post(new BaseEvent(GameEvent.Heroxz_complete, new XZheroObj(gAry)));
                                            } , 0.9f));
                                                                                        
                                           

                                        }

                                    }
                                );

                                nextIndex++;
                            }
                            else
                            {
                                // Picked cards take rows 0 and 1 in allAry order, not in pick
                                // order.
                                allAry[j].GetComponent<RectTransform>().DOAnchorPos(new Vector2(0, posAry[selectIndex]), 0.4f);
                                selectIndex++;
                            }
                        }

                    }

                });

        }
    }
    /// <summary>
    /// Stops each card's flash tween, then announces under the view's name that it has closed.
    /// </summary>
    public override void disableParam(ParamVo vo)
    {
        for (int i = 0; i < allAry.Length; i++)
        {
            allAry[i].closeEffect();

        }
        EventBus.Instance().post(new BaseEvent(GameEvent.Close_View, new BaseEventVo(vo.name)));
    }
}
