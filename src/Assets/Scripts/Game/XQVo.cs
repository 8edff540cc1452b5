//顾客的需求
public class XQVo
{
    /// <summary>
    /// Until assigned, the ints stay zero and jzId stays null.
    /// </summary>
    public int type;
    public int icon;
    public string[] jzId;
    public int num;
    public int targetId;
}
