/// <summary>
/// Holds the player's park state, such as stamina, level and exp, gold, diamonds, sound flags,
/// timers and counters, and copies it into a SaveParkVo for saving. Gold is private and changes
/// only through the get, set, add and reduce methods. Add and reduce take int amounts and apply
/// them to the long total with no clamping, so reduceGold can take gold below zero unless the
/// caller checks first, as ShopView.createItem does. tl_max, fc and gk_max are not copied by
/// getSaveParkVo.
/// </summary>
public class ParkVo
{
    public int tl_max = 4;
    public int tl_num = 4;
    public int tl_time;

    public long onlyId = 1;

    public int curLv = 1;
    public long exp;
    private long gold;
    public int zuan;
    public string[] moveScaleAry = new string[3];
    public int freeTaskChange_time;
    public int yinyue = 1;
    public int yinxiao = 1;
    public int fuhaoMust = 1;
    public int lvDHComplete;
    public int shuiBXId;
    public int shuiBXTime;
    public int mfBxCount;
    public int openTime3;
    public int buyZuanNum;
    public int zuobiNum;
    //当前等级的标准差和顾客上限
    public int fc;
    public int gk_max;

    public long getGold()
    {
        return gold;
    }

    public void setGold(long gold)
    {
        this.gold = gold;
    }

    public void addGold(int gold)
    {
        this.gold += gold;
    }

    public void reduceGold(int gold)
    {
        this.gold -= gold;
    }

    //升级由GameView处理
    public void addExp(int exp)
    {
        this.exp += exp;
    }

    public SaveParkVo getSaveParkVo()
    {
        return new SaveParkVo()
        {
            tl_num = tl_num,
            tl_time = tl_time,
            onlyId = onlyId,
            curLv = curLv,
            exp = exp,
            gold = gold,
            zuan = zuan,
            moveScaleAry = moveScaleAry,
            freeTaskChange_time = freeTaskChange_time,
            yinyue = yinyue,
            yinxiao = yinxiao,
            fuhaoMust = fuhaoMust,
            lvDHComplete = lvDHComplete,
            shuiBXId = shuiBXId,
            shuiBXTime = shuiBXTime,
            mfBxCount = mfBxCount,
            openTime3 = openTime3,
            buyZuanNum = buyZuanNum,
            zuobiNum = zuobiNum
        };
    }
}
