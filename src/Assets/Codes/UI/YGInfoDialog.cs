/*
 * Shows a staff detail dialog in one of two modes chosen by initParam. In hire mode (paramStr
 * "FEI"), it shows a config StaffVo at level 1 with a buy button. In owned mode, it shows the
 * player's G_StaffVo with reset and add-skill-point controls. Start wires the buttons and two
 * EventBus listeners. Spending diamonds, resetting or buying changes gameManager data, saves it
 * through localManager and posts events. The Update_staffView event loops back to updateStaffInfo
 * here. showStaffInfo draws the fixed parts of an owned staff, then calls updateStaffInfo for
 * level, exp, points and the next-level reward line.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

//员工面板
public class YGInfoDialog : BaseDialog {

    //<summary>
    //界面
    //</summary>
    [SerializeField] private SkillUpItem[] skillUpItemAry = new SkillUpItem[3];
    [SerializeField] private Button btn_close;
    [SerializeField] private Text txt_lv;
    [SerializeField] private ExpBar expBar;
    [SerializeField] private Text txt_name;
    [SerializeField] private Text txt_shopName;
    [SerializeField] private Button btn_reset;
    [SerializeField] private Text txt_info;
    [SerializeField] private Image img_skill;
    [SerializeField] private Text txt_skill;
    [SerializeField] private Transform skillCtn;
    [SerializeField] private Text txt_skillNum;
    [SerializeField] private Button btn_addSkill;
    [SerializeField] private RectTransform ctn;
    [SerializeField] private Image bg_q;
    [SerializeField] private Image img_head;
    [SerializeField] private ZuanshiDialog zuanshiDialog;
    [SerializeField] private ZuanshiADDialog zuanshiADDialog;
    [SerializeField] private Button btn_buy;
    [SerializeField] private Transform ctn_fei;

    /// <summary>
    /// Taken from paramInt in initParam and used to look up the staff in config (hire mode) or in
    /// gameManager (owned mode).
    /// </summary>
    private int staffId;
    /// <summary>
    /// Assigned only in owned mode; hire mode leaves whatever staff was shown before.
    /// </summary>
    private G_StaffVo staffVo;
    private bool isFei;

    protected override void Awake() {
        base.Awake();
    }

    // Start is called before the first frame update
    void Start() {

        // Redraws only the changing parts (level, exp, points, reward text) from the staffVo
        // field.
        EventBus.Instance().addListener(GameEvent.Update_staffView, (UnityAction<UnityEngine.Object>)((param) => {
            updateStaffInfo();
        }));


        btn_addSkill.onClick.AddListener(() => {
            int addNum = 1;
            // The price comes from config for the current staff. The confirm callback checks the
            // diamond balance again, because it runs later, when the player accepts.
            int zuan = configManager.getStaffPointZuan(staffVo);
            zuanshiDialog.setData("技能点提升", "当前技能点：" + staffVo.getSkillNum() + ",是否增加" + addNum + "点", zuan, delegate {
                if (gameManager.parkVo.zuan >= zuan) {
                    gameManager.parkVo.zuan -= zuan;
                    staffVo.buyNum++;
                    staffVo.addSkillNum(addNum);
                    // Park and staff data are saved in one call, so the diamond deduction and the
                    // added point persist together. Update_staffView then reaches this dialog's
                    // own listener and refreshes the display.
                    localManager.saveStaffAndParkData(gameManager.parkVo, gameManager.staffAry);
                    EventBus.Instance().post(new BaseEvent(GameEvent.Update_staffView, null));
                    EventBus.Instance().post(new BaseEvent(GameEvent.Update_base, null));
                } else {
                    SceneTool.prompt(PromptCont.zuan_not);
                }
            });
            zuanshiDialog.show();
        });

        //关闭
        btn_close.onClick.AddListener(() => {
            hide();
        });


        EventBus.Instance().addListener(GameEvent.AD_jl, (UnityAction<UnityEngine.Object>)((param) => {
                                                        
            // Only type_jn rewards are handled here; that is the type the reset button hands to
            // zuanshiADDialog.
            if ((param as BaseEventVo).valstr== ADType.type_jn) {
                // The staff is reset by staffId and saved. staffTeSkill runs next, then the whole
                // panel is redrawn from the staffVo field.
                gameManager.getStaffVo(staffId).reset();
                localManager.saveStaffData(gameManager.staffAry);
                gameManager.staffTeSkill();
                showStaffInfo();
            }
        }));


        btn_reset.onClick.AddListener(()=> {
            // No reset happens here; it only happens when the AD_jl event later arrives with
            // type_jn.
            zuanshiADDialog.setData("技能点重置", "你将收回技能点再分配，现在是否重置技能点",ADType.type_jn,0);
            zuanshiADDialog.show();
        });



        btn_buy.onClick.AddListener(() => {
            ConfigManager cfm = GameManager.Instance().configManager;
            StaffVo sVo = cfm.getStaffVo(staffId);
            // The hire price is read from the config StaffVo, not from the owned staff.
            if (GameManager.Instance().parkVo.zuan >= sVo.buy_price) {
                GameManager.Instance().parkVo.zuan -= sVo.buy_price;
                // This local staffVo hides the field. The new owned staff starts at level 1 of its
                // quality, with skills built from the config skill id strings.
                G_StaffVo staffVo = new G_StaffVo();
                staffVo.staffVo = sVo;
                staffVo.levelVo = cfm.getStaffLvVo(staffVo.staffVo.quality, 1);
                for (int i = 0; i < staffVo.staffVo.skill.Length; i++) {
                    int skill = int.Parse(staffVo.staffVo.skill[i]);
                    G_SkillVo skillVo = new G_SkillVo();
                    skillVo.skillVo = cfm.getBusinessSkillVo(skill);
                    // Only skill types listed in type_skillLimit get a level-1 levelVo; the others
                    // are added without one.
                    if (System.Array.IndexOf<int>(GameType.type_skillLimit, skillVo.skillVo.skill_type) != -1) {
                        skillVo.levelVo = cfm.getBusinessSkillLvVo(1, skillVo.skillVo.skill_type, skillVo.skillVo.skill_quality);
                    }
                    staffVo.skillAry.Add(skillVo);

                }
                // The new staff joins gameManager.staffAry and is saved with the park.
                // Update_AllstaffView and Update_base are posted, and the dialog closes.
                gameManager.staffAry.Add(staffVo);

                localManager.saveStaffAndParkData(GameManager.Instance().parkVo, gameManager.staffAry);
                
                EventBus.Instance().post(new BaseEvent(GameEvent.Update_AllstaffView, null));
                EventBus.Instance().post(new BaseEvent(GameEvent.Update_base, null));
                hide();
            } else {
                SceneTool.prompt(PromptCont.zuan_not);
            }
        });
    }

    // Update is called once per frame
    void Update() {
    }
    public override void initParam(ParamVo vo) {
        AudioMgr.instance.playSound("audio/qt/click");
        // Any paramStr other than "FEI", including null, selects owned mode.
        if (vo.paramStr == "FEI") {
            isFei = true;
        }
        else {
            isFei = false;
        }
        staffId = vo.paramInt;
        if (isFei) {
            btn_buy.transform.gameObject.SetActive(true);
            btn_reset.gameObject.SetActive(false);
            showFeiStaffInfo(configManager.getStaffVo(staffId));
        }
        else {
            staffVo = gameManager.getStaffVo(staffId);
            btn_buy.transform.gameObject.SetActive(false);
            btn_reset.gameObject.SetActive(true);
            showStaffInfo();
        }
        
    }

    public override void disableParam(ParamVo vo) {
        AudioMgr.instance.playSound("audio/qt/click");
    } 

    private void showFeiStaffInfo(StaffVo staffVo) {
        btn_buy.transform.Find("Text").GetComponent<Text>().text = "雇佣费用 " + staffVo.buy_price;
        btn_addSkill.transform.parent.gameObject.SetActive(false);
        ctn_fei.gameObject.SetActive(true);
        string belong = "";
        // belong_drop 1 takes priority. After that, a first belong entry of "0" gives the shared
        // label, and any other value is parsed as a building id whose name is shown.
        if (staffVo.belong_drop == 1) {
            belong = "宝藏";
        } else if (staffVo.belong[0] == "0") {
            belong = "通用";
        } else {
            belong = configManager.getBuildingVo(int.Parse(staffVo.belong[0])).build_name;
        }
        // Hire mode previews the staff's level-1 entry for its quality, since there is no owned
        // level yet.
        Staff_levelVo  lVo = configManager.getStaffLvVo(staffVo.quality, 1);
        txt_name.text = staffVo.staff_name + "<size=25>(" + belong + ")</size>";
        txt_shopName.text = "";
        txt_info.text = staffVo.des;
        txt_lv.text = lVo.level.ToString();
        img_head.sprite = Resources.Load<Sprite>("img/staff/big/" + staffVo.staff_icon);
        bg_q.sprite = Resources.Load<Sprite>("img/staff/big/bg" + staffVo.quality);
        img_skill.sprite = Resources.Load<Sprite>("img/shop/skill/" + staffVo.passive_skill);

        for (int i = 0; i < skillUpItemAry.Length; i++) {
            skillUpItemAry[i].gameObject.SetActive(false);
        }
        // Skills are built the same way as in the buy handler but only shown through setFeiData;
        // nothing is stored or saved.
        for (int i = 0; i < staffVo.skill.Length; i++) {
            int skill = int.Parse(staffVo.skill[i]);
            G_SkillVo skillVo = new G_SkillVo();
            skillVo.skillVo = configManager.getBusinessSkillVo(skill);
            if (System.Array.IndexOf<int>(GameType.type_skillLimit, skillVo.skillVo.skill_type) != -1) {
                skillVo.levelVo = configManager.getBusinessSkillLvVo(1, skillVo.skillVo.skill_type, skillVo.skillVo.skill_quality);
            }
            skillUpItemAry[i].gameObject.SetActive(true);
            skillUpItemAry[i].setFeiData(skillVo);

        }
        expBar.transform.parent.gameObject.SetActive(false);
        txt_skillNum.text = "剩余技能点：0";
        // With no passive skill, the skill block is hidden and the panel shrinks to height 900.
        // The buy button moves from -472 up to -392 to stay inside it.
        if (staffVo.passive_skill == 0) {
            skillCtn.gameObject.SetActive(false);
            ctn.sizeDelta = new Vector2(625, 900);
            (btn_buy.GetComponent<RectTransform>()).anchoredPosition = new Vector2(0, -392);
        } else {
            skillCtn.gameObject.SetActive(true);
            Business_skillVo sVo = configManager.getBusinessSkillVo(staffVo.passive_skill);
            txt_skill.text = sVo.skill_des;
            ctn.sizeDelta = new Vector2(625, 1034);
            (btn_buy.GetComponent<RectTransform>()).anchoredPosition = new Vector2(0, -472);
        }

    }

    private void showStaffInfo() {
        expBar.transform.parent.gameObject.SetActive(true);
        btn_addSkill.transform.parent.gameObject.SetActive(true);
        ctn_fei.gameObject.SetActive(false);
        string belong = "";
        if (staffVo.staffVo.belong_drop == 1){
            belong = "宝藏";
        } else if (staffVo.staffVo.belong[0] == "0") {
            belong = "通用";
        } else {
            belong = configManager.getBuildingVo(int.Parse(staffVo.staffVo.belong[0])).build_name;
        }
        txt_name.text = staffVo.staffVo.staff_name + "<size=25>(" + belong + ")</size>";
        string str = "";
        // Exp and diamond rewards are listed only while jlLv is below the current level, joined by
        // a comma. For example, exp_reward 50, diamon_reward 10 and skill_reward 1 give
        // "声望+50,钻石+10技能强化+1".
        if (staffVo.jlLv < staffVo.levelVo.level) {
            if (staffVo.levelVo.exp_reward != 0) {
                str += "声望+" + staffVo.levelVo.exp_reward;
            }
            if (staffVo.levelVo.diamon_reward != 0) {
                if (str.Length > 0) {
                    str += ",钻石+" + staffVo.levelVo.diamon_reward;
                } else {
                    str += "钻石+" + staffVo.levelVo.diamon_reward;
                }
            }
        }
        // The skill reward part is added whatever jlLv is, with no separator before it.
        if (staffVo.levelVo.skill_reward != 0) {
            str += "技能强化+1";
        }
        if (str != "")
            txt_shopName.text = "下一级奖励：" + str;
        else
            txt_shopName.text = "";
        txt_info.text = staffVo.staffVo.des;
        img_head.sprite = Resources.Load<Sprite>("img/staff/big/" + staffVo.staffVo.staff_icon);
        bg_q.sprite = Resources.Load<Sprite>("img/staff/big/bg" + staffVo.staffVo.quality);
        img_skill.sprite = Resources.Load<Sprite>("img/shop/skill/" + staffVo.staffVo.passive_skill);

        for (int i = 0; i < skillUpItemAry.Length; i++) {
            skillUpItemAry[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < staffVo.skillAry.Count; i++) {
            skillUpItemAry[i].gameObject.SetActive(true);
            skillUpItemAry[i].setData(staffVo, staffVo.skillAry[i]);
        }
        if (staffVo.staffVo.passive_skill == 0) {
            skillCtn.gameObject.SetActive(false);
            ctn.sizeDelta = new Vector2(625, 900);
        } else {
            skillCtn.gameObject.SetActive(true);
            Business_skillVo sVo = configManager.getBusinessSkillVo(staffVo.staffVo.passive_skill);
            txt_skill.text = sVo.skill_des;
            ctn.sizeDelta = new Vector2(625, 1034);
        }

        // updateStaffInfo rebuilds the level, slot values, exp bar, points and the same reward
        // text from the current staffVo.
        updateStaffInfo();
    }

    private void updateStaffInfo() {
        txt_lv.text = staffVo.levelVo.level.ToString();
        for (int i = 0; i < staffVo.skillAry.Count; i++) {
            // Only the slots activated for existing skills are refreshed; each keeps the G_SkillVo
            // it was given in showStaffInfo.
            skillUpItemAry[i].updateData();
        }
        // The bar's maximum is the exp required by the current level entry, and its value is the
        // staff's current exp.
        expBar.setMax(staffVo.levelVo.exp);
        expBar.setValue(staffVo.exp);
        txt_skillNum.text = "剩余技能点：" + staffVo.getSkillNum();
        string str = "";
        if (staffVo.jlLv < staffVo.levelVo.level) {
            if (staffVo.levelVo.exp_reward != 0) {
                str += "声望+" + staffVo.levelVo.exp_reward;
            }
            if (staffVo.levelVo.diamon_reward != 0) {
                if (str.Length > 0) { 
                    str += ",钻石+" + staffVo.levelVo.diamon_reward;
                } else {
                    str += "钻石+" + staffVo.levelVo.diamon_reward;
                }
            }
        }
        if (staffVo.levelVo.skill_reward != 0) {
            str += "技能强化+1";
        }
        if (str != "")
            txt_shopName.text = "下一级奖励：" + str;
        else
            txt_shopName.text = "";
    }
}
