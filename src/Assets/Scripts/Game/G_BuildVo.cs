/*
 * Holds the live state of one building: its config records for level, customer seats, staff seats,
 * shelves, special skill and spoils, plus its items, monsters and dlAry entries. getSaveBuildVo
 * flattens this into a SaveBuildVo by keeping only each config record's level or ID and converting
 * the kept items and monsters through their own getSaveItemVo. getMonsterVo and clearCustomerPos
 * are linear lookups over monsterAry and customerPosVoAry.
 */
using System.Collections.Generic;


public class G_BuildVo  {
    public BuildingVo buildingVo;
    public Building_levelVo levelVo;
    public Customer_seatVo customerSeatVo;
    public Staff_seatVo staffSeatVo;
    public ShelvesVo huojiaVo;
    public Special_skillVo specialSkillVo;
    public SpoilsVo spoilsVo;

    public int exp;
    public int dlStaffId;//代理店员

    public List<G_ItemVo> itemAry = new List<G_ItemVo>();
    public List<G_MonsterVo> monsterAry = new List<G_MonsterVo>();
    /// <summary>
    /// The save record receives this same array, not a copy.
    /// </summary>
    public int[] staffIdAry = new int[4];
    public int jiaomaiTime;
    public List<G_ItemVo> dlAry = new List<G_ItemVo>();
    public int[] unlockAry;

    public long[] guaiPosAry = new long[10];//怪物巡逻点
    public int isSuo;//是否加锁

    public List<CustomerPosVo> customerPosVoAry = new List<CustomerPosVo>();
    /// <summary>
    /// Each config record must be non-null, since each one is dereferenced for its level or ID.
    /// customerPosVoAry, guaiPosAry and unlockAry are not written to the save record.
    /// </summary>
    public SaveBuildVo getSaveBuildVo()
    {
        SaveBuildVo saveBuildVo = new SaveBuildVo();
        saveBuildVo.id = buildingVo.ID;
        saveBuildVo.lv = levelVo.build_level;
        saveBuildVo.customerLv = customerSeatVo.customer_seat_lv;
        saveBuildVo.huojiaLv = huojiaVo.shelves_lv;
        saveBuildVo.staffLv = staffSeatVo.staff_seat_lv;
        saveBuildVo.specialSkillLv = specialSkillVo.special_skill_lv;
        saveBuildVo.spoilsLv = spoilsVo.spoils_lv;

        saveBuildVo.exp = exp;
        saveBuildVo.dlStaffId = dlStaffId;

        saveBuildVo.staffIdAry = staffIdAry;

        // Items are kept when finished (isCreateSucc) or extra (bj == 1). Monsters below follow
        // the same rule, while dlAry entries are kept only when finished.
        for (int i = 0; i < itemAry.Count; i++)
        {
            if (itemAry[i].isCreateSucc)
            {
                saveBuildVo.itemVoAry.Add(itemAry[i].getSaveItemVo());
            }
            else if (itemAry[i].bj == 1)
            {
                saveBuildVo.itemVoAry.Add(itemAry[i].getSaveItemVo());
            }
        }

        for (int i = 0; i < monsterAry.Count; i++)
        {
            if (monsterAry[i].isCreateSucc)
            {
                saveBuildVo.monsterVoAry.Add(monsterAry[i].getSaveItemVo());
            }
            else if (monsterAry[i].bj == 1)
            {
                saveBuildVo.monsterVoAry.Add(monsterAry[i].getSaveItemVo());
            }
        }

        for (int i = 0; i < dlAry.Count; i++)
        {
            if (dlAry[i].isCreateSucc)
            {
                saveBuildVo.dlVoAry.Add(dlAry[i].getSaveItemVo());
            }
        }

        saveBuildVo.jiaomaiTime = jiaomaiTime;

        saveBuildVo.isSuo = isSuo;

        return saveBuildVo;
    }

    /// <summary>
    /// Returns the first monster whose monsterId matches, or null when none does or the list is
    /// empty.
    /// </summary>
    public G_MonsterVo getMonsterVo(long id)
    {
        for (int i = 0; i < monsterAry.Count; i++)
        {
            if(monsterAry[i].monsterId == id) 
            {
                return monsterAry[i];
            }
        }

        return null;
    }

    public void clearCustomerPos(long customerId)
    {
        for (int i = 0; i < customerPosVoAry.Count; i++)
        {
            // Only the first matching entry gets posIndex -1. The entry stays in the list, and an
            // unknown customerId changes nothing.
            if (customerPosVoAry[i].customerVo.customerId == customerId)
            {
                customerPosVoAry[i].posIndex = -1;
                break;
            }
        }

    }

}
