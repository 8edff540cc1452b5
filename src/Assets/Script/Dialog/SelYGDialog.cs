/*
 * A dialog for picking which staff member fills one slot of a building, or its separate diaoluo
 * slot, shown as a grid of head icons plus a final "leave empty" icon. initParam must run first:
 * it reads the slot and mode, loads the building and candidate list, fills the icons and marks the
 * currently assigned staff. Icon clicks only move the highlight in selIndex. The select button
 * then either shows info for the current occupant, or writes the new id (0 for the empty icon)
 * into the building, saves, recomputes skills and posts Update_YG.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SelYGDialog : BaseDialog
{
    private Button btn_close;
    private Button btn_sel;
    /// <summary>
    /// Fixed at 12 icons, bound by name to img_head1..img_head12; each icon's index is its array
    /// position and is passed back to its click callback.
    /// </summary>
    private HeadItem[] headItemAry = new HeadItem[12];

    private G_BuildVo buildVo;
    private List<G_StaffVo> staffVoAry;

    [SerializeField]
    private Text txt_desc;

    /// <summary>
    /// Position in buildVo.staffIdAry being edited; unused when isDiaoluo is set, since that mode
    /// edits dlStaffId instead.
    /// </summary>
    private int index;
    /// <summary>
    /// Highlighted icon. A value equal to staffVoAry.Count means the "leave empty" icon, which the
    /// select button treats as clearing the slot.
    /// </summary>
    private int selIndex;

    /// <summary>
    /// Icon of the staff already assigned to this slot, or -1 if none; when it equals selIndex, the
    /// select button opens info instead of reassigning.
    /// </summary>
    private int curIndex = -1;

    private bool isDiaoluo = false;

    protected override void Awake()
    {
        base.Awake();
        btn_close = transform.Find("Panel/GameObject/btn_close").GetComponent<Button>();

        for (int i = 0; i < headItemAry.Length; i++)
        {
            headItemAry[i] = transform.Find("Panel/GameObject/headCtn/img_head" + (i + 1)).GetComponent<HeadItem>();
            headItemAry[i].index = i;
        }
        btn_sel = transform.Find("Panel/GameObject/btn_sel").GetComponent<Button>();
    }
    // Start is called before the first frame update
    void Start()
    {
        // Closing reopens the guide task on the shop view with "diao" or "staff" to match the
        // mode, so the guide resumes where it left off.
        btn_close.onClick.AddListener(delegate
        {
            hide();
            if (isDiaoluo)
            {
                TaskTool.showYdTask(GameManager.Instance().taskVo, "shopView", buildVo, "diao");
            }
            else
            {
                TaskTool.showYdTask(GameManager.Instance().taskVo, "shopView", buildVo, "staff");
            }
        });

        btn_sel.onClick.AddListener(delegate
        {
            // Indices below Count are real staff; the only higher index is the empty icon placed
            // after them.
            if (selIndex < staffVoAry.Count)
            {
                if (curIndex == selIndex)
                {
                    G_StaffVo selStaffVo = staffVoAry[selIndex];
                    EventBus.Instance().post(new BaseEvent(GameEvent.Show_YGInfo, new BaseEventVo(selStaffVo.staffVo.ID)));
                }
                else
                {
                    if(isDiaoluo)
                    {
                        // Each guide step number is tied to a specific building type and to which
                        // slot was filled.
                        buildVo.dlStaffId = staffVoAry[selIndex].staffVo.ID;

                        if (buildVo.buildingVo.ID == (int)BuildType.build_9)
                            TaskTool.doYdTask(9, 0);
                    }
                    else
                    {
                        buildVo.staffIdAry[index] = staffVoAry[selIndex].staffVo.ID;
                        if (buildVo.buildingVo.ID == (int)BuildType.build_9)
                            TaskTool.doYdTask(2, 0);

                        if (buildVo.buildingVo.ID == (int)BuildType.build_1)
                            TaskTool.doYdTask(6, 0);

                        if (buildVo.buildingVo.ID == (int)BuildType.build_2)
                            TaskTool.doYdTask(13, 0);
                        else if (buildVo.buildingVo.ID == (int)BuildType.build_3)
                            TaskTool.doYdTask(23, 0);
                    }
                    // Saving runs before the skill recompute and the Update_YG event, so listeners
                    // see the persisted assignment; valstr tells them which slot kind changed.
                    localManager.saveBuildData(gameManager.buildAry);
                    //计算特技
                    gameManager.staffTeSkill();
                    BaseEventVo updateYGVo = new BaseEventVo(buildVo.buildingVo.ID);
                    updateYGVo.valstr = isDiaoluo ? "YES" : "NO";
                    EventBus.Instance().post(new BaseEvent(GameEvent.Update_YG, updateYGVo));
                }
            }
            else
            {
                // Choosing the empty icon stores 0, the same value initParam skips as an unfilled
                // slot.
                if (isDiaoluo)
                    buildVo.dlStaffId = 0;
                else
                    buildVo.staffIdAry[index] = 0;

                localManager.saveBuildData(gameManager.buildAry);
                //计算特技
                gameManager.staffTeSkill();
                BaseEventVo updateYGVo = new BaseEventVo(buildVo.buildingVo.ID);
                updateYGVo.valstr = isDiaoluo ? "YES" : "NO";
                EventBus.Instance().post(new BaseEvent(GameEvent.Update_YG, updateYGVo));
            }
            hide();
        });
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    

    public override void initParam(ParamVo vo)
    {
        AudioMgr.instance.playSound("audio/qt/click");
        // selIndex resets to 0, so if no staff is assigned, the first icon is what the select
        // button acts on.
        selIndex = 0;
        txt_desc.text = "";
        TaskTool.hideYD();
        curIndex = -1;
        // paramStr is "slot_mode", e.g. "2_NO" gives index 2 in normal mode; any second part other
        // than "YES" means normal mode.
        string[] paras = vo.paramStr.Split("_".ToCharArray());
        index = int.Parse(paras[0]);
        isDiaoluo = paras[1] == "YES" ? true : false;
        buildVo = gameManager.getBuildVo(vo.paramInt);
        int selVal = 0;
        List<int> selList = new List<int>();

        // Collects ids in the building's other non-empty slots, skipping the one being edited, and
        // passes them to getStaffVoAry.
        if(!isDiaoluo)
        {
            for(int i = 0; i < buildVo.staffIdAry.Length; i++)
            {
                if (i != index && buildVo.staffIdAry[i] != 0)
                    selList.Add(buildVo.staffIdAry[i]);
            }
        }

        if (isDiaoluo)
        {
            selVal = buildVo.dlStaffId;
            staffVoAry = gameManager.getStaffVoAry(vo.paramInt, selList, true);
        }
        else
        {
            selVal = buildVo.staffIdAry[index];
            staffVoAry = gameManager.getStaffVoAry(vo.paramInt, selList, false);
        }

        // Clearing all icons first removes data left from the previous opening of this dialog.
        for (int i = 0; i < headItemAry.Length; i++)
        {
            headItemAry[i].clearData();
        }

        for (int i = 0; i < staffVoAry.Count; i++)
        {
            headItemAry[i].setData(staffVoAry[i]);

            // The icon holding the current occupant becomes both highlighted and the reference
            // (curIndex) for the info-versus-select label.
            if (headItemAry[i].compare(selVal))
            {
                headItemAry[i].setSelected(true);
                txt_desc.text = headItemAry[i].getStaffVo().staffVo.des;
                selIndex = i;
                curIndex = i;
            }

            headItemAry[i].onClick(delegate (int itemIndex)
            {
                if (headItemAry[itemIndex].getStaffVo() != null)
                {
                    // A second click on an already highlighted icon opens its info; since it is
                    // highlighted, selIndex equals itemIndex here.
                    if (headItemAry[itemIndex].getSelected())
                    {
                        G_StaffVo selStaffVo = staffVoAry[selIndex];
                        EventBus.Instance().post(new BaseEvent(GameEvent.Show_YGInfo, new BaseEventVo(selStaffVo.staffVo.ID)));
                    }

                    for(int j = 0; j < headItemAry.Length; j++)
                    {
                        headItemAry[j].setSelected(false);
                    }
                    headItemAry[itemIndex].setSelected(true);
                    txt_desc.text = headItemAry[itemIndex].getStaffVo().staffVo.des;
                    selIndex = itemIndex;

                    var selTxt = btn_sel.transform.Find("Text").GetComponent<Text>();
                    if (curIndex == selIndex)
                    {
                        selTxt.text = "详细信息";
                    }
                    else
                    {
                        selTxt.text = "选择";
                    }
                }
            });
            
        }

        // The extra icon right after the last candidate holds a G_StaffVo with no staffVo and
        // stands for leaving the slot empty.
        G_StaffVo nullStaff = new G_StaffVo();
        headItemAry[staffVoAry.Count].setData(nullStaff);

        headItemAry[staffVoAry.Count].onClick(delegate (int itemIndex)
        {
            for (int j = 0; j < headItemAry.Length; j++)
            {
                headItemAry[j].setSelected(false);
            }
            headItemAry[itemIndex].setSelected(true);
            selIndex = itemIndex;
            txt_desc.text = "你确定要空着这个位置而不安排任何员工吗？";
            var selTxt = btn_sel.transform.Find("Text").GetComponent<Text>();
            selTxt.text = "选择";
        });

        Text selTxt = btn_sel.transform.Find("Text").GetComponent<Text>();
        // With no current occupant, the first icon is highlighted. If the candidate list is empty,
        // that icon is the empty option, whose staffVo is null, so the empty-slot prompt is shown.
        if (curIndex == -1)
        {
            if(headItemAry[0].getStaffVo() != null)
            {
                headItemAry[0].setSelected(true);
                selTxt.text = "选择";
                if (headItemAry[0].getStaffVo().staffVo == null)
                {
                    txt_desc.text = "你确定要空着这个位置而不安排任何员工吗？";
                }
                else
                {
                    txt_desc.text = headItemAry[0].getStaffVo().staffVo.des;
                }
            }
        }
        else
        {
            selTxt.text = "详细信息";
            txt_desc.text = headItemAry[curIndex].getStaffVo().staffVo.des;
        }
    }
    /// <summary>
    /// Only plays the click sound when the dialog is dismissed.
    /// </summary>
    public override void disableParam(ParamVo vo)
    {
        AudioMgr.instance.playSound("audio/qt/click");
    }
}
