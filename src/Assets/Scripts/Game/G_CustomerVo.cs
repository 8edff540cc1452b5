/*
 * Holds one customer's live state: config and level records, position, carried items, the need
 * list xqVoAry, and adventure and battle counters. getSaveCustomerVo and parse carry only
 * identity, position, gold, hp, level, needs and items to and from SaveCustomerVo. The timers,
 * targets and state fields are not saved. eatHp and eatMagic consume a carried item whose business
 * skill restores hp or fl when those run low.
 */
using System.Collections.Generic;

public class G_CustomerVo {
    public long customerId;//顾客自增ID
    public int buildId;
    public CustomerVo customerVo;
    public Customer_levelVo levelVo;
    public Point pos = new Point();
    public int gold;
    public int hp;//新
    public int fl;

    public List<G_ItemVo> itemAry = new List<G_ItemVo>();
    public XQVo[] xqVoAry;

    // 冒险 START

    public int buyTotalTime = 3;
    public int buyTime;

    public int outTotalTime = 10; //总待机时间秒
    public int outTime;//总待机时间秒
    public int xqIndex;//做到第几个需求

    public int isStartBattle;//出去是否开战

    public Point targetPoint; // 目标地(包含几个顾客呆在这个点上) 可能是建筑，顾客，怪物的位置
    public int targetId;//目标点ID
    public Point enemyPoint;// 怪物位置
    public float battleAngle;
    public string battleDirt;

    public long targetMonsterId;//目标怪物id，自增id
    public int atkTotalTime = 2;//攻击时间
    public int atkTime;//攻击冷却时间
    public int isReach; // 1.到达终点 2. 到达建筑烹饪门口  3.到达生产台前  4.初始化怪物位置 5.攻击怪物 6.离开

    public Point buildPos = new Point();

    public bool isOpear; //是否己操作过了
    public bool isReadLeave;//是否真正离去结束

    public bool isJianZhanlip;
    // 冒险 END

    public int state;// 1.正在冒险2.正在偷盗3.被抓了4.正在交易购买物品5.逃跑

    public string curWQId;//偷怪是选择的武器
    public bool isAttack;

    public bool isMan;
    public int gktype;//种族 2.怪物 3.人 0.先攻击怪物 1.先进入建筑



    public int jiaomaiNum;// 购买加速次数


    /// <summary>
    /// Resets only the buy, idle and need-progress counters; targets, state and battle fields keep
    /// their values.
    /// </summary>
    public void clearData()
    {
        buyTime = 0;
        outTime = 0;
        xqIndex = 0;
    }

    /// <summary>
    /// Uses the buildId parameter, which hides the field of the same name. staffBuySp is a
    /// percentage of buyTotalTime, floored at 1. With buyTotalTime 3 and a value of 50, 150 / 100 =
    /// 1; with 20, 60 / 100 = 0, which is raised to 1.
    /// </summary>
    public int getBuySp(int buildId)
    {
        if (GameManager.staffBuySp.ContainsKey(buildId))
        {
            int tmpTime = buyTotalTime * GameManager.staffBuySp[buildId] / 100;
            tmpTime = tmpTime < 1 ? 1 : tmpTime;
            return tmpTime;
        }

        return buyTotalTime;
    }

    public SaveCustomerVo getSaveCustomerVo()
    {
        SaveCustomerVo customerVo = new SaveCustomerVo();
        customerVo.customerId = customerId;
        customerVo.buildId = buildId;

        customerVo.pos.x = pos.x;
        customerVo.pos.y = pos.y;
        customerVo.id = this.customerVo.ID;
        customerVo.gold = gold;
        customerVo.hp = hp;
        customerVo.lv = levelVo.level;
        // The need array is shared with the save record, not copied.
        customerVo.xqVoAry = xqVoAry;

        for (int i = 0; i < itemAry.Count; i++)
        {
            customerVo.itemVoAry.Add(itemAry[i].getSaveItemVo());
        }

        return customerVo;
    }

    public static G_CustomerVo parse(SaveCustomerVo vo)
    {
        ConfigManager config = GameManager.Instance().configManager;
        G_CustomerVo customerVo = new G_CustomerVo();
        customerVo.customerId = vo.customerId;
        customerVo.buildId = vo.buildId;
        customerVo.customerVo = config.getCustomerVo(vo.id);
        customerVo.pos = vo.pos;
        customerVo.levelVo = config.getCustomerLvVo(vo.lv);
        customerVo.hp = vo.hp;
        customerVo.gold = vo.gold;
        customerVo.xqVoAry = vo.xqVoAry;
        for (int i = 0; i < vo.itemVoAry.Count; i++)
        {
            customerVo.itemAry.Add(G_ItemVo.parse(vo.itemVoAry[i]));
        }

        return customerVo;
    }

    /// <summary>
    /// Scans each carried item's business skills for type_28, whose first parameter is a percentage
    /// of max hp. Example: levelVo.hp 200 and parameter 30 give a threshold of 60. At hp 50, hp is
    /// refilled to 200, the item is removed, and a type_27 task is reported with the item's
    /// bind_need_id.
    /// </summary>
    public void eatHp()
    {
        for (int i = 0; i < itemAry.Count; i++)
        {
            G_ItemVo itemVo = itemAry[i];
            List<Business_skillVo> skillVoAry = itemVo.getSkillVo();
            for (int j = 0; j < skillVoAry.Count; j++)
            {
                if(skillVoAry[j].skill_type == SkillType.type_28)
                {
                    if (hp <= levelVo.hp * int.Parse(skillVoAry[j].type_para[0]) / 100)
                    {
                        hp = levelVo.hp;
                        itemAry.RemoveAt(i);
                        TaskTool.doTeTask(TaskType.type_27, 1, itemVo.itemVo.bind_need_id, 0);
                        break;
                    }

                }

            }


        }
    }

    /// <summary>
    /// Works like eatHp for type_29 or type_30, but the trigger is fl at or below 0 and the refill
    /// is a flat 100. Because fl is then positive, at most one item is consumed per call.
    /// </summary>
    public void eatMagic()
    {
        for (int i = 0; i < itemAry.Count; i++)
        {
            G_ItemVo itemVo = itemAry[i];
            List<Business_skillVo> skillVoAry = itemVo.getSkillVo();
            for (int j = 0; j < skillVoAry.Count; j++)
            {
                if (skillVoAry[j].skill_type == SkillType.type_29 || skillVoAry[j].skill_type == SkillType.type_30)
                {
                    if (fl <= 0)
                    {
                        fl = 100;
                        itemAry.RemoveAt(i);
                        TaskTool.doTeTask(TaskType.type_27, 1, itemVo.itemVo.bind_need_id, 0);
                        break;
                    }

                }

            }


        }
    }

    //魔力耗尽时喝掉带着的魔力药，喝了就去掉这个图标的需求
    public void eatMagic(int icon)
    {
        // Needs are cleared only when fl was empty before and a potion actually refilled it;
        // otherwise the loop does not run. When it does run, xqVoAry must be non-null, and every
        // entry with the given icon is set to null.
        bool isEmpty = fl <= 0;
        eatMagic();
        for (int i = 0; isEmpty && fl > 0 && i < xqVoAry.Length; i++)
        {
            if (xqVoAry[i] != null && xqVoAry[i].icon == icon)
            {
                xqVoAry[i] = null;
            }
        }
    }

}
