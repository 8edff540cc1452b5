/*
 * Holds one produced or stocked item: its config and level records, quantity, remaining time, and
 * the staff and skill that made it. createItem builds a new item from a staff skill. It chooses
 * the item, rolls a level within the skill's range, and cuts the production time by building and
 * staff speed bonuses. getSaveItemVo and parse convert to and from SaveItemVo, and the sale
 * getters read the config prices.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class G_ItemVo  {
    public ItemVo itemVo;
    public Item_levelVo levelVo;
    public int num;
    public int time;
    public bool isCreateSucc;
    public int staffId;
    public int staffSkillId;
    public int bj; //额外加的

    public int totalTime;// 物品总时长

    /// <summary>
    /// Only type_1 and type_19 choose an item. For any other type, or when the type_19 roll falls
    /// past every weight, itemId and itemNum stay 0 and item 0 is looked up.
    /// </summary>
    public static G_ItemVo createItem(G_SkillVo vo, int staffId, int buildId)
    {
        ConfigManager config = GameManager.Instance().configManager;
        int itemId = 0;
        int itemNum = 0;
        //1.生产物品才预生成，2.进货才预生成）
        if (vo.skillVo.skill_type == SkillType.type_1)
        {
             itemId = int.Parse(vo.skillVo.type_para[0]);//进货（物品ID，数量）
             itemNum = int.Parse(vo.skillVo.type_para[1]);
        } 
        else if (vo.skillVo.skill_type == SkillType.type_19)
        {
            //随机生产物品（物品ID，1个，10%，物品ID，1个，90%）
            int random = UnityEngine.Random.Range(0, 100);
            int r = 0;
            // Parameters come in triples of item ID, count and percent weight, and the first
            // triple whose running weight exceeds the roll is chosen. With {A,1,10,B,1,90}, a roll
            // of 7 picks A and a roll of 42 picks B.
            for (int i = 0; i < vo.skillVo.type_para.Length;i+=3)
            {
                r += int.Parse(vo.skillVo.type_para[i+2]);
                if (random < r)
                {
                     itemId = int.Parse(vo.skillVo.type_para[i]);
                     itemNum = int.Parse(vo.skillVo.type_para[i+1]);
                    break;
                }
            }
        }

        G_ItemVo itemVo = new G_ItemVo();
        itemVo.itemVo = config.getItemVo(itemId);
        G_StaffVo staffVo = GameManager.Instance().getStaffVo(staffId);
        int qh = GameManager.Instance().configManager.getStaffSkillQH(staffVo.staffVo.quality, staffVo.levelVo.level);
        int[] minMax = vo.getMinMax(qh);
        // Random.Range with int arguments excludes its maximum, so the + 1 makes item_lv_max
        // reachable.
        int level = UnityEngine.Random.Range(minMax[0], minMax[1] + 1);
        itemVo.levelVo = config.getItemLvVo(level);
        itemVo.num = itemNum;

        if (GameManager.extraShengchan.ContainsKey(itemVo.itemVo.ID))
        {
            itemVo.num += GameManager.extraShengchan[itemVo.itemVo.ID];
        }

        if (GameManager.shengchanSp.ContainsKey(buildId) && GameManager.staffShengchanSp.ContainsKey(buildId))
        {
            // Both percent cuts multiply: made_timer 60 with 20 and 50 gives 60 * 80 * 50 / 10000
            // = 24. The reduced branches floor the time at 1.
            itemVo.time = itemVo.levelVo.made_timer * (100 - GameManager.shengchanSp[buildId]) * (100 - GameManager.staffShengchanSp[buildId]) / 10000;
            itemVo.time =itemVo.time < 1 ? 1 :itemVo.time;
        }
        else if (GameManager.staffShengchanSp.ContainsKey(buildId))
        {
            itemVo.time = itemVo.levelVo.made_timer * ( 100 - GameManager.staffShengchanSp[buildId]) / 100;
            itemVo.time = itemVo.time < 1 ? 1 : itemVo.time;
        }
        else if (GameManager.shengchanSp.ContainsKey(buildId))
        {
            itemVo.time = itemVo.levelVo.made_timer * (100 - GameManager.shengchanSp[buildId]) /100;
            itemVo.time = itemVo.time < 1 ? 1 : itemVo.time;
        }
        else
        {
            itemVo.time = itemVo.levelVo.made_timer;
        }
        itemVo.totalTime = itemVo.time;
        itemVo.staffId = staffId;
        itemVo.staffSkillId = vo.skillVo.ID;
        return itemVo;
    }

    public SaveItemVo getSaveItemVo()
    {
        SaveItemVo saveItemVo = new SaveItemVo();
        // isCreateSucc and totalTime are not saved. parse rebuilds isCreateSucc from a time of 0
        // and leaves totalTime at 0.
        saveItemVo.id = this.itemVo.ID;
        saveItemVo.lv = this.levelVo.item_level;
        saveItemVo.num = this.num;
        saveItemVo.time = this.time;
        saveItemVo.staffId = this.staffId;
        saveItemVo.staffSkillId = this.staffSkillId;
        saveItemVo.bj = this.bj;
        return saveItemVo;
    }

    public static G_ItemVo parse(SaveItemVo vo)
    {
        ConfigManager config = GameManager.Instance().configManager;
        G_ItemVo itemVo = new G_ItemVo();
        itemVo.itemVo = config.getItemVo(vo.id);
        itemVo.levelVo = config.getItemLvVo(vo.lv);
        itemVo.num = vo.num;
        itemVo.time = vo.time;

        if(itemVo.time == 0)
        {
            itemVo.isCreateSucc = true;
        }
        itemVo.staffId = vo.staffId;
        itemVo.staffSkillId = vo.staffSkillId;
        itemVo.bj = vo.bj;
        return itemVo;
    }

    public List<Business_skillVo> getSkillVo()
    {
        List<Business_skillVo> list = new List<Business_skillVo>();
        for (int i = 0; i < itemVo.item_effect.Length; i++)
        {
            // An entry of "0" is skipped; every other entry must parse as an int business skill
            // ID.
            if(itemVo.item_effect[i] != "0")
            {
                Business_skillVo businessSkillVo = GameManager.Instance().configManager.getBusinessSkillVo(int.Parse(itemVo.item_effect[i]));
                list.Add(businessSkillVo);
            }
        }

        return list;
    }

    /// <summary>
    /// 直接卖钱多少
    /// </summary>
    /// <returns></returns>
    public int getSaleGold(int buildId , int buildCost)
    {
        // Integer division by 20 after multiplying the two prices, so 40 and 15 give 30. The
        // staffSale value is a flat bonus added on top.
        int tmpGold = (levelVo.item_sale_price*itemVo.base_sale_price)/20;
        if (GameManager.staffSale.ContainsKey(buildId))
        {
            return tmpGold + GameManager.staffSale[buildId];
        }

        return tmpGold;
    }

    /// <summary>
    /// 卖出可获得的经验
    /// </summary>
    /// <returns></returns>
    public int getSaleExp()
    {
        return (levelVo.item_sale_exp*itemVo.base_sale_exp)/20;
    }
}
