/*
 * Shows staff for the staff tab, filtered by building. setData builds the dropdown with "all"
 * followed by one option per building, then lists every staff member. updateData fills grid with
 * the hired staff for the filter and grid2 with staff that are unlocked but not hired, reusing
 * pooled heads for both. It then sizes both areas. Two update events refresh the lists with the
 * last filter kept in curBuildId.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class StaffCtn : MonoBehaviour
{
    [SerializeField]
    private GameObject gameObj;
    [SerializeField]
    private RectTransform ctn;
    [SerializeField]
    private RectTransform grid;
    [SerializeField]
    private RectTransform grid2;
    [SerializeField]
    private Transform txt_f;
    [SerializeField]
    private Dropdown dropdown;
    private List<YGHead> itemAry = new List<YGHead>();
    private List<YGHead> feiItemAry = new List<YGHead>();
    private float itemH;


    /// <summary>
    /// 当前筛选的建筑ID
    /// </summary>
    private int curBuildId;
    private void Awake()
    {
        itemH = gameObj.GetComponent<RectTransform>().sizeDelta.y;
    }
    void Start()
    {
        // Both events refresh the lists with the filter already chosen, so an update does not
        // reset the dropdown choice.
        EventBus.Instance().addListener(GameEvent.Update_staffView, new UnityAction<Object>((data) =>
        {
            GameManager gameManager = GameManager.Instance();
            updateData(gameManager, curBuildId);

        }));
        EventBus.Instance().addListener(GameEvent.Update_AllstaffView, new UnityAction<Object>((data) =>
        {
            GameManager gameManager = GameManager.Instance();
            updateData(gameManager, curBuildId);

        }));
    }

    void Update()
    {

    }


    public void onDropDownChange(int val)
    {
        GameManager gameManager = GameManager.Instance();
        // Option 0 is "all", sent as -1. Option n maps to buildAry[n-1], matching the order in
        // which setData added the options.
        if (val == 0)
        {
            updateData(gameManager, -1);
        }
        else
        {
            updateData(gameManager, gameManager.buildAry[val - 1].buildingVo.ID);
        }
    }

    private void updateData(GameManager gameManager, int buildId = -1)
    {
        curBuildId = buildId;
        List<G_StaffVo> staffAry = gameManager.getStaffVoAry(buildId);
        int addCount = staffAry.Count - itemAry.Count;
        if (addCount > 0)
        {
            for (int i = 0; i < addCount; i++)
            {
                GameObject obj = Instantiate<GameObject>(gameObj);
                obj.transform.SetParent(grid, false);
                itemAry.Add(obj.GetComponent<YGHead>());
            }
        }
        for (int i = 0; i < staffAry.Count; i++)
        {

            G_StaffVo staffVo = staffAry[i];
            itemAry[i].gameObject.SetActive(true);
            itemAry[i].setData(staffVo);
        }
        for (int i = staffAry.Count; i < itemAry.Count; i++)
        {
            itemAry[i].gameObject.SetActive(false);
        }
        // Keeps the unlocked staff for the current level and building whose ID matches no hired
        // staff. For example, if IDs 3, 5 and 7 are unlocked and 5 is hired, the list becomes 3
        // and 7.
        List<StaffVo> unlockStaffAry = gameManager.configManager.getUnlockStaffAryById(gameManager.parkVo.curLv, buildId);
        List<StaffVo> unlockStaffAry2 = new List<StaffVo>();
        for (int i = 0; i < unlockStaffAry.Count; i++)
        {
            bool hase = false;
            for (int j = 0; j < staffAry.Count; j++)
            {
                if (unlockStaffAry[i].ID == staffAry[j].staffVo.ID)
                {
                    hase = true;
                    break;
                }
            }
            if (!hase) unlockStaffAry2.Add(unlockStaffAry[i]);
        }

        int addCount2 = unlockStaffAry2.Count - feiItemAry.Count;
        if (addCount2 > 0)
        {
            for (int i = 0; i < addCount2; i++)
            {
                GameObject obj = Instantiate<GameObject>(gameObj);
                obj.transform.SetParent(grid2, false);
                feiItemAry.Add(obj.GetComponent<YGHead>());
            }
        }
        for (int i = 0; i < unlockStaffAry2.Count; i++)
        {

            StaffVo staffVo = unlockStaffAry2[i];
            feiItemAry[i].gameObject.SetActive(true);
            feiItemAry[i].setData2(staffVo);
        }
        for (int i = unlockStaffAry2.Count; i < feiItemAry.Count; i++)
        {
            feiItemAry[i].gameObject.SetActive(false);
        }

        // The unlocked area uses rows of four, rounded up, plus 80 for its header. For example, a
        // row height of 200 with 5 unlocked staff gives 2 rows × 220 + 80 = 520. With none
        // unlocked, the header is hidden and the area adds nothing.
        float r2Height = 0;
        if (unlockStaffAry2.Count <= 0)
        {
            txt_f.gameObject.SetActive(false);
        }
        else
        {
            txt_f.gameObject.SetActive(true);
            r2Height = (itemH + 20f) * Mathf.Ceil(unlockStaffAry2.Count * 1f / 4f) + 80;
        }

        grid.GetComponent<RectTransform>().sizeDelta = new Vector2(750, (itemH + 20f) * Mathf.Ceil(staffAry.Count * 1f / 4f));
        ctn.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
        // The content height is the hired grid's height plus 60 plus the unlocked area. Resetting
        // the position scrolls back to the top.
        ctn.GetComponent<RectTransform>().sizeDelta = new Vector2(750, (itemH + 20f) * Mathf.Ceil(staffAry.Count * 1f / 4f) + 60 + r2Height);
    }
    /// <summary>
    /// Options are rebuilt on every call so they follow the current building list. The filter goes
    /// back to "all" (-1) for the first listing.
    /// </summary>
    public void setData()
    {
        GameManager gameManager = GameManager.Instance();
        List<Dropdown.OptionData> dorprodownAry = new List<Dropdown.OptionData>();
        Dropdown.OptionData optionData;
        optionData = new Dropdown.OptionData();
        optionData.text = "全部";
        dorprodownAry.Add(optionData);
        for (int i = 0; i < gameManager.buildAry.Count; i++)
        {
            optionData = new Dropdown.OptionData();
            optionData.text = gameManager.buildAry[i].buildingVo.build_name;
            dorprodownAry.Add(optionData);
        }
        dropdown.options = dorprodownAry;
        dropdown.value = 0;
        updateData(gameManager);


    }
}
