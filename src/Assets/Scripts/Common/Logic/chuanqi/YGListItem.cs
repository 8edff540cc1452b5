/*
 * Shows one staff slot of a building as a head icon plus four skill cells. setBuildId and
 * setDiaoluo store values that setData passes on to each cell, so they must be set before setData.
 * Clicking the head posts a Selyg event carrying the building ID and the row index.
 */
using UnityEngine;
using UnityEngine.UI;

public class YGListItem : MonoBehaviour
{
    private CreateItem[] itemAry = new CreateItem[4];
    private HeadItem headItem;
    private G_StaffVo staffVo;
    private G_BuildVo buildVo;
    public int index;
    private int buildId;//id
    private bool isDiaoluo;
    // Use this for initialization
    protected void Awake()
    {
        headItem = transform.Find("img_head").GetComponent<HeadItem>();
        itemAry[0] = transform.Find("GameObject/CreateItem1").GetComponent<CreateItem>();
        itemAry[1] = transform.Find("GameObject/CreateItem2").GetComponent<CreateItem>();
        itemAry[2] = transform.Find("GameObject/CreateItem3").GetComponent<CreateItem>();
        itemAry[3] = transform.Find("GameObject/CreateItem4").GetComponent<CreateItem>();
    }
    // Use this for initialization
    void Start()
    {
        headItem.onClick((item) =>
        {
            BaseEventVo vo = new BaseEventVo(buildId);
            // The payload is the row index plus _YES or _NO, taken from isDiaoluo at click time;
            // for example, index 2 gives 2_YES.
            if (isDiaoluo)
            {
                vo.valstr = index+"_YES";
            }
            else
            {
                vo.valstr = index + "_NO";
            }
            
            EventBus.Instance().post(new BaseEvent(GameEvent.Selyg, vo));
        });
    }

    // Update is called once per frame
    void Update()
    {

    }
    public void clearData()
    {
        headItem.showAdd();
        for (int i = 0; i < itemAry.Length; i++)
        {
            itemAry[i].clearData();
        }
    }
    public void setBuildId(int id)
    {
        this.buildId = id;
    }
    
    public void setDiaoluo(bool val)
    {
        isDiaoluo = val;
    }
    public void setData(G_StaffVo vo,int build_cost)
    {
        staffVo = vo;
        headItem.setData(vo);
        // All four cells are cleared first, so a staff member with fewer skills leaves the rest
        // empty; at most four skills fit.
        for (int i = 0; i < itemAry.Length; i++)
        {
            itemAry[i].clearData();
        }
        for (int i = 0; i < vo.skillAry.Count; i++)
        {
            G_SkillVo skill = vo.skillAry[i];
            
            itemAry[i].setData(skill, build_cost, buildId, vo.staffVo.ID,isDiaoluo);
        }

    }

}
