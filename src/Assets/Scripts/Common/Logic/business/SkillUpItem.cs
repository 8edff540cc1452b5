/*
 * Shows one staff skill row (an icon, a level range or percentage bonus, a point bar and the
 * upgrade cost) and lets the player train that skill. setData binds a staff member and a skill,
 * then calls updateData to refresh the display. setFeiData instead shows a skill with no staff
 * attached and hides the upgrade button. clickUp runs from both a tap and a long press on the
 * button. It spends one skill point and the level's gold cost and adds a point to the skill,
 * raising the skill's level once enough points gather. It then grants staff exp, which can raise
 * the staff level and pay one-time rewards, and finally saves and posts refresh events.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using LitJson;
using UnityEngine.Events;

public class SkillUpItem : MonoBehaviour
{

    [SerializeField]
    private Text txt_lv;
    [SerializeField]
    private Image img_res;
    [SerializeField]
    private ExpBar expBar;
    [SerializeField]
    private Text txt_gold;
    [SerializeField]
    private LongTapButton btn_up;

    [SerializeField]
    private Transform img_lv;
    [SerializeField]
    private Transform img_val;

    /// <summary>
    /// Owner of the skill; only setData sets it, and both clickUp and updateData need it.
    /// </summary>
    private G_StaffVo staffVo;
    /// <summary>
    /// The skill being shown; clickUp replaces its levelVo when the skill levels up.
    /// </summary>
    private G_SkillVo gskillVo;
    // Use this for initialization
    protected void Awake()
    {


    }

    void Start()
    {
        // Both the long-press hook and a plain tap run clickUp.
        btn_up.setOnLongAlwaysTap(()=> {
            clickUp();
        });
        btn_up.setOnTap(() => {
            clickUp();
        });

    }

    // Update is called once per frame
    void Update()
    {

    }

    // 训练
    void clickUp()
    {
        AudioMgr.instance.playSound("audio/qt/click");
        GameManager gameManager = GameManager.Instance();
        // Skill points are checked first, then gold; each failure only shows a prompt and changes
        // nothing.
        if (staffVo.getSkillNum() > 0)
        {
            // Cost and exp reward are read from the current level before a possible level-up
            // replaces levelVo, so the click is charged and paid at the old level's rates.
            int need = gskillVo.levelVo.cost;
            if (need <= gameManager.parkVo.getGold())
            {

                staffVo.reduceSkillNum(1);
                int giveExp = gskillVo.levelVo.give_staff_exp;
                // Per-skill point counts are keyed by the skill ID as a string; a missing key
                // starts at 1.
                if (staffVo.skillNumMap.ContainsKey(gskillVo.skillVo.ID.ToString()))
                {
                    staffVo.skillNumMap[gskillVo.skillVo.ID.ToString()]++;
                }
                else
                {
                    staffVo.skillNumMap[gskillVo.skillVo.ID.ToString()] = 1;
                }
                // Points over the threshold carry over: with need_points 5 and a count reaching 5,
                // the count drops to 0 and the next skill level is loaded by level + 1, type and
                // quality.
                if (staffVo.skillNumMap[gskillVo.skillVo.ID.ToString()] >= gskillVo.levelVo.need_points)
                {

                    staffVo.skillNumMap[gskillVo.skillVo.ID.ToString()] -= gskillVo.levelVo.need_points;
                    int nextLevel = gskillVo.levelVo.skill_level + 1;
                    gskillVo.levelVo = gameManager.configManager.getBusinessSkillLvVo(nextLevel, gskillVo.skillVo.skill_type, gskillVo.skillVo.skill_quality);

                }
                staffVo.exp += giveExp;

                // At most one staff level-up happens per click: with level exp 100 and staff exp
                // 150 after the award, exp becomes 50 and the next level is loaded; any surplus
                // above the new threshold waits for the next click.
                if (staffVo.exp >= staffVo.levelVo.exp)
                {
                    AudioMgr.instance.playSound("audio/qt/staffup");

                    // jlLv holds the highest level already rewarded, so the rewards for a level
                    // are paid once even if that level is reached again.
                    if (staffVo.jlLv < staffVo.levelVo.level)
                    {
                        staffVo.jlLv = staffVo.levelVo.level;
                        string prompTxt = "";
                        // Rewards come from the level just completed; the prompt joins the two
                        // reward parts with a comma when both are nonzero.
                        if (staffVo.levelVo.exp_reward != 0)
                        {
                            prompTxt = prompTxt + "声望增加" + staffVo.levelVo.exp_reward;
                            gameManager.parkVo.exp += staffVo.levelVo.exp_reward;
                        }
                        if (staffVo.levelVo.diamon_reward != 0)
                        {
                            if (prompTxt.Length > 0)
                            {
                                prompTxt = prompTxt + ",钻石增加" + staffVo.levelVo.diamon_reward;
                            }
                            else
                            {
                                prompTxt = prompTxt + "钻石增加" + staffVo.levelVo.diamon_reward;
                            }

                            gameManager.parkVo.zuan += staffVo.levelVo.diamon_reward;
                        }
                        SceneTool.prompt(prompTxt);
                    }


                    // The subtraction uses the old level's exp, before levelVo is replaced.
                    staffVo.exp -= staffVo.levelVo.exp;
                    int nextLevel = staffVo.levelVo.level + 1;
                    // txt_lv now shows the staff's level rather than the skill's range, until
                    // updateData refreshes the row.
                    staffVo.levelVo = gameManager.configManager.getStaffLvVo(staffVo.staffVo.quality, nextLevel);
                    txt_lv.text = staffVo.levelVo.level.ToString();


                    // 判断全局任务        
                    if (staffVo.staffVo.ID == 10101)
                    {
                        TaskTool.doYdTask(29, nextLevel);
                    }

                }
                // Gold is deducted only after all point and exp changes; the park and staff data
                // are then saved together before the refresh events go out.
                gameManager.parkVo.reduceGold(need);
                gameManager.localManager.saveStaffAndParkData(gameManager.parkVo, gameManager.staffAry);
                gameManager.staffTeSkill();

                EventBus.Instance().post(new BaseEvent(GameEvent.Update_base));

                EventBus.Instance().post(new BaseEvent(GameEvent.Update_staffView));


            }
            else
            {
                SceneTool.prompt(PromptCont.gold_not);

            }
        }
        else
        {
            SceneTool.prompt(PromptCont.skill_not);

        }
    }

    /// <summary>
    /// Preview mode: staffVo is not set, and hiding the button keeps clickUp from being reached
    /// through it. The values shown come straight from levelVo, with the bar empty.
    /// </summary>
    public void setFeiData(G_SkillVo skillVo)
    {

        gskillVo = skillVo;

        btn_up.transform.gameObject.SetActive(false);
        // Shows a range such as 3-5 when min and max differ, otherwise a single number.
        if (skillVo.levelVo.item_lv_min != skillVo.levelVo.item_lv_max)
        {
            txt_lv.text = skillVo.levelVo.item_lv_min.ToString()+"-"+ skillVo.levelVo.item_lv_max.ToString(); 
        }
        else
        {
            txt_lv.text = skillVo.levelVo.item_lv_min.ToString();
        }

        expBar.setMax(skillVo.levelVo.need_points);
        expBar.setValue(0);
        img_lv.gameObject.SetActive(true);
        img_val.gameObject.SetActive(false);
        txt_gold.text = skillVo.levelVo.cost.ToString();
        // type_1 and type_19 take an item ID from type_para[0], and type_8 takes a monster ID;
        // these must parse as ints.
        if (skillVo.skillVo.skill_type == SkillType.type_1 || skillVo.skillVo.skill_type == SkillType.type_19)
        {
            ItemVo itemVo = GameManager.Instance().configManager.getItemVo(int.Parse(skillVo.skillVo.type_para[0]));
            img_res.sprite = Resources.Load<Sprite>("img/shop/item/" + itemVo.item_icon);
        }
        else if (skillVo.skillVo.skill_type == SkillType.type_8)
        {
            MonsterVo monsterVo = GameManager.Instance().configManager.getMonsterVo(int.Parse(skillVo.skillVo.type_para[0]));
            img_res.sprite = Resources.Load<Sprite>("img/shop/monsteritem/" + monsterVo.monster_icon);
        }
        else if (skillVo.skillVo.skill_type == SkillType.type_2 || skillVo.skillVo.skill_type == SkillType.type_3 || skillVo.skillVo.skill_type == SkillType.type_4)
        {
            // Types 2, 3 and 4 show a percentage bonus in img_val in place of the level range.
            img_res.sprite = Resources.Load<Sprite>("img/shop/skill/" + skillVo.skillVo.skill_icon.ToString());
            img_lv.gameObject.SetActive(false);
            img_val.gameObject.SetActive(true);
            if (skillVo.skillVo.skill_type == SkillType.type_2)
            {
                img_val.Find("Text").GetComponent<Text>().text = "+" + skillVo.levelVo.buy_speed.ToString() + "%";

            }
            else if (skillVo.skillVo.skill_type == SkillType.type_3)
            {
                img_val.Find("Text").GetComponent<Text>().text = "+" + skillVo.levelVo.sale_price.ToString() + "%";
            }
            else if (skillVo.skillVo.skill_type == SkillType.type_4)
            {
                img_val.Find("Text").GetComponent<Text>().text = "+" + skillVo.levelVo.produce_speed.ToString() + "%";

            }
        }
    }

    /// <summary>
    /// Must run before updateData, which reads staffVo.
    /// </summary>
    public void setData(G_StaffVo staffVo, G_SkillVo skillVo)
    {
        this.staffVo = staffVo;
        gskillVo = skillVo;
        img_lv.gameObject.SetActive(true);
        img_val.gameObject.SetActive(false);
        if (gskillVo.skillVo.skill_type == SkillType.type_1 || gskillVo.skillVo.skill_type == SkillType.type_19)
        {
            ItemVo itemVo = GameManager.Instance().configManager.getItemVo(int.Parse(gskillVo.skillVo.type_para[0]));
            img_res.sprite = Resources.Load<Sprite>("img/shop/item/" + itemVo.item_icon);
        }
        else if (gskillVo.skillVo.skill_type == SkillType.type_8)
        {
            MonsterVo monsterVo = GameManager.Instance().configManager.getMonsterVo(int.Parse(gskillVo.skillVo.type_para[0]));
            img_res.sprite = Resources.Load<Sprite>("img/shop/monsteritem/" + monsterVo.monster_icon);
        }
        updateData();
    }
    public void updateData()
    {
        // A level with zero points needed and zero cost hides the upgrade button.
        if (gskillVo.levelVo.need_points == 0 && gskillVo.levelVo.cost == 0)
        {
            btn_up.transform.gameObject.SetActive(false);
        }
        else
        {
            btn_up.transform.gameObject.SetActive(true);
        }

        // Points gathered toward the next level, or 0 when the skill has none yet.
        int curnum = staffVo.skillNumMap.ContainsKey(gskillVo.skillVo.ID.ToString()) ? staffVo.skillNumMap[gskillVo.skillVo.ID.ToString()] : 0;
        expBar.setMax(gskillVo.levelVo.need_points);
        expBar.setValue(curnum);
        txt_gold.text = gskillVo.levelVo.cost.ToString();

        // qh comes from the staff's quality and level and adjusts the displayed range and bonuses;
        // setFeiData and showTips use the raw levelVo values instead.
        int qh = GameManager.Instance().configManager.getStaffSkillQH(staffVo.staffVo.quality, staffVo.levelVo.level);
        // minMax[0] and minMax[1] are shown as a range, or as one number when they are equal.
        int[] minMax = gskillVo.getMinMax(qh);
        if (minMax[0] != minMax[1])
        {
            txt_lv.text = minMax[0].ToString() + "-" + minMax[1].ToString();
        }
        else
        {
            txt_lv.text = minMax[1].ToString();
        }
        if (gskillVo.skillVo.skill_type == SkillType.type_2 || gskillVo.skillVo.skill_type == SkillType.type_3 || gskillVo.skillVo.skill_type == SkillType.type_4)
        {
            img_res.sprite = Resources.Load<Sprite>("img/shop/skill/" + gskillVo.skillVo.skill_icon.ToString());
            img_lv.gameObject.SetActive(false);
            img_val.gameObject.SetActive(true);
            if (gskillVo.skillVo.skill_type == SkillType.type_2)
            {
                img_val.Find("Text").GetComponent<Text>().text = "+" + gskillVo.getBuySpeed(qh).ToString() + "%";
            }
            else if (gskillVo.skillVo.skill_type == SkillType.type_3)
            {
                img_val.Find("Text").GetComponent<Text>().text = "+" + gskillVo.getSalePrice(qh).ToString() + "%";
            }
            else if (gskillVo.skillVo.skill_type == SkillType.type_4)
            {
                img_val.Find("Text").GetComponent<Text>().text = "+" + gskillVo.getProduceSpeed(qh).ToString() + "%";
            }
        }
    }
    /// <summary>
    /// Builds the tooltip text and an estimated height, then posts them with the icon's position.
    /// </summary>
    public void showTips()
    {
        string tips = "<b>" + gskillVo.skillVo.skill_name + "(等级 " + gskillVo.levelVo.skill_level.ToString() + ")</b>\n\n" + gskillVo.skillVo.skill_des;
        int stringLength = gskillVo.skillVo.skill_des.Length;
        if (gskillVo.skillVo.skill_type == SkillType.type_2)
        {
            tips = tips + gskillVo.levelVo.buy_speed.ToString() + "%";

            stringLength = stringLength + (gskillVo.levelVo.buy_speed.ToString() + "%").Length;
        }
        else if (gskillVo.skillVo.skill_type == SkillType.type_3)
        {
            tips = tips + gskillVo.levelVo.sale_price.ToString() + "%";
            stringLength = stringLength + (gskillVo.levelVo.sale_price.ToString() + "%").Length;

        }
        else if (gskillVo.skillVo.skill_type == SkillType.type_4)
        {
            tips = tips + gskillVo.levelVo.produce_speed.ToString() + "%";
            stringLength = stringLength + (gskillVo.levelVo.produce_speed.ToString() + "%").Length;

        }
        // The height estimate counts 12 characters per line and 29 units per line, using only the
        // description and value, not the title. Example: 30 characters give ceil(2.5) = 3 lines,
        // so 87.
        float heightVal = Mathf.Ceil(stringLength * 1.0f / 12) * 29;
        // Every type other than 8, 2, 3 and 4 is treated as an item skill: a value line from the
        // item's base sale price is added, along with 55 units of height.
        if (gskillVo.skillVo.skill_type != SkillType.type_8 &&
                gskillVo.skillVo.skill_type != SkillType.type_2 &&
                gskillVo.skillVo.skill_type != SkillType.type_3 &&
                gskillVo.skillVo.skill_type != SkillType.type_4)
        {
            ItemVo itemVo = GameManager.Instance().configManager.getItemVo(int.Parse(gskillVo.skillVo.type_para[0]));
            tips = tips + "\n\n价值：" + itemVo.base_sale_price.ToString();
            heightVal = heightVal + 55;
        }
        BaseEventVo vo = new BaseEventVo();
        vo.valVec3 = img_res.transform.position;
        // The z component carries the height, not a depth.
        vo.valVec3.z = heightVal;
        vo.valstr = tips;
        EventBus.Instance().post(new BaseEvent(GameEvent.Show_tips, vo));
    }
}
