/// <summary>
/// Pairs a business skill with its level record. The speed and price getters add twice qh, and
/// getMinMax raises the item level floor by qh.
/// </summary>
public class G_SkillVo  {
    public Business_skillVo skillVo;
    public Business_skill_levelVo levelVo;
    public int getBuySpeed( int qh)
    {
        //进货(速度，熟练度)
        return levelVo.buy_speed + qh * 2;
    }

    public int getProduceSpeed( int qh)
    {
        //生产(速度，熟练度)  
        return levelVo.produce_speed + qh * 2;
    }

    public int getSalePrice(int qh)
    {
        //贩売（价格，熟练度）
        return levelVo.sale_price + qh * 2; 
    }

    public int[] getMinMax( int qh)
    {
        int[] minMax = new int[2];
        // The floor is capped at the maximum: a range of 1 to 5 with qh 6 gives [5, 5].
        int min = levelVo.item_lv_min + qh;
        if (min < levelVo.item_lv_max)
        {
            minMax[0] = min;
        }
        else
        {
            minMax[0] = levelVo.item_lv_max;
        }
        minMax[1] = levelVo.item_lv_max;
        return minMax;
    }
}
