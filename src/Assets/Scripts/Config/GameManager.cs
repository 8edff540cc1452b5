/*
 * Singleton holding the live game state: park, task, buildings, staff, customers and chests, plus
 * save paths under persistentDataPath and fixed map points. Lookups scan these lists by id.
 * enterBuild assigns an arriving customer a shop slot or a battle patrol slot and sets its route.
 * createBj and createMonsterBj replace sold marked goods and monsters by charging the staff skill
 * cost. staffTeSkill and teSkillHandle clear and rebuild the static bonus maps, so readers see
 * current bonuses only after those methods run again following a staff or building change.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class GameManager
{
    private static GameManager instance;

    public ConfigManager configManager = new ConfigManager();
    public LocalManager localManager = new LocalManager();
    public ParkVo parkVo;
    public G_TaskVo taskVo;
    public List<G_BuildVo> buildAry = new List<G_BuildVo>();
    public List<G_StaffVo> staffAry = new List<G_StaffVo>();
    public List<G_CustomerVo> customerAry = new List<G_CustomerVo>();
    public List<G_ChestVo> chestVoAry = new List<G_ChestVo>();

    public string GAME_PATH;//旧的明文存档
    public string GAMEJM_PATH;//加密存档
    public string GAMETIME_Path;//心跳时间

    //主地图(单位=100像素，地图2000x4474)：入口在左边，出口在右边
    public Point enterPos = new Point(-1, 4);
    public Point leavePos = new Point(21, 4);
    //建筑内部：商店门口，战斗建筑左右入口
    public Point shopLeavePos = new Point(0, -4);
    public Point battleLeftPos = new Point(-4, 0);
    public Point battleRightPos = new Point(4, 0);

    /// <summary>
    /// teSkillHandle rebuilds shengchanSp, monsterAddAtk and deBuffMap; staffTeSkill rebuilds
    /// staffShengchanSp, staffSale, staffBuySp and extraShengchan. A building with no bonus has no
    /// entry, so readers must check ContainsKey.
    /// </summary>
    public static Dictionary<int, int> shengchanSp = new Dictionary<int, int>();//建筑ID:生产时间缩短%
    public static Dictionary<int, int> staffShengchanSp = new Dictionary<int, int>();//建筑ID:员工生产时间缩短%
    public static Dictionary<int, int> staffSale = new Dictionary<int, int>();//建筑ID:员工贩卖加价
    public static Dictionary<int, int> staffBuySp = new Dictionary<int, int>();//建筑ID:购买时间%
    public static Dictionary<int, int> extraShengchan = new Dictionary<int, int>();//物品ID:额外生产数量
    public static Dictionary<int, int> monsterAddAtk = new Dictionary<int, int>();//建筑ID:怪物攻击加成
    public static Dictionary<int, string> deBuffMap = new Dictionary<int, string>();//建筑ID:"几率_需求类型"
    /// <summary>
    /// Maps types 1 to 9 to the same number. addXQ indexes this map directly, so any other type
    /// throws KeyNotFoundException.
    /// </summary>
    public static readonly Dictionary<int, int> typeToIcon = new Dictionary<int, int>()
    {
        { 1, 1 }, { 2, 2 }, { 3, 3 }, { 4, 4 }, { 5, 5 }, { 6, 6 }, { 7, 7 }, { 8, 8 }, { 9, 9 }
    };//需求类型:图标

    /// <summary>
    /// Durations in seconds: 28800, 1800, 3600 and 600.
    /// </summary>
    public static int freeCD = 8 * 3600;//免费换任务
    public static int jiaomaiCD = 30 * 60;//叫卖
    public static int taskCD = 3600;//限时任务
    public static int tl_hfjg = 10 * 60;//体力恢复间隔

    /// <summary>
    /// The instance is created on first call, and the private constructor prevents any other
    /// instance.
    /// </summary>
    public static GameManager Instance()
    {
        if (instance == null)
        {
            instance = new GameManager();
        }
        return instance;
    }

    private GameManager()
    {
        GAME_PATH = Application.persistentDataPath + "/game.json";
        GAMEJM_PATH = Application.persistentDataPath + "/gamejm.txt";
        GAMETIME_Path = Application.persistentDataPath + "/gametime.txt";
    }

    /// <summary>
    /// getBuildVo and getStaffVo search linearly and return the first match or null. Several
    /// methods below use the result without a null check, so they expect the id to be present.
    /// </summary>
    public G_BuildVo getBuildVo(int buildId)
    {
        for (int i = 0; i < buildAry.Count; i++)
        {
            if (buildAry[i].buildingVo.ID == buildId)
            {
                return buildAry[i];
            }
        }
        return null;
    }

    public G_StaffVo getStaffVo(int staffId)
    {
        for (int i = 0; i < staffAry.Count; i++)
        {
            if (staffAry[i].staffVo.ID == staffId)
            {
                return staffAry[i];
            }
        }
        return null;
    }

    //buildId=-1全部；选择员工时(selList)排除其他位置的员工，掉落位置只要宝藏员工
    public List<G_StaffVo> getStaffVoAry(int buildId, List<int> selList = null, bool isDiaoluo = false)
    {
        // Without selList, the result is every staff member when buildId is -1, otherwise the
        // staff belonging to buildId. With selList, staff already in selList are dropped; the rest
        // must be drop staff (belong_drop 1) when isDiaoluo is true, or non-drop staff belonging
        // to buildId. For example, buildId 2 with selList {5} excludes staff 5 even if it belongs
        // to building 2. With selList, -1 matches only staff whose first belong entry is "0".
        List<G_StaffVo> ary = new List<G_StaffVo>();
        for (int i = 0; i < staffAry.Count; i++)
        {
            StaffVo vo = staffAry[i].staffVo;
            if (selList == null ? buildId == -1 || isBelong(vo, buildId)
                : !selList.Contains(vo.ID) && (isDiaoluo ? vo.belong_drop == 1 : vo.belong_drop != 1 && isBelong(vo, buildId)))
            {
                ary.Add(staffAry[i]);
            }
        }
        return ary;
    }

    private bool isBelong(StaffVo vo, int buildId)
    {
        // A first entry of "0" means every building; otherwise the id must appear among the
        // strings, so belong {"1","3"} matches 1 and 3 but not 2.
        return vo.belong[0] == "0" || Array.IndexOf(vo.belong, buildId.ToString()) != -1;
    }

    public void addStaff(StaffVo staffVo, int skillNum)
    {
        G_StaffVo gsVo = new G_StaffVo();
        gsVo.staffVo = staffVo;
        gsVo.reset();
        gsVo.addSkillNum(skillNum);
        staffAry.Add(gsVo);
    }

    public int getCustomerNum(int buildId)
    {
        int num = 0;
        for (int i = 0; i < customerAry.Count; i++)
        {
            if (customerAry[i].buildId == buildId)
            {
                num++;
            }
        }
        return num;
    }

    //顾客进入建筑(调用前已确认有空位)：商店占一个服务位并按到达顺序排队，战斗建筑占一个巡逻点，从左或右入口走向它
    public void enterBuild(long customerId, int buildId, int xqIndex)
    {
        // Expects customerId to exist in customerAry, because vo is used below without a null
        // check.
        G_CustomerVo vo = null;
        for (int i = 0; i < customerAry.Count; i++)
        {
            if (customerAry[i].customerId == customerId)
            {
                vo = customerAry[i];
                break;
            }
        }
        G_BuildVo buildVo = getBuildVo(buildId);
        Point start;
        if (buildId >= GameType.battle_scene)
        {
            // The first zero in guaiPosAry is the free patrol slot. Even slots enter from the left
            // and odd slots from the right, with rows going down in pairs. For example, index 3
            // uses the right entrance (4,0) and targets (4*0.4, 2-1) = (1.6, 1).
            int index = Array.IndexOf(buildVo.guaiPosAry, 0L);
            buildVo.guaiPosAry[index] = customerId;
            vo.battleDirt = index % 2 == 0 ? "left" : "right";
            start = index % 2 == 0 ? battleLeftPos : battleRightPos;
            vo.targetPoint = new Point(start.x * 0.4f, 2 - index / 2);
            // Clears fight progress so nothing carries over from the customer's previous building.
            vo.isStartBattle = 0;
            vo.targetMonsterId = 0;
            vo.isAttack = false;
            vo.atkTime = 0;
        }
        else
        {
            List<CustomerPosVo> posAry = buildVo.customerPosVoAry;
            // Finds the smallest posIndex no entry holds: each hit bumps place and restarts the
            // scan, because i = -1 becomes 0 after the increment. Taken indexes {0,2,1} lead place
            // from 0 to 1 to 2 to 3, ending at 3, while {1} gives 0. Freed entries (-1) never
            // match.
            int place = 0;
            for (int i = 0; i < posAry.Count; i++)
            {
                if (posAry[i].posIndex == place)
                {
                    place++;
                    i = -1;//位置被占，从头再找下一个
                }
            }
            // youxianji becomes one more than the highest value on any entry, freed ones included,
            // so the newcomer queues after everyone; for example {0,3} gives 4, and an empty list
            // gives 0. An entry that already holds this customer is reused first, then the first
            // freed entry, and a new entry is appended only when neither exists.
            long youxianji = 0;
            CustomerPosVo posVo = null;
            CustomerPosVo freeVo = null;
            for (int i = 0; i < posAry.Count; i++)
            {
                youxianji = Math.Max(youxianji, posAry[i].youxianji + 1);
                if (posVo == null && posAry[i].customerVo == vo)
                {
                    posVo = posAry[i];
                }
                if (freeVo == null && posAry[i].posIndex == -1)
                {
                    freeVo = posAry[i];
                }
            }
            if (posVo == null)
            {
                posVo = freeVo;
            }
            if (posVo == null)
            {
                posVo = new CustomerPosVo();
                posAry.Add(posVo);
            }
            posVo.posIndex = place;
            posVo.customerVo = vo;
            posVo.youxianji = youxianji;
            start = shopLeavePos;
            // Shop slots line up along x from -2, so slot 0 is (-2,0) and slot 3 is (1,0); the
            // walk starts at the shop door (0,-4).
            vo.targetPoint = new Point(place - 2, 0);
            vo.isReach = 0;
            vo.isOpear = false;
            vo.outTime = 0;
            vo.buyTime = 0;
        }
        vo.buildId = buildId;
        vo.xqIndex = xqIndex;
        vo.buildPos = new Point(start.x, start.y);
        // Heading from the entrance to the target in radians. For example, from the door (0,-4) to
        // slot 2 at (0,0), Atan2(4, 0) gives π/2.
        vo.battleAngle = Mathf.Atan2(vo.targetPoint.y - start.y, vo.targetPoint.x - start.x);
    }

    //建筑里已生产好、没有顾客在打的怪物
    public G_MonsterVo getNoBattleMonsterVo(int buildId)
    {
        List<G_MonsterVo> monsterAry = getBuildVo(buildId).monsterAry;
        for (int i = 0; i < monsterAry.Count; i++)
        {
            if (isNoBattle(monsterAry[i]))
            {
                return monsterAry[i];
            }
        }
        return null;
    }

    /// <summary>
    /// A monster is free only when its creation has finished and no customer's targetMonsterId
    /// names it; getNoBattleMonsterVo returns the first free monster in list order, or null.
    /// </summary>
    public bool isNoBattle(G_MonsterVo monsterVo)
    {
        if (!monsterVo.isCreateSucc)
        {
            return false;
        }
        for (int i = 0; i < customerAry.Count; i++)
        {
            if (customerAry[i].targetMonsterId == monsterVo.monsterId)
            {
                return false;
            }
        }
        return true;
    }

    //标记的物品卖完后，由同一员工技能重新生产（扣生产费用）
    public void createBj(G_BuildVo buildVo, G_ItemVo itemVo)
    {
        // Only items with mark 1 whose staff is still assigned here are reproduced. The cost is
        // paid inside getBjSkillVo before the copy is added, and the copy keeps the mark so it
        // repeats after its own sale.
        G_SkillVo skillVo = getBjSkillVo(buildVo, itemVo.bj, itemVo.staffId, itemVo.staffSkillId);
        if (skillVo != null)
        {
            G_ItemVo vo = G_ItemVo.createItem(skillVo, itemVo.staffId, buildVo.buildingVo.ID);
            vo.bj = 1;
            buildVo.itemAry.Add(vo);
        }
    }

    public void createMonsterBj(G_BuildVo buildVo, G_MonsterVo monsterVo)
    {
        G_SkillVo skillVo = getBjSkillVo(buildVo, monsterVo.bj, monsterVo.staffId, monsterVo.staffSkillId);
        if (skillVo != null)
        {
            G_MonsterVo vo = G_MonsterVo.createItem(skillVo, monsterVo.staffId, buildVo.buildingVo.ID);
            vo.bj = 1;
            buildVo.monsterAry.Add(vo);
        }
    }

    /// <summary>
    /// Returns null without charging when the mark is not 1, the staff has left staffIdAry, the
    /// staff lacks the skill, or gold is short. Otherwise it deducts use_cost and returns the
    /// skill. The staff id must exist, because getStaffVo's result is used directly.
    /// </summary>
    private G_SkillVo getBjSkillVo(G_BuildVo buildVo, int bj, int staffId, int skillId)
    {
        if (bj != 1 || Array.IndexOf(buildVo.staffIdAry, staffId) == -1)
        {
            return null;
        }
        G_SkillVo skillVo = null;
        List<G_SkillVo> skillAry = getStaffVo(staffId).skillAry;
        for (int i = 0; i < skillAry.Count; i++)
        {
            if (skillAry[i].skillVo.ID == skillId)
            {
                skillVo = skillAry[i];
                break;
            }
        }
        if (skillVo == null || parkVo.getGold() < skillVo.skillVo.use_cost)
        {
            return null;
        }
        parkVo.reduceGold(skillVo.skillVo.use_cost);
        return skillVo;
    }

    //计算特技：在岗员工的进货、贩卖、生产技能和被动特技（进货类：额外生产物品）
    public void staffTeSkill()
    {
        // All four maps are rebuilt from scratch on every call, so staff who have been removed
        // stop contributing.
        staffBuySp.Clear();
        staffSale.Clear();
        staffShengchanSp.Clear();
        extraShengchan.Clear();
        for (int i = 0; i < buildAry.Count; i++)
        {
            int buildId = buildAry[i].buildingVo.ID;
            int buy = 0, sale = 0, produce = 0;
            for (int j = 0; j < buildAry[i].staffIdAry.Length; j++)
            {
                // A slot id with no matching staff gives null and is skipped.
                G_StaffVo staffVo = getStaffVo(buildAry[i].staffIdAry[j]);
                if (staffVo == null)
                {
                    continue;
                }
                // One strength value per staff member, from quality and level, feeds each of that
                // member's skill calculations.
                int qh = configManager.getStaffSkillQH(staffVo.staffVo.quality, staffVo.levelVo.level);
                foreach (G_SkillVo skillVo in staffVo.skillAry)
                {
                    if (skillVo.skillVo.skill_type == SkillType.type_2)
                    {
                        buy += skillVo.getBuySpeed(qh);
                    }
                    else if (skillVo.skillVo.skill_type == SkillType.type_3)
                    {
                        sale += skillVo.getSalePrice(qh);
                    }
                    else if (skillVo.skillVo.skill_type == SkillType.type_4)
                    {
                        produce += skillVo.getProduceSpeed(qh);
                    }
                }
                // A type_1 passive adds items, with type_para holding the item id and then the
                // count. Counts are keyed by item and summed over all staff in all buildings, so
                // two staff each with (5, 2) give extraShengchan[5] = 4.
                Business_skillVo teVo = configManager.getBusinessSkillVo(staffVo.staffVo.passive_skill);
                if (teVo != null && teVo.skill_type == SkillType.type_1)
                {
                    int itemId = int.Parse(teVo.type_para[0]);
                    extraShengchan[itemId] = (extraShengchan.ContainsKey(itemId) ? extraShengchan[itemId] : 0) + int.Parse(teVo.type_para[1]);
                }
            }
            if (buy > 0)
            {
                // Buying speed is stored as the remaining percentage: skills totalling 30 store
                // 70.
                staffBuySp[buildId] = 100 - buy;
            }
            if (sale > 0)
            {
                staffSale[buildId] = sale;
            }
            if (produce > 0)
            {
                staffShengchanSp[buildId] = produce;
            }
        }
    }

    //建筑特技：等级解锁的缩短5%生产时间，已开启的特殊技能(生产速度、怪物攻击、战斗后附加需求)
    public void teSkillHandle()
    {
        shengchanSp.Clear();
        monsterAddAtk.Clear();
        deBuffMap.Clear();
        for (int i = 0; i < buildAry.Count; i++)
        {
            G_BuildVo buildVo = buildAry[i];
            int buildId = buildVo.buildingVo.ID;
            // The level's unlock array gives counts: each unlock_3 adds 5 percent, and unlock_4
            // raises how many of the configured special skills are active. For example, unlock_3 =
            // 2 plus one active type_4 skill with para 10 gives shengchanSp 20.
            int[] unlockAry = configManager.getUnlockAry(buildVo.levelVo.build_level);
            int sp = unlockAry[GameType.unlock_3] * 5;
            List<Business_skillVo> teAry = configManager.getTeSkillVoAry(buildId);
            // Only the first speical_num + unlock_4 entries of teAry, in config order, take
            // effect.
            for (int j = 0; j < teAry.Count && j < buildVo.specialSkillVo.speical_num + unlockAry[GameType.unlock_4]; j++)
            {
                int val = int.Parse(teAry[j].type_para[0]);
                if (teAry[j].skill_type == SkillType.type_4)
                {
                    sp += val;
                }
                else if (teAry[j].skill_type == SkillType.type_5)
                {
                    monsterAddAtk[buildId] = (monsterAddAtk.ContainsKey(buildId) ? monsterAddAtk[buildId] : 0) + val;
                }
                else if (teAry[j].skill_type == SkillType.type_9)//(需求类型，几率)
                {
                    // Stored as type_para[1], then "_", then type_para[0], so para {30, 2} gives
                    // "2_30". A later type_9 entry for the same building replaces an earlier one.
                    deBuffMap[buildId] = teAry[j].type_para[1] + "_" + val;
                }
            }
            if (sp > 0)
            {
                shengchanSp[buildId] = sp;
            }
        }
    }

    //给顾客加一个需求(2血量，3法力...)，已有同类需求或没有能满足的物品时不加
    public static bool addXQ(G_CustomerVo customerVo, int xqType, UnityAction callback = null)
    {
        // Returns false, and skips the callback, when the customer already needs this type, no
        // item fits (getItemVo gives null) or no slot is empty. The slot search starts after
        // xqIndex and falls back to the first null from the start. For example, with slots [A,
        // null, B, null], xqIndex 1 picks 3, and xqIndex 3 finds nothing ahead and picks 1.
        Customer_needVo needVo = Instance().configManager.getNeedVo(xqType);
        XQVo[] ary = customerVo.xqVoAry;
        for (int i = 0; i < ary.Length; i++)
        {
            if (ary[i] != null && ary[i].type == xqType)
            {
                return false;
            }
        }
        ItemVo itemVo = ConfigManager.getItemVo(customerVo, needVo);
        int index = -1;
        for (int i = customerVo.xqIndex + 1; i < ary.Length; i++)
        {
            if (ary[i] == null)
            {
                index = i;
                break;
            }
        }
        if (index == -1)
        {
            index = Array.IndexOf(ary, null);
        }
        if (itemVo == null || index == -1)
        {
            return false;
        }
        XQVo vo = new XQVo();
        vo.type = xqType;
        vo.icon = typeToIcon[xqType];
        vo.jzId = needVo.need_building;
        vo.num = 1;
        vo.targetId = itemVo.ID;
        ary[index] = vo;
        if (callback != null)
        {
            callback();
        }
        return true;
    }

    //按建筑造价换算配置的金币和声望(造价1000为基准)
    public static int getRealGold(int gold, int buildCost)
    {
        // The product is computed in long before dividing, then truncated. For example, gold 250
        // at cost 3500 gives 875, and at cost 1999 gives 499750/1000 = 499.
        return (int)((long)gold * buildCost / 1000);
    }

    /// <summary>
    /// Experience uses the same scaling as gold.
    /// </summary>
    public static int getRealExp(int exp, int buildCost)
    {
        return getRealGold(exp, buildCost);
    }
}
