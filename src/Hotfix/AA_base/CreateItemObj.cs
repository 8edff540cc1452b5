/// <summary>
/// Create_Item payload; only skillVo comes from the constructor, and the other fields start at zero
/// or false.
/// </summary>
public class CreateItemObj
{
    public G_SkillVo skillVo;
    public int buildId;
    public int staffId;
    public bool isDiaoluo;
    public int gold;

    public CreateItemObj(G_SkillVo skillVo)
    {
        this.skillVo = skillVo;
    }
}
