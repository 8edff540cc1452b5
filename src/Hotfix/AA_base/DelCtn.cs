/*
 * Dialog that lets the player pick a level threshold and returns it through a callback. setData
 * builds the list of selectable levels and resets the arrows, and the arrow handlers registered in
 * Start step through that list. OK hides the dialog and calls the callback with the chosen level,
 * or with -1 when the list is empty. setData must run before OK is pressed, because that is the
 * only place the callback is stored.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.Events;

public class DelCtn : MonoBehaviour {

    private UnityAction<int> action;

    private Button btn_left;
    private Button btn_right;
    private Text txt_lv;
    private Button btn_ok;
    private Button btn_cancel;

    private Text txt_info;

    /// <summary>
    /// Each level i from 0 to maxLv whose flag ary[i] is 1, in ascending order; index points into
    /// it.
    /// </summary>
    private List<int> lvAry = new List<int>();
    private int maxLv;
    private int index;

    protected void Awake()
    {
        btn_left = transform.Find("delCtn/img_ctn/img_left").GetComponent<Button>();
        btn_right = transform.Find("delCtn/img_ctn/img_right").GetComponent<Button>();
        txt_lv = transform.Find("delCtn/img_ctn/Text").GetComponent<Text>();
        txt_info = transform.Find("delCtn/txt_info").GetComponent<Text>();

        btn_ok = transform.Find("delCtn/btn_ok").GetComponent<Button>();
        btn_cancel = transform.Find("delCtn/btn_cancel").GetComponent<Button>();
    }

	// Use this for initialization
	void Start () {
        // The arrows hide at the ends of the list, keeping index within 0..Count-1. Stepping right
        // onto maxLv labels the choice as removing everything.
        btn_left.onClick.AddListener(() =>
        {
            if (index > 0)
            {
                index--;
                txt_lv.text = "等级" + lvAry[index] + "以下";
                txt_info.text = "移除所有等级" + lvAry[index] + "以下的物品,但保留所有等待生产的物品";

                if (index == 0)
                {
                    btn_left.gameObject.SetActive(false);
                }
                btn_right.gameObject.SetActive(true);
            }
        });

        btn_right.onClick.AddListener(() =>
        {
            if (index < lvAry.Count - 1)
            {
                index++;
                if (lvAry[index] == maxLv)
                {
                    txt_lv.text = "移除所有";
                    txt_info.text = "移除所有的物品,但保留所有等待生产的物品";
                }
                else
                {
                    txt_lv.text = "等级" + lvAry[index] + "以下";
                    txt_info.text = "移除所有等级" + lvAry[index] + "以下的物品,但保留所有等待生产的物品";
                }
                if (index == lvAry.Count - 1)
                {
                    btn_right.gameObject.SetActive(false);
                }
                btn_left.gameObject.SetActive(true);
            }
        });

        // Calls back with -1 when maxLv was -1 or no flag was set, since lvAry is then empty.
        btn_ok.onClick.AddListener(() =>
        {
            gameObject.SetActive(false);
            if (lvAry.Count > 0)
            {
                action(lvAry[index]);
            }
            else
            {
                action(-1);
            }
        });

        btn_cancel.onClick.AddListener(() =>
        {
            gameObject.SetActive(false);
        });

    }

    // Update is called once per frame
    void Update()
    { }

    /// <summary>
    /// ary needs at least maxLv+1 entries. For example, ary {0,1,0,1,1} with maxLv 4 gives lvAry
    /// {1,3,4}; the selection starts on the last entry, 4, with only the left arrow shown.
    /// </summary>
    public void setData(int[] ary,int maxLv,UnityAction<int>action)
    {
        this.maxLv = maxLv;
        lvAry.Clear();
        this.action = action;

        // maxLv -1 skips the list: both arrows hide and OK passes -1.
        if (maxLv == -1)
        {
            txt_lv.text = "移除所有";
            txt_info.text = "移除所有的物品,但保留所有等待生产的物品";
            btn_left.gameObject.SetActive(false);
            btn_right.gameObject.SetActive(false);
            index = 0;
            return;
        }

        for (int i = 0; i <= maxLv; i++)
        {
            if (ary[i] == 1)
            {
                lvAry.Add(i);
            }
        }
        index = lvAry.Count - 1;
        btn_right.gameObject.SetActive(false);
        if (lvAry.Count == 1)
        {
            btn_left.gameObject.SetActive(false);
        }
        else
        {
            btn_left.gameObject.SetActive(true);
        }

        txt_lv.text = "移除所有";
        txt_info.text = "移除所有的物品,但保留所有等待生产的物品";
    }
}
