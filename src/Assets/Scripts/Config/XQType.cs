/**顾客需求类型（customer_need.ID）*/
public class XQType
{
    public const int type_1 = 1;//冒险
    public const int type_3 = 3;//法力
    public const int type_9 = 9;//武器
}
