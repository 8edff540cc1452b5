/*
 * Event payload in which each constructor fills exactly one field and leaves the others at their
 * defaults, so receivers must know which field to read.
 */
using UnityEngine;

public class BaseEventVo : Object
{
    public int valint;
    public long vallong;
    public string valstr;
    public Vector3 valVec3;

    public BaseEventVo()
    {
    }

    public BaseEventVo(int val)
    {
        valint = val;
    }

    public BaseEventVo(long val)
    {
        vallong = val;
    }

    public BaseEventVo(string val)
    {
        valstr = val;
    }

    public BaseEventVo(Vector3 val)
    {
        valVec3 = val;
    }
}
