/*
 * Holds one monster produced by a staff skill, with attack, hp, reward exp and a remaining spawn
 * count. createItem rolls the level the same way item production does and derives attack, hp and
 * exp from it. parse recomputes those derived values from the saved level but restores hp and
 * remaining time from the save, so damage taken persists.
 */
using System;
using UnityEngine;

public class G_MonsterVo {
    public long monsterId;
    public MonsterVo itemVo;
    public Item_levelVo levelVo;
    public int atk;
    public int hp;
    public int maxHp;
    public int exp;
    public int num; // 剩余的生成的对象数
    public int time;//耗时
    public bool isCreateSucc; // 是否能生产完成
    public int staffId;
    public int staffSkillId;
    public int bj; //额外加的

    public int atkTotalTime = 2;//攻击时间
    public int atkTime;//攻击冷却时间
    public int state;//0 默认,1 .满血,2.主动,3.被动
    public long targetEnemyId;//目标顾客id


    public static G_MonsterVo createItem(G_SkillVo vo, int staffId, int buildId)
    {
        ConfigManager config = GameManager.Instance().configManager;
        int itemId = int.Parse(vo.skillVo.type_para[0]);
        G_MonsterVo itemVo = new G_MonsterVo();
        itemVo.itemVo = config.getMonsterVo(itemId);
        G_StaffVo staffVo = GameManager.Instance().getStaffVo(staffId);
        int qh = GameManager.Instance().configManager.getStaffSkillQH(staffVo.staffVo.quality, staffVo.levelVo.level);
        int[] minMax = vo.getMinMax(qh);
        int level = UnityEngine.Random.Range(minMax[0], minMax[1]+1);
        itemVo.levelVo = config.getItemLvVo(level);
        // Every new monster starts with 5 remaining and takes the level's made_timer with no speed
        // bonus.
        itemVo.num = 5;
        itemVo.time = itemVo.levelVo.made_timer;
        itemVo.staffId = staffId;
        itemVo.staffSkillId = vo.skillVo.ID;

        // Each level above 1 adds atk_para percent of the base: atk 10, atk_para 50 and level 3
        // give 10 + 10 * 0.5 * 2 = 20, truncated to int. Hp scales the same way and also sets
        // maxHp.
        itemVo.atk = (int)(itemVo.itemVo.atk + itemVo.itemVo.atk * (itemVo.itemVo.atk_para / 100f) * (level - 1));
        itemVo.hp = (int)(itemVo.itemVo.hp + itemVo.itemVo.hp * (itemVo.itemVo.hp_para / 100f) * (level - 1));
        itemVo.maxHp = itemVo.hp;
        itemVo.exp = itemVo.itemVo.reward_exp * itemVo.levelVo.item_sale_price / 20;
        return itemVo;
    }

    public SaveMonsterVo getSaveItemVo()
    {
        SaveMonsterVo saveItemVo = new SaveMonsterVo();
        saveItemVo.monsterId = monsterId;
        // atk and maxHp are not saved because parse recomputes them from the level; isCreateSucc
        // is rebuilt from a time of 0.
        saveItemVo.id = this.itemVo.ID;
        saveItemVo.lv = this.levelVo.item_level;
        saveItemVo.hp = this.hp;
        saveItemVo.num = this.num;
        saveItemVo.time = this.time;
        saveItemVo.staffId = this.staffId;
        saveItemVo.staffSkillId = this.staffSkillId;
        saveItemVo.bj = this.bj;
        return saveItemVo;
    }

    public static G_MonsterVo parse(SaveMonsterVo vo)
    {
        ConfigManager config = GameManager.Instance().configManager;
        G_MonsterVo itemVo = new G_MonsterVo();
        itemVo.monsterId = vo.monsterId;
        itemVo.itemVo = config.getMonsterVo(vo.id);
        itemVo.levelVo = config.getItemLvVo(vo.lv);
        itemVo.atk = (int)(itemVo.itemVo.atk + itemVo.itemVo.atk * (itemVo.itemVo.atk_para / 100f) * (itemVo.levelVo.item_level - 1));
        itemVo.hp = vo.hp;
        itemVo.maxHp = (int)(itemVo.itemVo.hp + itemVo.itemVo.hp * (itemVo.itemVo.hp_para / 100f) * (itemVo.levelVo.item_level - 1));
        itemVo.exp = itemVo.itemVo.reward_exp * itemVo.levelVo.item_sale_price / 20;
        itemVo.num = vo.num;
        itemVo.time = vo.time;
        if (itemVo.time == 0)
        {
            itemVo.isCreateSucc = true;
        }
        itemVo.staffId = vo.staffId;
        itemVo.staffSkillId = vo.staffSkillId;
        itemVo.bj = vo.bj;
        return itemVo;
    }

    /// <summary>
    /// 卖出可获得的经验
    /// </summary>
    /// <returns></returns>
    public int getSaleExp()
    {
        // Uses item_sale_exp, whereas the exp field uses item_sale_price, so the two values can
        // differ.
        return   (levelVo.item_sale_exp * itemVo.reward_exp)/20;
    }
}
