/*
 * Builds the level-up summary for parkVo.curLv when shown: the customer cap, the diamond and
 * stamina rewards, and one line per building and staff member unlocked at that level. Closing
 * plays a click and calls TaskTool.showLvDH.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

//升级界面
public class UpgradeDialog : BaseDialog
{
    [SerializeField]
    private Text txt_lv;
    [SerializeField]
    private Text txt_desc;
    [SerializeField]
    private Button btn_close;

    protected override void Awake()
    {
        base.Awake();
        btn_close.onClick.AddListener(() =>
        {
            hide();
        });
    }

    public override void initParam(ParamVo vo)
    {
        AudioMgr.instance.playSound("audio/qt/upgrade");
        int lv = gameManager.parkVo.curLv;
        Player_levelVo lvVo = configManager.getPLvVoByLv(lv);
        txt_lv.text = lv.ToString();
        string str = "顾客上限：" + lvVo.vilage_count;
        // Zero rewards are left out: diamon_reward 0 with energy_reward 5 adds only the stamina
        // line.
        if (lvVo.diamon_reward != 0)
        {
            str += "\n钻石+" + lvVo.diamon_reward;
        }
        if (lvVo.energy_reward != 0)
        {
            str += "\n体力+" + lvVo.energy_reward;
        }
        // Each unlocked building or staff member adds its own line, in list order.
        List<BuildingVo> buildAry = configManager.getUnlockBuildAryByLv(lv);
        for (int i = 0; i < buildAry.Count; i++)
        {
            str += "\n解锁建筑：" + buildAry[i].build_name;
        }
        List<StaffVo> staffAry = configManager.getUnlockStaffLvAry(lv);
        for (int i = 0; i < staffAry.Count; i++)
        {
            str += "\n解锁员工：" + staffAry[i].staff_name;
        }
        txt_desc.text = str;
    }

    public override void disableParam(ParamVo vo)
    {
        AudioMgr.instance.playSound("audio/qt/click");
        //新等级的剧情对话
        TaskTool.showLvDH();
    }
}
