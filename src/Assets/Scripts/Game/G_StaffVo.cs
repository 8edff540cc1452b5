/*
 * Holds one staff member's config and level records, skills, proficiency exp and skill-use
 * charges. reset returns the staff member to level 1 and rebuilds the skills from config.
 * getSaveStaffVo and parse convert to and from SaveStaffVo. Charges are tracked as a remaining
 * count, skillNum, against a total, totalNum.
 */
using System.Collections.Generic;

public class G_StaffVo  {
    public StaffVo staffVo;
    public Staff_levelVo levelVo;
    public List<G_SkillVo> skillAry = new List<G_SkillVo>();
    private int skillNum;//剩余技能使用次数
    private int totalNum;//技能总使用次数
    public int exp;//店员当前等级熟练度
    public Dictionary<string, int> skillNumMap = new Dictionary<string, int>();
    public int buyNum;
    public int jlLv;//睡觉等级

    public void reset()
    {
        ConfigManager config = GameManager.Instance().configManager;
        exp = 0;
        levelVo = config.getStaffLvVo(staffVo.quality, 1);
        skillAry.Clear();
        for (int i = 0; i < staffVo.skill.Length; i++)
        {
            int skillId = int.Parse(staffVo.skill[i]);
            G_SkillVo skillVo = new G_SkillVo();
            skillVo.skillVo = config.getBusinessSkillVo(skillId);
            // Only skill types listed in GameType.type_skillLimit get a level record here. The
            // others keep levelVo null, which is why getSaveStaffVo writes a level only for the
            // listed types.
            if (System.Array.IndexOf(GameType.type_skillLimit, skillVo.skillVo.skill_type) != -1)
            {
                skillVo.levelVo = config.getBusinessSkillLvVo(1, skillVo.skillVo.skill_type, skillVo.skillVo.skill_quality);
            }
            skillAry.Add(skillVo);
        }
        // Refills the remaining charges to the total, which addSkillNum may have raised. Example:
        // total 10 with 3 left, then addSkillNum(2), gives 5 of 12, and reset makes it 12 of 12.
        skillNum = totalNum;
        skillNumMap.Clear();
    }

    public int getSkillNum()
    {
        return skillNum;
    }

    public void reduceSkillNum(int val)
    {
        // There is no lower bound, so skillNum can go negative.
        skillNum -= val;
    }

    public void addSkillNum(int val)
    {
        skillNum += val;
        totalNum += val;
    }

    public SaveStaffVo getSaveStaffVo()
    {
        SaveStaffVo staffVo = new SaveStaffVo();
        staffVo.id = this.staffVo.ID;
        staffVo.lv = this.levelVo.level;
        staffVo.skillNum = skillNum;
        staffVo.totalNum = totalNum;
        staffVo.exp = exp;
        staffVo.buyNum = buyNum;
        // The dictionary is shared with the save record, not copied; parse shares it back the same
        // way.
        staffVo.skillNumMap = skillNumMap;
        staffVo.jlLv = jlLv;
        for (int i = 0; i < skillAry.Count; i++)
        {
            SaveSkillVo saveVo = new SaveSkillVo();
            saveVo.id = skillAry[i].skillVo.ID;
                                                //!这里跟技能有效，小于4星技能没有技能等级
            if (System.Array.IndexOf(GameType.type_skillLimit, skillAry[i].skillVo.skill_type) != -1)
            {

                saveVo.lv = skillAry[i].levelVo.skill_level;
            }
            staffVo.skillAry.Add(saveVo);
        }

        return staffVo;
    }

    public static G_StaffVo parse(SaveStaffVo vo)
    {
        ConfigManager config = GameManager.Instance().configManager;
        G_StaffVo staffVo = new G_StaffVo();
        staffVo.staffVo = config.getStaffVo(vo.id);
        staffVo.levelVo = config.getStaffLvVo(staffVo.staffVo.quality, vo.lv);
        staffVo.skillNum = vo.skillNum;
        staffVo.totalNum = vo.totalNum;
        staffVo.exp = vo.exp;
        staffVo.buyNum = vo.buyNum;
        staffVo.skillNumMap = vo.skillNumMap;
        staffVo.jlLv = vo.jlLv;
        for (int i = 0; i < vo.skillAry.Count; i++)
        {
            G_SkillVo skillVo = new G_SkillVo();
            skillVo.skillVo = config.getBusinessSkillVo(vo.skillAry[i].id);
            skillVo.levelVo = config.getBusinessSkillLvVo(vo.skillAry[i].lv, skillVo.skillVo.skill_type, skillVo.skillVo.skill_quality);
            staffVo.skillAry.Add(skillVo);
        }
        return staffVo;
    }
}
