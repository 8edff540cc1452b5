/*
 * Menu scene with three tab panels: tasks, staff and customers. Awake insets every panel from the
 * bottom and the top, using a larger top inset on tall screens. initParam opens the tab asked for
 * by the caller, or shows the last tab again. onTabChange keeps exactly one panel visible,
 * refreshes that panel and shows the guide step for it. Closing plays the open/close sound and
 * posts a Close_View event that carries the view name.
 */
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using TapTap.Bootstrap;
using TapTap.Common;
using TapTap.AntiAddiction;

public class MenuView : BaseScene
{
    [SerializeField]
    private CustomerCtn customerCtn;
    [SerializeField]
    private TaskCtn taskCtn;
    [SerializeField]
    private StaffCtn staffCtn;
    [SerializeField]
    private Button btn_close;
    [SerializeField]
    private SToggleGroup sToggleGroup;
    private int tabIndex;
    protected override void Awake()
    {
        base.Awake();
        customerCtn.GetComponent<RectTransform>().offsetMin = new Vector2(0f, 105f);
        // The aspect ratio is computed in float so the integers do not divide as ints. For
        // example, 2400x1080 gives 2.22 and a top inset of 188, while 1920x1080 gives 1.78 and a
        // top inset of 100.
        if (Screen.height * 1f / Screen.width > 2f)
        {
            customerCtn.GetComponent<RectTransform>().offsetMax = new Vector2(0, -188f);
        }
        else
        {
            customerCtn.GetComponent<RectTransform>().offsetMax = new Vector2(0, -100f);
        }

        taskCtn.GetComponent<RectTransform>().offsetMin = new Vector2(0f, 105f);
        if (Screen.height * 1f / Screen.width > 2f)
        {
            taskCtn.GetComponent<RectTransform>().offsetMax = new Vector2(0f, -188f);
        }
        else
        {
            taskCtn.GetComponent<RectTransform>().offsetMax = new Vector2(0f, -100f);
        }

        staffCtn.GetComponent<RectTransform>().offsetMin = new Vector2(0f, 105f);
        if (Screen.height * 1f / Screen.width > 2f)
        {
            staffCtn.GetComponent<RectTransform>().offsetMax = new Vector2(0, -188f);
        }
        else
        {
            staffCtn.GetComponent<RectTransform>().offsetMax = new Vector2(0, -100f);
        }

    }
    void Start()
    {
        btn_close.onClick.AddListener(() =>
        {
            hide();
        });

    }

    void Update()
    {


    }
    public override void initParam(ParamVo vo)
    {
        AudioMgr.instance.playSound("audio/openclose/openclose");
        // paramInt is 1-based, and 0 means no tab was requested. For example, 3 selects toggle
        // index 2, the customer tab. With 0, tabIndex is shown again, which is 0 (tasks) on the
        // first open.
        if (vo.paramInt != 0)
        {
            sToggleGroup.setToggleIndex(vo.paramInt - 1);
        }
        else
        {
            onTabChange(true, tabIndex);
        }
    }

    public override void disableParam(ParamVo vo)
    {
        AudioMgr.instance.playSound("audio/openclose/openclose");
        EventBus.Instance().post(new BaseEvent(GameEvent.Close_View, new BaseEventVo(vo.name)));
    }
    public void onTabChange(bool flag, int val)
    {
        // Toggle-off calls pass flag false and are ignored, so only the newly selected tab does
        // any work.
        if (flag)
        {
            // The tab sound plays only on a real switch, not when initParam shows the same tab
            // again.
            if (tabIndex != val)
            {
                AudioMgr.instance.playSound("audio/qt/tab");
            }
            tabIndex = val;
            // Values outside 0 to 2 still update tabIndex but change no panel and show no guide
            // step.
            if (val == 0)//任务
            {
                taskCtn.gameObject.SetActive(true);
                customerCtn.gameObject.SetActive(false);
                staffCtn.gameObject.SetActive(false);
                taskCtn.setData(this);
            }
            else if (val == 1)//员工
            {
                taskCtn.gameObject.SetActive(false);
                customerCtn.gameObject.SetActive(false);
                staffCtn.gameObject.SetActive(true);
                staffCtn.setData();
            }
            else if (val == 2)//顾客
            {
                taskCtn.gameObject.SetActive(false);
                customerCtn.gameObject.SetActive(true);
                staffCtn.gameObject.SetActive(false);
                customerCtn.setData();
            }
            // Each tab passes its own key to the "menuView" guide: "task", "staff" or "customer".
            if (val == 0)
            {
                TaskTool.showYdTask(GameManager.Instance().taskVo, "menuView", null, "task");
            }
            else if (val == 1)
            {
                TaskTool.showYdTask(GameManager.Instance().taskVo, "menuView", null, "staff");
            }
            else if (val == 2)
            {
                TaskTool.showYdTask(GameManager.Instance().taskVo, "menuView", null, "customer");
            }

        }
    }
}
