/// <summary>
/// Parameters a BaseScene receives through setParam and later passes to initParam and disableParam.
/// </summary>
public class ParamVo
{
    public string name;
    public int paramInt;
    public string paramStr;
}
