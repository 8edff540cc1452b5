/**经营技能类型（business_skill.skill_type）*/
public class SkillType
{
    public const int type_1 = 1;//进货（物品ID，数量）
    public const int type_2 = 2;//进货速度
    public const int type_3 = 3;//贩卖价格
    public const int type_4 = 4;//生产速度
    public const int type_5 = 5;//怪物攻击
    public const int type_7 = 7;//叫卖
    public const int type_8 = 8;//生产怪物
    public const int type_9 = 9;//物品附加需求
    public const int type_17 = 17;//种族消费优惠
    public const int type_18 = 18;//性别消费优惠
    public const int type_19 = 19;//随机生产物品
    public const int type_28 = 28;//回复血量
    public const int type_29 = 29;//回复法力
    public const int type_30 = 30;//回复法力
}
