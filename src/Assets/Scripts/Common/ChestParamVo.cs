/*
 * Scene parameters for a chest: gold, an icon and three integer lists, each created empty so
 * callers can add to them at once.
 */
using System.Collections.Generic;

public class ChestParamVo : ParamVo
{
    public int gold;
    public int icon;
    public List<int> newStaffAry = new List<int>();
    public List<int> skillNumAry = new List<int>();
    public List<int> staffIdAry = new List<int>();
}
