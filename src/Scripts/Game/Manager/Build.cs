/*
 * A tile on the main map whose sprites show it as locked, buildable or built. Its id comes from
 * the object name. It reports pointer drags through EventBus events and passes real taps to a
 * callback set by setOnClickFunc. Each frame it also clears an elapsed selling-skill cooldown. The
 * static jiaomaiSkill pulls idle customers to a building's first finished item by inserting a new
 * need into their need lists.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

//主地图上的建筑地块：未解锁、可建造、已建造
public class Build : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler
{
    public int id;
    public bool isUnlock;//已建造
    [SerializeField]
    private Transform img_suo;
    [SerializeField]
    private Text txt_suo;
    [SerializeField]
    private Transform img_kong;
    [SerializeField]
    private Image res;
    [SerializeField]
    private Transform img_yd;
    private UnityAction<int, int, Build> clickFunc;
    private bool isDown;
    private Vector3 downPos;

    protected void Awake()
    {
        // The id is the number after "Build" in the object name, so Build12 gives 12. A name
        // without digits there makes int.Parse throw.
        id = int.Parse(name.Substring("Build".Length));
        img_kong.gameObject.SetActive(false);
        res.gameObject.SetActive(false);
        img_yd.gameObject.SetActive(false);
    }

    void Start()
    {
        txt_suo.text = GameManager.Instance().configManager.getBuildingVo(id).unlock + "级解锁";
    }

    void Update()
    {
        if (isDown)
        {
            // Posted every frame while the pointer is held.
            EventBus.Instance().post(new BaseEvent(GameEvent.Build_Draging));
        }
        //叫卖冷却结束
        G_BuildVo buildVo = isUnlock ? GameManager.Instance().getBuildVo(id) : null;
        // The cooldown ends once now minus jiaomaiTime reaches jiaomaiCD. Setting the time to 0
        // skips this check afterwards, so the save runs once.
        if (buildVo != null && buildVo.jiaomaiTime != 0 && GameTool.GetTimeStamp() - buildVo.jiaomaiTime >= GameManager.jiaomaiCD)
        {
            buildVo.jiaomaiTime = 0;
            GameManager.Instance().localManager.saveBuildData(GameManager.Instance().buildAry);
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        isDown = true;
        downPos = Input.mousePosition;
        EventBus.Instance().post(new BaseEvent(GameEvent.Build_startDrag));
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        isDown = false;
        EventBus.Instance().post(new BaseEvent(GameEvent.Build_endDrag));
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        //拖动地图不算点击
        if (img_suo.gameObject.activeSelf || clickFunc == null || Mathf.Abs(Input.mousePosition.x - downPos.x) + Mathf.Abs(Input.mousePosition.y - downPos.y) > 20f)
        {
            // Returns when the lock is showing, no callback is set, or the pointer moved more than
            // 20 pixels in x plus y since the press. A press at (100,100) and release at (115,110)
            // sums to 25 and is ignored.
            return;
        }
        // The second argument is 1 when the tile has no build data yet and 2 when it has.
        clickFunc(id, GameManager.Instance().getBuildVo(id) == null ? 1 : 2, this);
    }

    public void setOnClickFunc(UnityAction<int, int, Build> func)
    {
        clickFunc = func;
    }

    //可建造
    public void unlock()
    {
        img_suo.gameObject.SetActive(false);
        txt_suo.gameObject.SetActive(false);
        img_kong.gameObject.SetActive(true);
    }

    //已建造
    public void show()
    {
        isUnlock = true;
        img_suo.gameObject.SetActive(false);
        txt_suo.gameObject.SetActive(false);
        img_kong.gameObject.SetActive(false);
        res.gameObject.SetActive(true);
        res.sprite = Resources.Load<Sprite>("img/main/build/" + GameManager.Instance().configManager.getBuildingVo(id).build_icon);
    }

    public void showYD()
    {
        img_yd.gameObject.SetActive(true);
    }

    public void hideYD()
    {
        img_yd.gameObject.SetActive(false);
    }

    /// 叫卖：type_para[0] 为叫来的顾客数，公园里闲逛的顾客前来购买货架上的商品，并开始冷却
    public static void jiaomaiSkill(G_BuildVo buildVo, Business_skillVo skillVo)
    {
        GameManager gameManager = GameManager.Instance();
        G_ItemVo itemVo = null;
        // Uses the first shelf item with isCreateSucc. If there is none, it prompts and returns
        // before any cooldown starts.
        for (int i = 0; i < buildVo.itemAry.Count; i++)
        {
            if (buildVo.itemAry[i].isCreateSucc)
            {
                itemVo = buildVo.itemAry[i];
                break;
            }
        }
        if (itemVo == null)
        {
            SceneTool.prompt(PromptCont.item_not);
            return;
        }
        int num = int.Parse(skillVo.type_para[0]);
        int count = 0;
        // Stops at num customers or at the end of the list, so fewer may be drawn in.
        for (int i = 0; i < gameManager.customerAry.Count && count < num; i++)
        {
            G_CustomerVo vo = gameManager.customerAry[i];
            // Skips customers whose state is not 1, whose xqIndex is negative, or who are the
            // fuhao type.
            if (vo.state != 1 || vo.xqIndex < 0 || vo.customerVo.ID == CustomerType.fuhao)
            {
                continue;
            }
            XQVo xqVo = new XQVo();
            xqVo.type = itemVo.itemVo.bind_need_id;
            xqVo.targetId = itemVo.itemVo.ID;
            xqVo.jzId = new string[] { buildVo.buildingVo.ID.ToString() };
            xqVo.num = 1;
            List<XQVo> xqAry = new List<XQVo>(vo.xqVoAry);
            // The new need is inserted at the current xqIndex and the index is then lowered, so
            // xqIndex 2 becomes 1 with the new need at position 2, directly after it.
            xqAry.Insert(vo.xqIndex, xqVo);
            vo.xqVoAry = xqAry.ToArray();
            vo.xqIndex--;//Next_XQ 前进到新需求
            EventBus.Instance().post(new BaseEvent(GameEvent.Next_XQ, new BaseEventVo(vo.customerId)));
            count++;
        }
        // The cooldown starts and is saved even when no customer was drawn.
        buildVo.jiaomaiTime = GameTool.GetTimeStamp();
        gameManager.localManager.saveBuildData(gameManager.buildAry);
        SceneTool.prompt("叫卖吸引了" + count + "位顾客");
    }
}
