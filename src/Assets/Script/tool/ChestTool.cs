/*
 * Opens a chest. It pays gold scaled by park level, then draws normal, rare and epic staff from
 * those unlocked at the current level and splits each tier's skill points among the staff drawn.
 * goldF scales the gold and skillF scales every tier's skill total, and both come from
 * UnityEngine.Random. A drawn staff either gains skill on an owned entry in manager.staffAry or is
 * added as new, and each draw is recorded in parallel lists of ChestParamVo. Staff data is saved
 * once after all tiers, and then ChestView is shown with the result.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ChestTool
{
    public static void openChest(ChestVo chestVo)
    {
        GameManager manager = GameManager.Instance();
        //产出金币
        int goldF = UnityEngine.Random.Range(100 - chestVo.chest_float, 100 + chestVo.chest_float + 1);
        int skillF = UnityEngine.Random.Range(100 - chestVo.chest_float, 100 + chestVo.chest_float + 1);
        // Integer math with the percent applied last: gold_base 100, level 5, gold_para 20 and
        // goldF 110 give (100 + 5 * 20) * 110 / 100 = 220.
        int goldNum = (chestVo.gold_base + (manager.parkVo.curLv * chestVo.gold_para)) * goldF / 100;
        manager.parkVo.addGold(goldNum);
        EventBus.Instance().post(new BaseEvent(GameEvent.Update_base));
        ChestParamVo vo = new ChestParamVo();
        vo.gold = goldNum;

        //获取当前解锁的员工列表
        List<StaffVo> staffCfgAry = manager.configManager.getUnlockStaffAry(manager.parkVo.curLv);

        //抽取数量
        int number = chestVo.all_number;

        //计算奖励数量
        int nor_num_st = int.Parse(chestVo.normal_staff_number[0]);
        // Counts are stored as strings: one entry is an exact count and two form an inclusive
        // range, so ["2","4"] becomes Random.Range(2, 5) and yields 2 to 4.
        int nor_num_ed = nor_num_st;
        if (chestVo.normal_staff_number.Length > 1)
        {
            nor_num_ed = int.Parse(chestVo.normal_staff_number[1]) + 1;
        }

        // The equality test skips Random when the count is fixed.
        int nor_num = nor_num_st == nor_num_ed ? nor_num_st : UnityEngine.Random.Range(nor_num_st, nor_num_ed);

        int rare_num = 0;
        int epic_num = 0;
        // Rare and epic are drawn only if the normal count did not pass all_number and the tier's
        // skill total is positive; the gate is the skill value, not the count fields.
        if (nor_num <= number && chestVo.rare_staff_skill > 0)
        {
            nor_num_st = int.Parse(chestVo.rare_staff_number[0]);
            nor_num_ed = nor_num_st;
            if (chestVo.rare_staff_number.Length > 1)
            {
                nor_num_ed = int.Parse(chestVo.rare_staff_number[1]) + 1;
            }

            rare_num = nor_num_st == nor_num_ed ? nor_num_st : UnityEngine.Random.Range(nor_num_st, nor_num_ed);
            // If normal plus rare would pass all_number, rare is cut to the remainder: all_number
            // 5, normal 3 and a rare draw of 4 leave rare at 2 and no epic.
            if (nor_num + rare_num <= number)
            {
                //剩余数量分配给霸气
                if (chestVo.epic_staff_skill > 0)
                {
                    nor_num_st = int.Parse(chestVo.epic_staff_number[0]);
                    nor_num_ed = nor_num_st;
                    if (chestVo.epic_staff_number.Length > 1)
                    {
                        nor_num_ed = int.Parse(chestVo.epic_staff_number[1]) + 1;
                    }

                    epic_num = nor_num_st == nor_num_ed ? nor_num_st : UnityEngine.Random.Range(nor_num_st, nor_num_ed);
                    // Epic is clipped the same way, so in this branch the three counts add up to
                    // at most all_number.
                    if (nor_num + rare_num + epic_num > number)
                    {
                        epic_num = number - nor_num - rare_num;
                    }
                }
            }
            else
            {
                rare_num = number - nor_num;
            }
        }

        if (nor_num > 0)
        {
            //生成普通员工随机列表
            List<StaffVo> normalAry = new List<StaffVo>();
            foreach (var item in staffCfgAry)
            {
                if (item.quality == 1)
                {
                    normalAry.Add(item);
                }
            }

            // The tier's skill total scaled by skillF and rounded up: normal_staff_skill 9 at 110
            // percent gives ceil(9.9) = 10.
            int skillNum = (int)Mathf.Ceil(chestVo.normal_staff_skill * skillF * 1.0f / 100);
            int skillTemp = 0;
            bool newYdHappen = false;
            // Each pass removes the drawn staff from the pool, so no staff is picked twice in a
            // tier; if the pool empties first, the loop ends and the points not yet given out are
            // dropped.
            while (nor_num > 0 && normalAry.Count > 0)
            {
                --nor_num;
                int addSkillNum = 0;
                if (nor_num == 0)
                {
                    // The last draw takes whatever is left, so the tier's points add up to
                    // skillNum.
                    addSkillNum = skillNum - skillTemp;
                }
                else
                {
                    // The upper bound keeps at least one point for each staff still to draw: a
                    // total of 10 with 3 to draw gives Range(1, 9) for the first, say 4, then
                    // Range(1, 6) for the second, say 3, and the last takes 10 - 7 = 3.
                    addSkillNum = UnityEngine.Random.Range(1, skillNum - skillTemp - nor_num + 1);
                }

                int ndstaffindex = UnityEngine.Random.Range(0, normalAry.Count);
                //闯关保证第一次产出
                if (GameManager.Instance().taskVo.taskCondVoAry[0].taskCondVo.condition_id == 28 && !newYdHappen)
                {
                    normalAry[ndstaffindex].ID = 10101;
                    addSkillNum = 6;
                    nor_num = 0;
                    TaskTool.doYdTask(28);
                    newYdHappen = true;
                }

                skillTemp += addSkillNum;
                bool hasStaff = false;
                // Linear search of owned staff by ID: a match gains the points, otherwise the
                // staff is added with them as its starting skill.
                for (int i = 0; i < manager.staffAry.Count; ++i)
                {
                    if (normalAry[ndstaffindex].ID == manager.staffAry[i].staffVo.ID)
                    {
                        manager.staffAry[i].addSkillNum(addSkillNum);
                        hasStaff = true;
                        break;
                    }
                }

                if (!hasStaff)
                {
                    manager.addStaff(normalAry[ndstaffindex], addSkillNum);
                    // 1 marks a new staff and 0 an owned one, kept index-aligned with staffIdAry
                    // and skillNumAry.
                    vo.newStaffAry.Add(1);
                }
                else
                {
                    vo.newStaffAry.Add(0);
                }

                Debug.Log("普通员工：" + normalAry[ndstaffindex].ID.ToString() + "," + addSkillNum.ToString());
                vo.staffIdAry.Add(normalAry[ndstaffindex].ID);
                vo.skillNumAry.Add(addSkillNum);
                normalAry.RemoveAt(ndstaffindex);
            }
        }

        if (rare_num > 0)
        {
            //生成稀有员工随机列表
            List<StaffVo> normalAry = new List<StaffVo>();
            foreach (var item in staffCfgAry)
            {
                if (item.quality == 2)
                {
                    normalAry.Add(item);
                }
            }

            // The rare and epic tiers repeat the normal loop without the task override, and they
            // pick the staff after dividing the points.
            int skillNum = (int)Mathf.Ceil(chestVo.rare_staff_skill * skillF * 1.0f / 100);
            int skillTemp = 0;
            while (rare_num > 0 && normalAry.Count > 0)
            {
                --rare_num;
                int addSkillNum = 0;
                if (rare_num == 0)
                {
                    addSkillNum = skillNum - skillTemp;
                }
                else
                {
                    addSkillNum = UnityEngine.Random.Range(1, skillNum - skillTemp - rare_num + 1);
                }

                skillTemp += addSkillNum;

                int ndstaffindex = UnityEngine.Random.Range(0, normalAry.Count);
                bool hasStaff = false;
                for (int i = 0; i < manager.staffAry.Count; ++i)
                {
                    if (normalAry[ndstaffindex].ID == manager.staffAry[i].staffVo.ID)
                    {
                        manager.staffAry[i].addSkillNum(addSkillNum);
                        hasStaff = true;
                        break;
                    }
                }

                if (!hasStaff)
                {
                    manager.addStaff(normalAry[ndstaffindex], addSkillNum);
                    vo.newStaffAry.Add(1);
                }
                else
                {
                    vo.newStaffAry.Add(0);
                }


                Debug.Log("稀有员工：" + normalAry[ndstaffindex].ID.ToString() + "," + addSkillNum.ToString());
                vo.staffIdAry.Add(normalAry[ndstaffindex].ID);
                vo.skillNumAry.Add(addSkillNum);
                normalAry.RemoveAt(ndstaffindex);
            }
        }

        if (epic_num > 0)
        {
            //生成史诗员工随机列表
            List<StaffVo> normalAry = new List<StaffVo>();
            foreach (var item in staffCfgAry)
            {
                if (item.quality == 3)
                {
                    normalAry.Add(item);
                }
            }

            int skillNum = (int)Mathf.Ceil(chestVo.epic_staff_skill * skillF * 1.0f / 100);
            int skillTemp = 0;
            while (epic_num > 0 && normalAry.Count > 0)
            {
                --epic_num;
                int addSkillNum = 0;
                if (epic_num == 0)
                {
                    addSkillNum = skillNum - skillTemp;
                }
                else
                {
                    addSkillNum = UnityEngine.Random.Range(1, skillNum - skillTemp - epic_num + 1);
                }

                skillTemp += addSkillNum;

                int ndstaffindex = UnityEngine.Random.Range(0, normalAry.Count);
                bool hasStaff = false;
                for (int i = 0; i < manager.staffAry.Count; ++i)
                {
                    if (normalAry[ndstaffindex].ID == manager.staffAry[i].staffVo.ID)
                    {
                        manager.staffAry[i].addSkillNum(addSkillNum);
                        hasStaff = true;
                        break;
                    }
                }

                if (!hasStaff)
                {
                    manager.addStaff(normalAry[ndstaffindex], addSkillNum);
                    vo.newStaffAry.Add(1);
                }
                else
                {
                    vo.newStaffAry.Add(0);
                }


                Debug.Log("史诗员工：" + normalAry[ndstaffindex].ID.ToString() + "," + addSkillNum.ToString());
                vo.staffIdAry.Add(normalAry[ndstaffindex].ID);
                vo.skillNumAry.Add(addSkillNum);
                normalAry.RemoveAt(ndstaffindex);
            }
        }

        // Saved once after all tiers, so every staff added or raised is stored together.
        GameManager.Instance().localManager.saveStaffData(manager.staffAry);
        vo.icon = chestVo.chest_icon;
        // SceneTool reuses an existing ChestView if one was created before, passing it this
        // result.
        SceneTool.showScene(SceneTool.ChestView, vo);
    }
}
