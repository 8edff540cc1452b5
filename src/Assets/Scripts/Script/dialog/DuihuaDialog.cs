/*
 * Plays a dialogue sequence loaded by the id in paramInt. The whole dialog is a button, and every
 * click shows the next line's portrait, name and text. After the last line it hides and posts
 * LVDH_Complete when paramStr was lvDH, and DH_Change_YD otherwise.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

//剧情对话，点击一次下一句
public class DuihuaDialog : BaseDialog
{
    [SerializeField]
    private Image img_role;
    [SerializeField]
    private Text txt_name;
    [SerializeField]
    private Text txt_content;

    private List<TaskDHVo> dhAry;
    private int index;
    //lvDH 等级对话 ydDH 引导对话
    private string dhType;

    protected override void Awake()
    {
        base.Awake();
        GetComponent<Button>().onClick.AddListener(() =>
        {
            next();
        });
    }

    public override void initParam(ParamVo vo)
    {
        dhType = vo.paramStr;
        dhAry = configManager.getTaskDHVoAry(vo.paramInt);
        // Starting at -1 lets next() show entry 0; an empty sequence hides and posts its event at
        // once.
        index = -1;
        next();
    }

    private void next()
    {
        index++;
        if (index >= dhAry.Count)
        {
            hide();
            if (dhType == "lvDH")
            {
                EventBus.Instance().post(new BaseEvent(GameEvent.LVDH_Complete, null));
            }
            else
            {
                EventBus.Instance().post(new BaseEvent(GameEvent.DH_Change_YD, null));
            }
            return;
        }
        // The sound plays only for lines that are shown, not for the closing click.
        AudioMgr.instance.playSound("audio/qt/click");
        TaskDHVo vo = dhAry[index];
        img_role.sprite = Resources.Load<Sprite>("img/duihua/" + vo.role_id);
        txt_name.text = vo.role_name;
        txt_content.text = vo.dia_content;
    }
}
