using System.Collections.Generic;
using System;
public class G_TaskCondVo {
    public TaskCondVo taskCondVo;
    public int state;
    public int num;
    public int total;
    public List<string> xqAry = new List<string>();
    public List<string> jobAry = new List<string>();
    public List<string> raceAry = new List<string>();
    public List<string> monsterAry = new List<string>();
    public List<string> itemAry = new List<string>();
    public List<string> buildAry = new List<string>();

    /// <summary>
    /// The lists are passed by reference, so this object and the save object share them; parse does
    /// the same.
    /// </summary>
    public SaveTaskCondVo getTaskCondVo()
    {
        return new SaveTaskCondVo()
        {
            id = taskCondVo.ID,
            state = state,
            num = num,
            total = total,
            xqAry = xqAry,
            jobAry = jobAry,
            raceAry = raceAry,
            monsterAry = monsterAry,
            itemAry = itemAry,
            buildAry = buildAry
        };
    }

    public static G_TaskCondVo parse(SaveTaskCondVo vo)
    {
        ConfigManager config = GameManager.Instance().configManager;

        return new G_TaskCondVo() { 
            state = vo.state ,
            num = vo.num,
            total = vo.total,
            taskCondVo = config.getTaskCondVo(vo.id),
            xqAry = vo.xqAry,
            jobAry = vo.jobAry,
            raceAry = vo.raceAry,
            monsterAry = vo.monsterAry,
            itemAry = vo.itemAry,
            buildAry = vo.buildAry
        };
    }

    /// <summary>
    /// The total parameter, not the field, fills {1}, and every {1} is replaced. Each entry of
    /// xqAry, jobAry, raceAry, monsterAry, itemAry and buildAry fills the next {2} to {7} token in
    /// turn, so con_des must hold at least one token per entry. A missing token makes IndexOf
    /// return -1 and Substring throw, and only {4} is checked.
    /// </summary>
    public string getDesc(int total)
    {
        GameManager gameManager = GameManager.Instance();
        string tmpDesc = taskCondVo.con_des.Replace("{1}",total+"");

        if(xqAry.Count > 0)
        {
            for (int i = 0; i < xqAry.Count;i++)
            {
                int start = tmpDesc.IndexOf("{2}");
                Customer_needVo needVo = gameManager.configManager.getNeedVo(int.Parse(xqAry[i]));
                // Every token is three characters long, hence start + 3.
                tmpDesc = tmpDesc.Substring(0, start) + needVo.need_name + tmpDesc.Substring(start + 3);
            }
        }

        if (jobAry.Count > 0)
        {
            for (int i = 0; i < jobAry.Count; i++)
            {
                int start = tmpDesc.IndexOf("{3}");

                string ss = CustomerType.jobAry[int.Parse(jobAry[i])];

                tmpDesc = tmpDesc.Substring(0, start) + ss + tmpDesc.Substring(start + 3);
            }
        }

        if (raceAry.Count > 0)
        {
            for (int i = 0; i < raceAry.Count; i++)
            {
                int start = tmpDesc.IndexOf("{4}");
                if (start != -1)
                {
                    string ss = CustomerType.raceAry[int.Parse(raceAry[i])];

                    tmpDesc = tmpDesc.Substring(0, start) + ss + tmpDesc.Substring(start + 3);
                }

            }
        }

        if (monsterAry.Count > 0)
        {
            for (int i = 0; i < monsterAry.Count; i++)
            {
                int start = tmpDesc.IndexOf("{5}");
                MonsterVo monsterVo = gameManager.configManager.getMonsterVo(int.Parse(monsterAry[i]));

                tmpDesc = tmpDesc.Substring(0, start) + monsterVo.monster_name + tmpDesc.Substring(start + 3);
            }
        }

        if (itemAry.Count > 0)
        {
            for (int i = 0; i < itemAry.Count; i++)
            {
                int start = tmpDesc.IndexOf("{6}");
                ItemVo itemVo = gameManager.configManager.getItemVo(int.Parse(itemAry[i]));

                tmpDesc = tmpDesc.Substring(0, start) + itemVo.item_name + tmpDesc.Substring(start + 3);
            }
        }

        if (buildAry.Count > 0)
        {
            for (int i = 0; i < buildAry.Count; i++)
            {
                int start = tmpDesc.IndexOf("{7}");
                BuildingVo buildVo = gameManager.configManager.getBuildingVo(int.Parse(buildAry[i]));

                tmpDesc = tmpDesc.Substring(0, start) + buildVo.build_name + tmpDesc.Substring(start + 3);
            }
        }

        return tmpDesc;
    }

    /// <summary>
    /// Condition 1 fills only {1}, with "(num/total)". When total is 0 the template is returned as
    /// it is, token included. Other conditions always show the progress, even when total is 0.
    /// </summary>
    public string getMainDesc(int num,int total)
    {
        if (taskCondVo.condition == 1)
        {
            if (total != 0)
                return taskCondVo.con_des.Replace("{1}", "(" + num  + "/" + total +")");
            else
                return taskCondVo.con_des;
        }
        string tmpDesc = taskCondVo.con_des.Replace("{1}", "(" + num  + "/" + total +")");
        GameManager gameManager = GameManager.Instance();
        if (xqAry.Count > 0)
        {
            for (int i = 0; i < xqAry.Count; i++)
            {
                int start = tmpDesc.IndexOf("{2}");
                Customer_needVo needVo = gameManager.configManager.getNeedVo(int.Parse(xqAry[i]));
                tmpDesc = tmpDesc.Substring(0, start) + needVo.need_name + tmpDesc.Substring(start + 3);
            }
        }

        if (jobAry.Count > 0)
        {
            for (int i = 0; i < jobAry.Count; i++)
            {
                int start = tmpDesc.IndexOf("{3}");

                string ss = CustomerType.jobAry[int.Parse(jobAry[i])];

                tmpDesc = tmpDesc.Substring(0, start) + ss + tmpDesc.Substring(start + 3);
            }
        }

        if (raceAry.Count > 0)
        {
            for (int i = 0; i < raceAry.Count; i++)
            {
                int start = tmpDesc.IndexOf("{4}");
                if (start != -1)
                {
                    string ss = CustomerType.raceAry[int.Parse(raceAry[i])];

                    tmpDesc = tmpDesc.Substring(0, start) + ss + tmpDesc.Substring(start + 3);
                    
                }

            }
        }

        if (monsterAry.Count > 0)
        {
            for (int i = 0; i < monsterAry.Count; i++)
            {
                int start = tmpDesc.IndexOf("{5}");
                MonsterVo monsterVo = gameManager.configManager.getMonsterVo(int.Parse(monsterAry[i]));

                tmpDesc = tmpDesc.Substring(0, start) + monsterVo.monster_name + tmpDesc.Substring(start + 3);
            }
        }

        if (itemAry.Count > 0)
        {
            for (int i = 0; i < itemAry.Count; i++)
            {
                int start = tmpDesc.IndexOf("{6}");
                ItemVo itemVo = gameManager.configManager.getItemVo(int.Parse(itemAry[i]));

                tmpDesc = tmpDesc.Substring(0, start) + itemVo.item_name + tmpDesc.Substring(start + 3);
            }
        }

        if (buildAry.Count > 0)
        {
            for (int i = 0; i < buildAry.Count; i++)
            {
                int start = tmpDesc.IndexOf("{7}");
                BuildingVo buildVo = gameManager.configManager.getBuildingVo(int.Parse(buildAry[i]));

                tmpDesc = tmpDesc.Substring(0, start) + buildVo.build_name + tmpDesc.Substring(start + 3);
            }
        }

        return tmpDesc;
    }

    /// <summary>
    /// Grows by the level percent per lv and by the hard percent: baseVal 100, level 10, lv 5 and
    /// hard 20 give 100*1.5*1.2 = 180. The float result is truncated.
    /// </summary>
    public int getTotal( int lv, int hard)
    {
        return (int)(taskCondVo.baseVal*(1+taskCondVo.level*1.0f/100*lv)*(1+hard*1.0f/100));
    }
}
