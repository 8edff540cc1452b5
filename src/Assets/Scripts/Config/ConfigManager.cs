/*
 * Loads the game's JSON configuration tables from Resources into in-memory lists and answers
 * lookups over them. The lookups find rows by ID or level, filter unlock lists, sum level
 * experience, and make weighted random picks for tasks, chests and customers. initData must run
 * before any other method, because every lookup reads the lists it fills. Single-row getters
 * return clones of the cached rows, so callers can change results without altering the tables.
 * Customer generation also reads live state from GameManager (park level, owned buildings, staff,
 * current customers) and can write one flag back to the park state.
 */
using LitJson;
using System.Collections.Generic;
using UnityEngine;

public class ConfigManager
{
    /// <summary>
    /// Each list holds one whole table in file order. Lookups scan linearly, and some methods rely
    /// on that order: getLvNeedExp and getUnlockLv assume the level tables are ascending.
    /// </summary>
    private List<CustomerVo> customerVoAry;
    private List<Customer_levelVo> customerLvVoAry;
    private List<Customer_needVo> customerNeedVoAry;

    private List<Player_levelVo> playerLvVoAry;

    private List<BuildingVo> buildingVoAry;
    private List<Building_levelVo> buildLvVoAry;
    private List<Customer_seatVo> customerSeatVoAry;
    private List<ShelvesVo> huojiaVoAry;
    private List<Staff_seatVo> staffSeatVoAry;
    private List<Special_skillVo> specialSkillVoAry;
    private List<Business_skillVo> businessSkillVoAry;
    private List<Business_skill_levelVo> businessSkillLvVoAry;

    private List<StaffVo> staffVoAry;
    private List<Staff_levelVo> staffLvVoAry;

    private List<ItemVo> itemVoAry;
    private List<Item_levelVo> itemLvVoAry;

    private List<MonsterVo> monsterVoAry;
    private List<SpoilsVo> spoilsVoAry;

    private List<TaskVo> taskVoAry;
    private List<TaskDHVo> taskDHVoAry;
    private List<TaskCondVo> taskCondVoAry;

    private List<ChestVo> chestVoAry;

    private List<Staff_skill_pointVo> staffSkillPAry;

    /// <summary>
    /// Replaces every table with a fresh parse. Each JSON file is read by LitJson as an array of
    /// objects whose keys map onto the Vo fields.
    /// </summary>
    public void initData()
    {
        TextAsset textAsset = null;

        textAsset = Resources.Load<TextAsset>("config/customer");
        customerVoAry = JsonMapper.ToObject<List<CustomerVo>>(textAsset.text);

        textAsset = Resources.Load<TextAsset>("config/player_level");
        playerLvVoAry = JsonMapper.ToObject<List<Player_levelVo>>(textAsset.text);

        textAsset = Resources.Load<TextAsset>("config/customer_level");
        customerLvVoAry = JsonMapper.ToObject<List<Customer_levelVo>>(textAsset.text);

        textAsset = Resources.Load<TextAsset>("config/customer_need");
        customerNeedVoAry = JsonMapper.ToObject<List<Customer_needVo>>(textAsset.text);

        textAsset = Resources.Load<TextAsset>("config/building");
        buildingVoAry = JsonMapper.ToObject<List<BuildingVo>>(textAsset.text);

        textAsset = Resources.Load<TextAsset>("config/building_level");
        buildLvVoAry = JsonMapper.ToObject<List<Building_levelVo>>(textAsset.text);

        textAsset = Resources.Load<TextAsset>("config/customer_seat");
        customerSeatVoAry = JsonMapper.ToObject<List<Customer_seatVo>>(textAsset.text);

        textAsset = Resources.Load<TextAsset>("config/shelves");
        huojiaVoAry = JsonMapper.ToObject<List<ShelvesVo>>(textAsset.text);

        textAsset = Resources.Load<TextAsset>("config/staff_seat");
        staffSeatVoAry = JsonMapper.ToObject<List<Staff_seatVo>>(textAsset.text);

        textAsset = Resources.Load<TextAsset>("config/special_skill");
        specialSkillVoAry = JsonMapper.ToObject<List<Special_skillVo>>(textAsset.text);

        textAsset = Resources.Load<TextAsset>("config/business_skill");
        businessSkillVoAry = JsonMapper.ToObject<List<Business_skillVo>>(textAsset.text);

        textAsset = Resources.Load<TextAsset>("config/business_skill_level");
        businessSkillLvVoAry = JsonMapper.ToObject<List<Business_skill_levelVo>>(textAsset.text);

        textAsset = Resources.Load<TextAsset>("config/staff");
        staffVoAry = JsonMapper.ToObject<List<StaffVo>>(textAsset.text);

        textAsset = Resources.Load<TextAsset>("config/staff_level");
        staffLvVoAry = JsonMapper.ToObject<List<Staff_levelVo>>(textAsset.text);

        textAsset = Resources.Load<TextAsset>("config/item");
        itemVoAry = JsonMapper.ToObject<List<ItemVo>>(textAsset.text);

        textAsset = Resources.Load<TextAsset>("config/item_level");
        itemLvVoAry = JsonMapper.ToObject<List<Item_levelVo>>(textAsset.text);

        textAsset = Resources.Load<TextAsset>("config/monster");
        monsterVoAry = JsonMapper.ToObject<List<MonsterVo>>(textAsset.text);

        textAsset = Resources.Load<TextAsset>("config/spoils");
        spoilsVoAry = JsonMapper.ToObject<List<SpoilsVo>>(textAsset.text);

        textAsset = Resources.Load<TextAsset>("config/task");
        taskVoAry = JsonMapper.ToObject<List<TaskVo>>(textAsset.text);

        textAsset = Resources.Load<TextAsset>("config/taskCond");
        taskCondVoAry = JsonMapper.ToObject<List<TaskCondVo>>(textAsset.text);

        textAsset = Resources.Load<TextAsset>("config/taskDH");
        taskDHVoAry = JsonMapper.ToObject<List<TaskDHVo>>(textAsset.text);

        textAsset = Resources.Load<TextAsset>("config/chest");
        chestVoAry = JsonMapper.ToObject<List<ChestVo>>(textAsset.text);

        textAsset = Resources.Load<TextAsset>("config/Staff_skill_point");
        staffSkillPAry = JsonMapper.ToObject<List<Staff_skill_pointVo>>(textAsset.text);
    }

    /// <summary>
    /// Finds the cost for the staff's quality and purchase count, treating a buy count of zero as
    /// the row with buy_count 1. While scanning, it tracks the highest cost for that quality and
    /// returns it when no row matches, so counts past the table's end keep the top price. Example:
    /// costs 10, 20 and 30 for buy counts 1, 2 and 3 give 10 for buyNum 0 or 1, and 30 for buyNum
    /// 5. A matching row whose cost is 0 also falls back to the maximum.
    /// </summary>
    public int getStaffPointZuan(G_StaffVo g_StaffVo)
    {
        var zuan = 0;
        var maxzuan = 0;
        for (var i = 0; i < staffSkillPAry.Count; i++)
        {
            if (staffSkillPAry[i].staff_quality == g_StaffVo.staffVo.quality)
            {
                maxzuan = staffSkillPAry[i].cost > maxzuan ? staffSkillPAry[i].cost : maxzuan;
                if (staffSkillPAry[i].buy_count == g_StaffVo.buyNum || staffSkillPAry[i].buy_count == 1 && g_StaffVo.buyNum == 0)
                {
                    zuan = staffSkillPAry[i].cost;
                    break;
                }
            }
        }

        if (zuan == 0)
        {
            return maxzuan;
        }

        return zuan;
    }

    /// <summary>
    /// Linear lookup by ID. Returns a copy, or null when the ID is absent; the other single-row
    /// getters below follow the same pattern.
    /// </summary>
    public Customer_needVo getNeedVo(int id)
    {
        for (var i = 0; i < customerNeedVoAry.Count; i++)
        {
            if (customerNeedVoAry[i].ID == id)
            {
                return customerNeedVoAry[i].clone();
            }
        }

        return null;
    }

    /// <summary>
    /// Collects a dialogue chain starting at id by following each row's next field until next is 0.
    /// The scan is a single forward pass, so a follow-up row is found only if it appears later in
    /// the table than its predecessor. Example: rows 5 (next 6) and 6 (next 0), in that order,
    /// yield both; if row 6 came first, only row 5 is returned.
    /// </summary>
    public List<TaskDHVo> getTaskDHVoAry(int id)
    {
        var taskId = id;

        var ary = new List<TaskDHVo>();
        for (var i = 0; i < taskDHVoAry.Count; i++)
        {
            if (taskDHVoAry[i].ID == taskId)
            {
                ary.Add(taskDHVoAry[i].clone());
                taskId = taskDHVoAry[i].next;
                if (taskId == 0)
                {
                    break;
                }
            }
        }

        return ary;
    }

    /// <summary>
    /// Returns the first mission of type 1 whose first acceptance parameter, parsed from its string
    /// form, equals id.
    /// </summary>
    public TaskVo getYDTaskVo(int id)
    {
        for (var i = 0; i < taskVoAry.Count; i++)
        {
            if (taskVoAry[i].misson_type == 1 && int.Parse(taskVoAry[i].accpet_con_para[0]) == id)
            {
                return taskVoAry[i].clone();
            }
        }

        return null;
    }

    /// <summary>
    /// Picks a random type-2 mission whose level range contains lv, with the lower bound inclusive
    /// and the upper bound exclusive; for example, parameters "5" and "10" accept levels 5 through
    /// 9. delId excludes one mission from the draw. If that leaves no candidate, the call repeats
    /// without the exclusion, so a sole eligible mission can still be returned.
    /// </summary>
    public TaskVo getRanTaskVo(int lv, int delId = 0)
    {
        var ary = new List<TaskVo>();
        for (var i = 0; i < taskVoAry.Count; i++)
        {
            if (taskVoAry[i].misson_type == 2 && lv >= int.Parse(taskVoAry[i].accpet_con_para[0]) && lv < int.Parse(taskVoAry[i].accpet_con_para[1]))
            {
                if (delId != 0)
                {
                    if (taskVoAry[i].ID != delId)
                    {
                        ary.Add(taskVoAry[i]);
                    }
                }
                else
                {
                    ary.Add(taskVoAry[i]);
                }
            }
        }

        if (ary.Count == 0 && delId != 0)
        {
            return getRanTaskVo(lv);
        }
        // Unity's integer Random.Range excludes its upper bound, so idx is always a valid index
        // into ary.
        var idx = Random.Range(0, ary.Count);
        return ary[idx].clone();
    }

    public TaskCondVo getTaskCondVo(int id)
    {
        for (var i = 0; i < taskCondVoAry.Count; i++)
        {
            if (taskCondVoAry[i].ID == id)
            {
                return taskCondVoAry[i].clone();
            }
        }

        return null;
    }

    public TaskVo getTaskVo(int id)
    {
        for (var i = 0; i < taskVoAry.Count; i++)
        {
            if (taskVoAry[i].ID == id)
            {
                return taskVoAry[i].clone();
            }
        }

        return null;
    }

    public ChestVo getChestVoById(int id)
    {
        for (var i = 0; i < chestVoAry.Count; i++)
        {
            if (chestVoAry[i].ID == id)
            {
                return chestVoAry[i].clone();
            }
        }

        return null;
    }

    /// <summary>
    /// Weighted random draw. Chests with chest_per 0 are never chosen, and each other chest is
    /// picked with probability chest_per divided by the sum. Example: weights 50, 30 and 20 sum to
    /// 100; ran 65 passes the running total 50 and lands under 80, selecting the second chest.
    /// </summary>
    public int getChestID()
    {
        var per = 0;
        for (var i = 0; i < chestVoAry.Count; i++)
        {
            if (chestVoAry[i].chest_per != 0)
            {
                per += chestVoAry[i].chest_per;
            }
        }

        var temper = 0;
        var ran = Random.Range(0, per);
        ChestVo chestVo = null;
        for (var i = 0; i < chestVoAry.Count; i++)
        {
            if (chestVoAry[i].chest_per != 0)
            {
                temper += chestVoAry[i].chest_per;
                if (ran < temper)
                {
                    chestVo = chestVoAry[i];
                    break;
                }
            }
        }

        return chestVo.ID;
    }

    /// <summary>
    /// Returns a copy of the first spoils row for level lv.
    /// </summary>
    public SpoilsVo getSpoilsVo(int lv)
    {
        for (var i = 0; i < spoilsVoAry.Count; i++)
        {
            if (spoilsVoAry[i].spoils_lv == lv)
            {
                return spoilsVoAry[i].clone();
            }
        }

        return null;
    }

    public MonsterVo getMonsterVo(int id)
    {
        for (var i = 0; i < monsterVoAry.Count; i++)
        {
            if (monsterVoAry[i].ID == id)
            {
                return monsterVoAry[i].clone();
            }
        }

        return null;
    }

    /// <summary>
    /// Returns copies of every business skill whose belong equals the building ID, or an empty list
    /// if none match.
    /// </summary>
    public List<Business_skillVo> getTeSkillVoAry(int buildId)
    {
        var ary = new List<Business_skillVo>();
        for (var i = 0; i < businessSkillVoAry.Count; i++)
        {
            if (businessSkillVoAry[i].belong == buildId)
            {
                ary.Add(businessSkillVoAry[i].clone());
            }
        }

        return ary;
    }

    /// <summary>
    /// Resolves the free_staff IDs listed on the row for player level lv into staff rows. Entries
    /// of "0" are skipped.
    /// </summary>
    public List<StaffVo> getUseStaffAry(int lv)
    {
        var ary = new List<StaffVo>();
        for (var i = 0; i < playerLvVoAry.Count; i++)
        {
            if (playerLvVoAry[i].player_level == lv)
            {
                for (var k = 0; k < playerLvVoAry[i].free_staff.Length; k++)
                {
                    var id = int.Parse(playerLvVoAry[i].free_staff[k]);
                    if (id != 0)
                    {
                        ary.Add(getStaffVo(id));
                    }
                }
            }
        }

        return ary;
    }

    /// <summary>
    /// A buildId of -1 means no building filter. Otherwise a staff member qualifies when its unlock
    /// level is at most lv and its belong list either starts with "0", meaning any building, or
    /// contains buildId as a string.
    /// </summary>
    public List<StaffVo> getUnlockStaffAryById(int lv, int buildId = -1)
    {
        var ary = new List<StaffVo>();
        for (var i = 0; i < staffVoAry.Count; i++)
        {
            if (buildId == -1)
            {
                if (staffVoAry[i].unlock <= lv)
                {
                    ary.Add(staffVoAry[i].clone());
                }
            }
            else
            {
                if (staffVoAry[i].unlock <= lv)
                {
                    if (staffVoAry[i].belong[0] == "0" || System.Array.IndexOf(staffVoAry[i].belong, buildId + "") != -1)
                    {
                        ary.Add(staffVoAry[i].clone());
                    }
                }
            }
        }

        return ary;
    }

    public List<StaffVo> getUnlockStaffAry(int lv)
    {
        var ary = new List<StaffVo>();
        for (var i = 0; i < staffVoAry.Count; i++)
        {
            if (staffVoAry[i].unlock <= lv)
            {
                ary.Add(staffVoAry[i].clone());
            }
        }

        return ary;
    }

    /// <summary>
    /// Unlike getUnlockStaffAry, this keeps only staff whose unlock level equals lv exactly.
    /// </summary>
    public List<StaffVo> getUnlockStaffLvAry(int lv)
    {
        var ary = new List<StaffVo>();
        for (var i = 0; i < staffVoAry.Count; i++)
        {
            if (staffVoAry[i].unlock == lv)
            {
                ary.Add(staffVoAry[i].clone());
            }
        }

        return ary;
    }

    /// <summary>
    /// Counts how often each unlock function is granted by building levels up to lv. The function
    /// code is used directly as the index into the five-slot array, so codes 1 to 4 fill slots 1 to
    /// 4; slot 0 stays 0 because zero codes are skipped. Example: levels 2 and 5 each unlocking
    /// code 2, with lv 5, give list[2] == 2.
    /// </summary>
    public int[] getUnlockAry(int lv)
    {
        var list = new int[5];
        for (var i = 0; i < buildLvVoAry.Count; i++)
        {
            if (buildLvVoAry[i].build_level <= lv)
            {
                var unlockAry = buildLvVoAry[i].unlock_fun;
                for (var k = 0; k < unlockAry.Length; k++)
                {
                    if (int.Parse(unlockAry[k]) != 0)
                    {
                        list[int.Parse(unlockAry[k])]++;
                    }
                }
            }
        }

        return list;
    }

    /// <summary>
    /// Builds a display line for the unlocks granted at exactly level lv, with one fixed label per
    /// GameType unlock code. tempStr is empty before the first code and "," afterwards, so labels
    /// are joined by commas with no leading comma. Codes outside the four known values add no
    /// label.
    /// </summary>
    public string getUnlockStr(int lv)
    {
        var str = "";
        for (var i = 0; i < buildLvVoAry.Count; i++)
        {
            if (buildLvVoAry[i].build_level == lv)
            {
                var unlockAry = buildLvVoAry[i].unlock_fun;
                var tempStr = "";
                for (var k = 0; k < unlockAry.Length; k++)
                {
                    var unlockFun = int.Parse(unlockAry[k]);
                    if (unlockFun == GameType.unlock_1)
                    {
                        str = str + tempStr + "新增1个自动生产标记";
                    }
                    else if (unlockFun == GameType.unlock_2)
                    {
                        str = str + tempStr + "新增1个员工位置";
                    }
                    else if (unlockFun == GameType.unlock_3)
                    {
                        str = str + tempStr + "缩短5%生产时间";
                    }
                    else if (unlockFun == GameType.unlock_4)
                    {
                        str = str + tempStr + "解锁特殊功能";
                    }

                    tempStr = ",";
                }
            }
        }

        return str;
    }

    /// <summary>
    /// Searches levels lv+1, lv+2 and so on for the first building level whose unlock_fun contains
    /// the code, and returns that level. It returns -1 once the search passes the build_level of
    /// the table's last row, which is assumed to be the highest. Levels missing from the table
    /// along the way are simply skipped. Example: lv 3, with code 2 first appearing at level 6,
    /// returns 6.
    /// </summary>
    public int getUnlockLv(int lv, int unlock)
    {
        var curAdd = 1;
        while (true)
        {
            if (buildLvVoAry[buildLvVoAry.Count - 1].build_level < lv + curAdd)
            {
                return -1;
            }

            for (var i = 0; i < buildLvVoAry.Count; i++)
            {
                if (buildLvVoAry[i].build_level == lv + curAdd)
                {
                    var unlockAry = buildLvVoAry[i].unlock_fun;
                    foreach (var item in unlockAry)
                    {
                        if (int.Parse(item) == unlock)
                        {
                            return lv + curAdd;
                        }
                    }
                }
            }

            curAdd++;
        }
    }

    /// <summary>
    /// Exact-level match: returns buildings that unlock at lv, whereas getUnlockBuildAry returns
    /// everything unlocked up to lv.
    /// </summary>
    public List<BuildingVo> getUnlockBuildAryByLv(int lv)
    {
        var ary = new List<BuildingVo>();
        for (var i = 0; i < buildingVoAry.Count; i++)
        {
            if (buildingVoAry[i].unlock == lv)
            {
                ary.Add(buildingVoAry[i].clone());
            }
        }

        return ary;
    }

    public List<BuildingVo> getUnlockBuildAry(int lv)
    {
        var ary = new List<BuildingVo>();
        for (var i = 0; i < buildingVoAry.Count; i++)
        {
            if (buildingVoAry[i].unlock <= lv)
            {
                ary.Add(buildingVoAry[i].clone());
            }
        }

        return ary;
    }

    /// <summary>
    /// Returns copies of all items whose bind_need_id equals the given need ID. The static
    /// getItemVo uses this to list the items that could satisfy a need.
    /// </summary>
    public List<ItemVo> getItemVoAryByType(int type)
    {
        var tempAry = new List<ItemVo>();
        for (var i = 0; i < itemVoAry.Count; i++)
        {
            if (itemVoAry[i].bind_need_id == type)
            {
                tempAry.Add(itemVoAry[i].clone());
            }
        }

        return tempAry;
    }

    public ItemVo getItemVo(int id)
    {
        for (var i = 0; i < itemVoAry.Count; i++)
        {
            if (itemVoAry[i].ID == id)
            {
                return itemVoAry[i].clone();
            }
        }

        return null;
    }

    public Item_levelVo getItemLvVo(int lv)
    {
        for (var i = 0; i < itemLvVoAry.Count; i++)
        {
            if (itemLvVoAry[i].item_level == lv)
            {
                return itemLvVoAry[i].clone();
            }
        }

        return null;
    }

    /// <summary>
    /// Sums skill_reward over the staff-level rows of quality q whose level is strictly below lv.
    /// Example: rewards of 1 at level 3 and 2 at level 6 give 1 for lv 6 and 3 for lv 7.
    /// </summary>
    public int getStaffSkillQH(int q, int lv)
    {
        var qh = 0;
        for (var i = 0; i < staffLvVoAry.Count; i++)
        {
            if (staffLvVoAry[i].level < lv && staffLvVoAry[i].staff_quality == q && staffLvVoAry[i].skill_reward != 0)
            {
                qh += staffLvVoAry[i].skill_reward;
            }
        }

        return qh;
    }

    public Staff_levelVo getStaffLvVo(int q, int lv)
    {
        for (var i = 0; i < staffLvVoAry.Count; i++)
        {
            if (staffLvVoAry[i].level == lv && staffLvVoAry[i].staff_quality == q)
            {
                return staffLvVoAry[i].clone();
            }
        }

        return null;
    }

    public StaffVo getStaffVo(int id)
    {
        for (var i = 0; i < staffVoAry.Count; i++)
        {
            var vo = staffVoAry[i];
            if (vo.ID == id)
            {
                return vo.clone();
            }
        }

        return null;
    }

    public Business_skillVo getBusinessSkillVo(int id)
    {
        for (var i = 0; i < businessSkillVoAry.Count; i++)
        {
            if (businessSkillVoAry[i].ID == id)
            {
                return businessSkillVoAry[i].clone();
            }
        }

        return null;
    }

    /// <summary>
    /// Level, skill type and quality must all match.
    /// </summary>
    public Business_skill_levelVo getBusinessSkillLvVo(int lv, int type, int quality)
    {
        for (var i = 0; i < businessSkillLvVoAry.Count; i++)
        {
            var vo = businessSkillLvVoAry[i];
            if (vo.skill_level == lv && vo.skill_type == type && vo.quality == quality)
            {
                return vo.clone();
            }
        }

        return null;
    }

    public Building_levelVo getBuildLvVo(int lv)
    {
        for (var i = 0; i < buildLvVoAry.Count; i++)
        {
            if (buildLvVoAry[i].build_level == lv)
            {
                return buildLvVoAry[i].clone();
            }
        }

        return null;
    }

    public Special_skillVo getSpecialSkillVo(int lv)
    {
        for (var i = 0; i < specialSkillVoAry.Count; i++)
        {
            if (specialSkillVoAry[i].special_skill_lv == lv)
            {
                return specialSkillVoAry[i].clone();
            }
        }

        return null;
    }

    public Customer_seatVo getCustomerSeatVo(int lv)
    {
        for (var i = 0; i < customerSeatVoAry.Count; i++)
        {
            if (customerSeatVoAry[i].customer_seat_lv == lv)
            {
                return customerSeatVoAry[i].clone();
            }
        }

        return null;
    }

    public ShelvesVo getHuojiaVo(int lv)
    {
        for (var i = 0; i < huojiaVoAry.Count; i++)
        {
            if (huojiaVoAry[i].shelves_lv == lv)
            {
                return huojiaVoAry[i].clone();
            }
        }

        return null;
    }

    public Staff_seatVo getStaffSeatVo(int lv)
    {
        for (var i = 0; i < staffSeatVoAry.Count; i++)
        {
            if (staffSeatVoAry[i].staff_seat_lv == lv)
            {
                return staffSeatVoAry[i].clone();
            }
        }

        return null;
    }

    public BuildingVo getBuildingVo(int id)
    {
        for (var i = 0; i < buildingVoAry.Count; i++)
        {
            if (buildingVoAry[i].ID == id)
            {
                return buildingVoAry[i].clone();
            }
        }

        return null;
    }

    /// <summary>
    /// Returns the cumulative experience up to lv: need_popularity for player levels, or build_exp
    /// for building levels, summed over every row up to and including lv. The loop stops at the
    /// first row above lv, which is why the tables must be ascending. Example: rows 1, 2 and 3
    /// needing 100, 200 and 300 give 300 for lv 2. Any other type returns 0.
    /// </summary>
    public long getLvNeedExp(int type, int lv)
    {
        long exp = 0;
        if (type == GameType.type_playerlv)
        {
            for (var i = 0; i < playerLvVoAry.Count; i++)
            {
                if (playerLvVoAry[i].player_level > lv)
                {
                    break;
                }

                exp += playerLvVoAry[i].need_popularity;
            }
        }
        else if (type == GameType.type_buildlv)
        {
            for (var i = 0; i < buildLvVoAry.Count; i++)
            {
                if (buildLvVoAry[i].build_level > lv)
                {
                    break;
                }

                exp += buildLvVoAry[i].build_exp;
            }
        }

        return exp;
    }

    public Player_levelVo getPLvVoByLv(int lv)
    {
        for (var i = 0; i < playerLvVoAry.Count; i++)
        {
            if (playerLvVoAry[i].player_level == lv)
            {
                return playerLvVoAry[i].clone();
            }
        }

        return null;
    }

    public CustomerVo getCustomerVo(int id)
    {
        for (var i = 0; i < customerVoAry.Count; i++)
        {
            if (customerVoAry[i].ID == id)
            {
                return customerVoAry[i].clone();
            }
        }

        return null;
    }

    public Customer_levelVo getCustomerLvVo(int lv)
    {
        for (var i = 0; i < customerLvVoAry.Count; i++)
        {
            if (customerLvVoAry[i].level == lv)
            {
                return customerLvVoAry[i].clone();
            }
        }

        return null;
    }

    /// <summary>
    /// Generates a wave of six customers. Each gets a random base customer and a level from
    /// GameTool.NextGaussian, called with lv, fc, 1 and the level count plus one, then truncated to
    /// int. When that level has a row, the customer receives gold, hp, an fl of 100, a copy of the
    /// level row and a random set of needs. Afterwards one customer may be made lucky. If no rich
    /// customer is currently present, one may also be turned into the rich customer type.
    /// </summary>
    public List<G_CustomerVo> getCustomerVoAry(int lv, int fc)
    {
        var ary = new List<G_CustomerVo>();
        var num = 6;
        while (num > 0)
        {
            var idx = Random.Range(0, customerVoAry.Count);
            num--;
            var vo = new G_CustomerVo();
            ary.Add(vo);
            vo.customerVo = customerVoAry[idx].clone();

            var level = (int)GameTool.NextGaussian(lv, fc, 1, customerLvVoAry.Count + 1);
            for (var i = 0; i < customerLvVoAry.Count; i++)
            {
                if (customerLvVoAry[i].level == level)
                {
                    var tempLvVo = customerLvVoAry[i];
                    // Random.Range with int arguments excludes the max, hence the +1. Gold is the
                    // inclusive money roll times 50; for example, min 2 and max 4 give 100, 150 or
                    // 200.
                    vo.gold = (Random.Range(tempLvVo.min_money, tempLvVo.max_money + 1)) * 50;
                    vo.hp = tempLvVo.hp;
                    vo.fl = 100;
                    vo.levelVo = tempLvVo.clone();

                    // No +1 is added here, so the need count runs from need_num[0] up to
                    // need_num[1] minus 1.
                    var num_all = Random.Range(int.Parse(tempLvVo.need_num[0]), int.Parse(tempLvVo.need_num[1]));
                    vo.xqVoAry = getRandXQVoAry(num_all, vo);
                    break;
                }
            }
        }

        var maplv = GameManager.Instance().parkVo.curLv;
        // Luck chance in percent, indexed from park level 4. Park levels past the table's end
        // reuse its last value, 36.
        var goldLimitAry = new int[] {4, 6, 8, 10, 12, 14, 16, 18, 20, 22, 24, 26, 28, 30, 32, 34, 36};
        var randMoneyLucky = Random.Range(0, 100);
        if (maplv >= 4)
        {
            // Example: park level 6 reads goldLimitAry[2] = 8, so randMoneyLucky values 0 to 7 (an
            // 8 percent chance) trigger the bonus.
            var gold = maplv - 4 < goldLimitAry.Length ? goldLimitAry[maplv - 4] : goldLimitAry[goldLimitAry.Length - 1];
            if (randMoneyLucky < gold)
            {
                var entergold = Random.Range(0, ary.Count);
                // The chosen customer pays double gold and doubles every non-null need except
                // type_1. gktype is set to 1 only when at least one such need was doubled.
                ary[entergold].gold = ary[entergold].gold * 2;
                for (var i = 0; i < ary[entergold].xqVoAry.Length; i++)
                {
                    if (ary[entergold].xqVoAry[i] != null && ary[entergold].xqVoAry[i].type != XQType.type_1)
                    {
                        ary[entergold].xqVoAry[i].num = ary[entergold].xqVoAry[i].num * 2;
                        ary[entergold].gktype = 1;
                    }
                }
            }
        }

        // A rich customer is added only when none of GameManager's current customers already has
        // the rich customer ID.
        var havebaofuren = false;
        for (var i = 0; i < GameManager.Instance().customerAry.Count; i++)
        {
            if (GameManager.Instance().customerAry[i].customerVo.ID == CustomerType.fuhao)
            {
                havebaofuren = true;
                break;
            }
        }

        if (!havebaofuren)
        {
            var needfuhaoPer = Random.Range(0f, 100f);
            if (maplv >= 4)
            {
                // fuhaoMust forces a rich customer on this wave. It is cleared only when it fires,
                // so it stays set while the park is below level 4 or a rich customer is already
                // present.
                if (needfuhaoPer < 6.5 || GameManager.Instance().parkVo.fuhaoMust == 1)
                {
                    GameManager.Instance().parkVo.fuhaoMust = 0;
                    var fuhaoIdx = Random.Range(0, ary.Count);
                    // The ID and skeleton of the chosen clone are both overwritten with the rich
                    // type, while its other base-customer fields stay as rolled. Its gold is then
                    // set to a fixed 100000.
                    ary[fuhaoIdx].customerVo.ID = CustomerType.fuhao;
                    ary[fuhaoIdx].customerVo.skeleton = CustomerType.fuhao;
                    ary[fuhaoIdx].gold = 100000;
                }
            }
        }

        return ary;
    }

    /// <summary>
    /// Builds up to six need slots for a customer, leaving unused slots null. The first need row is
    /// always placed, with amount 1, in a random slot. The remaining rows form a weighted pool of
    /// needs whose level requirement the park meets, whose weight is non-zero, whose building
    /// exists in GameManager and for which getItemVo finds an item. bd holds that item at the same
    /// index as its need.
    /// </summary>
    private XQVo[] getRandXQVoAry(int num, G_CustomerVo gvo)
    {
        var lvVo = gvo.levelVo;

        var idx = 0;
        var quanzhong = 0;
        var temp = new XQVo[6];
        // 第一个固定需求
        var vo = customerNeedVoAry[0];
        var r = Random.Range(0, temp.Length);
        var xqvo = new XQVo();
        xqvo.type = vo.ID;
        xqvo.icon = vo.need_icon;
        xqvo.jzId = new string[vo.need_building.Length];
        vo.need_building.CopyTo(xqvo.jzId, 0);
        xqvo.num = 1;
        temp[r] = xqvo;

        // 符合条件的需求池
        var ary = new List<Customer_needVo>();
        var bd = new List<ItemVo>();
        for (var i = 1; i < customerNeedVoAry.Count; i++)
        {
            var tempvo = customerNeedVoAry[i];
            var jzId2 = int.Parse(tempvo.need_building[0]);
            var g_build = GameManager.Instance().getBuildVo(jzId2);
            if (tempvo.need_lv <= GameManager.Instance().parkVo.curLv && tempvo.weight != 0 && g_build != null)
            {
                var itemVo = getItemVo(gvo, tempvo);
                if (itemVo != null)
                {
                    var temptempvo = tempvo.clone();
                    quanzhong += temptempvo.weight;

                    ary.Add(temptempvo);

                    bd.Add(itemVo);
                }
            }
        }

        // Slots are filled in order until idx reaches num or the pool empties. A slot already
        // holding the fixed need is skipped but still counts toward num.
        while (idx < num)
        {
            if (ary.Count <= 0)
            {
                break;
            }

            if (temp[idx] != null)
            {
                idx++;
                continue;
            }

            // Integer scaling of a percentage roll onto the remaining weight. Example: with pool
            // weights 40, 60 and 100 (quanzhong 200), a roll of 37 gives 74, which passes 40 and
            // lands under 100, choosing the second need.
            var i = Random.Range(0, 100) * quanzhong / 100;
            var all = 0;
            for (var l = 0; l < ary.Count; l++)
            {
                var lvo = ary[l];
                all += lvo.weight;
                if (i < all)
                {
                    // The picked need leaves the pool and its weight leaves the total, so the pool
                    // draw never yields the same need twice for one customer.
                    quanzhong = quanzhong - lvo.weight;

                    xqvo = new XQVo();
                    xqvo.type = lvo.ID;
                    xqvo.icon = lvo.need_icon;
                    xqvo.jzId = new string[lvo.need_building.Length];
                    lvo.need_building.CopyTo(xqvo.jzId, 0);
                    // specific_need_num is read as triples of need ID, minimum and maximum amount.
                    // The first triple for this need sets an amount within that inclusive range.
                    for (var c = 0; c < lvVo.specific_need_num.Length; c += 3)
                    {
                        var ida = int.Parse(lvVo.specific_need_num[c]);
                        if (lvo.ID == ida)
                        {
                            var numSu = Random.Range(int.Parse(lvVo.specific_need_num[c + 1]), int.Parse(lvVo.specific_need_num[c + 2]) + 1);
                            xqvo.num = numSu;
                            break;
                        }
                    }

                    // A need with no triple on the customer's level keeps amount 0, and its slot
                    // stays null. The slot still advances and the need is still removed from the
                    // pool.
                    if (xqvo.num != 0)
                    {
                        xqvo.targetId = bd[l].ID;
                        temp[idx] = xqvo;
                    }

                    idx++;
                    ary.RemoveAt(l);
                    bd.RemoveAt(l);

                    break;
                }
            }
        }

        return temp;
    }

    /// <summary>
    /// Picks an item the customer can be offered for this need. An item bound to the need qualifies
    /// only if a staff member in the need's first building has a type_1 skill whose first parameter
    /// is that item's ID, and the item's job_need is "0" or lists the customer's job. An item is
    /// added once per matching skill, so items backed by several skills are more likely to be
    /// drawn. Returns null when nothing qualifies or the building is not found.
    /// </summary>
    public static ItemVo getItemVo(G_CustomerVo vo, Customer_needVo xqVo)
    {
        var tempAry = GameManager.Instance().configManager.getItemVoAryByType(xqVo.ID);
        var resultAry = new List<ItemVo>();
        for (var i = tempAry.Count - 1; i >= 0; i--)
        {
            var temp_vo = tempAry[i];
            var g_BuildVo = GameManager.Instance().getBuildVo(int.Parse(xqVo.need_building[0]));
            if (g_BuildVo != null)
            {
                for (var j = 0; j < g_BuildVo.staffIdAry.Length; j++)
                {
                    // A staff ID of 0 is skipped rather than looked up.
                    if (g_BuildVo.staffIdAry[j] != 0)
                    {
                        var g_StaffVo = GameManager.Instance().getStaffVo(g_BuildVo.staffIdAry[j]);
                        for (var k = 0; k < g_StaffVo.skillAry.Count; k++)
                        {
                            var g_SkillVo = g_StaffVo.skillAry[k];
                            if (g_SkillVo.skillVo.skill_type == SkillType.type_1)
                            {
                                if (temp_vo.ID == int.Parse(g_SkillVo.skillVo.type_para[0]))
                                {
                                    if (temp_vo.job_need[0] == "0" || System.Array.IndexOf(temp_vo.job_need, vo.customerVo.job + "") != -1)
                                    {
                                        resultAry.Add(temp_vo);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        if (resultAry.Count <= 0)
        {
            return null;
        }

        // 随机一个商品
        var idx = Random.Range(0, resultAry.Count);
        return resultAry[idx];
    }
}
