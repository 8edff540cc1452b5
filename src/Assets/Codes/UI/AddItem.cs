/*
 * Shows one row that carries either a reward (gold and exp) or a business skill. setData scales
 * the reward by the build cost, and pressing the img_exp button hands that exp and gold to the
 * callback stored by onClick. setSkillVo swaps the row to a skill display instead. For a use_type
 * 1 skill of type_7, it also shows a start button. While that button is visible and jiaomaiTime is
 * nonzero, Update redraws its countdown once per second. The start button only acts when
 * jiaomaiTime is 0.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;


//主界面奖励
public class AddItem : MonoBehaviour {

    /// <summary>
    /// Stored by onClick and fired by the img_exp button with the adjusted exp and gold; while it
    /// is null the press does nothing.
    /// </summary>
    private UnityAction<int, int> clickAction;
    private Button btn_add;
    private Image img_skill;
    private Text txt_exp;
    private Text txt_desc;
    [SerializeField]
    private Text txt_start;
    [SerializeField]
    private Button btn_start;
    private int exp;
    private int gold;
    /// <summary>
    /// Collects frame time so the countdown label is rebuilt about once per second rather than
    /// every frame.
    /// </summary>
    private float timeCount = 0;
    private G_BuildVo g_BuildVo;
    private Business_skillVo jiaomaiSkillVo;

    protected void Awake() {
        btn_add = transform.Find("img_exp").GetComponent<Button>();
        txt_exp = transform.Find("img_exp/Text").GetComponent<Text>();
        txt_desc = transform.Find("img_desc/Text").GetComponent<Text>();
        img_skill = transform.Find("img_exp").GetComponent<Image>();
        btn_start.transform.gameObject.SetActive(false);
    }

    void Start() {
        btn_add.onClick.AddListener(() => {
            if (clickAction != null) {
                clickAction.Invoke(exp, gold);
            }
        });

        btn_start.onClick.AddListener(() => {
            // A nonzero jiaomaiTime means a run is already counting down, so the press is ignored
            // until it is back to 0.
            if (g_BuildVo.jiaomaiTime==0) {
                SceneTool.hideScene(SceneTool.ShopView + "_" + g_BuildVo.buildingVo.ID);
                Build.jiaomaiSkill(g_BuildVo, jiaomaiSkillVo);
            }
 });
    }

    private void Update() {
        // The activeSelf test runs first, so g_BuildVo is only read once setSkillVo has assigned
        // it and shown the button.
        if (btn_start.transform.gameObject.activeSelf && g_BuildVo.jiaomaiTime != 0) {
            timeCount += Time.deltaTime;
            if (timeCount >= 1) {
                timeCount = 0;
                // Remaining time is jiaomaiCD minus the time elapsed since jiaomaiTime, e.g. CD
                // 3600, started at 1000, now 1600 gives 3600 - 600 = 3000 for showTimeStr.
                txt_start.text = GameTool.showTimeStr(GameManager.jiaomaiCD -  ( GameTool.GetTimeStamp() - g_BuildVo.jiaomaiTime));
            }
        }
    }

    public void onClick(UnityAction<int, int> action) {
        clickAction = action;
    }

    public void setData(int exp, int gold,int build_cost, string desc) {
        this.exp = GameManager.getRealExp(exp, build_cost);
        this.gold = GameManager.getRealGold(gold, build_cost);
        // The label named for exp displays the gold amount; the adjusted exp goes into the
        // description text below.
        txt_exp.text = this.gold.ToString();
        txt_desc.text = "增加声望" + this.exp + "\n" + desc;
        transform.Find("img_exp/Image").gameObject.SetActive(true);
    }

    public void setSkillVo(Business_skillVo skillVo,G_BuildVo g_BuildVo) {
        this.g_BuildVo = g_BuildVo;
        this.jiaomaiSkillVo = skillVo;
        txt_desc.text = skillVo.skill_des;
        transform.Find("img_exp/Image").gameObject.SetActive(false);
        this.txt_exp.text = "";
        img_skill.sprite = Resources.Load<Sprite>("img/shop/skill/" + skillVo.skill_icon);
        if (skillVo.use_type == 1) {
            if (skillVo.skill_type == SkillType.type_7) {
                btn_start.transform.gameObject.SetActive(true);
                if (g_BuildVo.jiaomaiTime == 0) {
                    this.txt_start.text = "开启";
                } else {
                    txt_start.text = GameTool.showTimeStr(GameManager.jiaomaiCD - (GameTool.GetTimeStamp() - g_BuildVo.jiaomaiTime));
                }
                // A right inset of -90 keeps the description clear of the start button; every
                // other case uses -20.
                this.txt_desc.transform.GetComponent<RectTransform>().offsetMax = new Vector2(-90, -20);
            } else {
                this.txt_desc.transform.GetComponent<RectTransform>().offsetMax = new Vector2(-20, -20);
            }

        }else {
            this.txt_desc.transform.GetComponent<RectTransform>().offsetMax = new Vector2(-20, -20);
        }
    }
}
