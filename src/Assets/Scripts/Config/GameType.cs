/// <summary>
/// Shared constants: the id threshold for battle buildings, level kinds, the skill types that have
/// levels, and the indexes into the unlock array that GameManager.teSkillHandle reads.
/// </summary>
public class GameType
{
    public const int battle_scene = 9;//建筑id不小于此值的为战斗建筑

    public const int type_playerlv = 1;
    public const int type_buildlv = 2;

    //有技能等级的技能类型
    public static readonly int[] type_skillLimit = new int[] { SkillType.type_1, SkillType.type_2, SkillType.type_3, SkillType.type_4, SkillType.type_8, SkillType.type_19 };

    //建筑升级解锁功能
    public const int unlock_1 = 1;
    public const int unlock_2 = 2;
    public const int unlock_3 = 3;
    public const int unlock_4 = 4;
}
