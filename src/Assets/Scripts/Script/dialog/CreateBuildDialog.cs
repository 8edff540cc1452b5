/*
 * Asks the player to confirm constructing a building. setData looks up the BuildingVo, shows its
 * name, description, cost and icon, and keeps the cost and callback. Ok hides the dialog and hands
 * the cost to the callback; this dialog changes no gold itself. Close hides it and re-shows the
 * guide task for the main view.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

//建造建筑
public class CreateBuildDialog : BaseDialog
{
    [SerializeField]
    private Text txt_name;
    [SerializeField]
    private Text txt_desc;
    [SerializeField]
    private Text txt_gold;
    [SerializeField]
    private Image img_build;
    [SerializeField]
    private Button btn_ok;
    [SerializeField]
    private Button btn_close;

    private int gold;
    private UnityAction<int> action;

    protected override void Awake()
    {
        base.Awake();
        btn_ok.onClick.AddListener(() =>
        {
            hide();
            // setData has to run before ok is pressed, since ok invokes the action that setData
            // stored.
            action(gold);
        });
        btn_close.onClick.AddListener(() =>
        {
            hide();
            TaskTool.showYdTask(gameManager.taskVo, "mainView");
        });
    }

    public override void initParam(ParamVo vo)
    {
        AudioMgr.instance.playSound("audio/qt/click");
    }

    public void setData(int buildId, UnityAction<int> action)
    {
        this.action = action;
        BuildingVo buildingVo = configManager.getBuildingVo(buildId);
        gold = buildingVo.build_cost;
        txt_name.text = buildingVo.build_name;
        txt_desc.text = buildingVo.build_des;
        txt_gold.text = GameTool.getBigStrCHN(gold);
        img_build.sprite = Resources.Load<Sprite>("img/build/" + buildingVo.build_icon);
        btn_ok.transform.Find("Text").GetComponent<Text>().text = "建造";
    }
}
