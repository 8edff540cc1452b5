/**激励广告类型*/
public class ADType
{
    public const string type_enter1 = "type_enter1";//进入游戏
    public const string type_enter2 = "type_enter2";//切回游戏
    public const string type_jn = "type_jn";//重置技能
    public const string type_tl = "type_tl";//体力
    public const string type_zs = "type_zs";//钻石
}
