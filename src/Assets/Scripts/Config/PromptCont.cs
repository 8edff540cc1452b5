/**提示文字*/
public class PromptCont
{
    /// <summary>
    /// Message texts grouped by case: too little gold, diamonds or skill points; customers, drops,
    /// shelves or monster slots full; task timeout; no mark available; monster in battle; and an
    /// empty shelf.
    /// </summary>
    public const string gold_not = "金币不足";
    public const string zuan_not = "钻石不足";
    public const string skill_not = "技能点不足";
    public const string gk_not = "顾客已满";
    public const string diao_not = "掉落位置已满";
    public const string task_fail = "任务超时，任务失败";
    public const string huojia_not = "货架已满";
    public const string guai_not = "怪物位置已满";
    public const string bj_not = "没有可用的标记";
    public const string guai_battle = "怪物正在战斗";
    public const string item_not = "货架上没有商品";
}
