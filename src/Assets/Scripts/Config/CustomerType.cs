/// <summary>
/// Customer constants: a special customer id, and job and race ids 1 to 4 that index jobAry and
/// raceAry directly, because slot 0 is empty.
/// </summary>
public class CustomerType
{
    public const int fuhao = 999;//富豪的顾客id，也是其形象id

    public const int job_1 = 1;
    public const int job_2 = 2;
    public const int job_3 = 3;
    public const int job_4 = 4;

    public static readonly string[] jobAry = new string[] { "", "战士", "游侠", "法师", "牧师" };
    public static readonly string[] raceAry = new string[] { "", "人类", "精灵", "矮人", "兽人" };
}
