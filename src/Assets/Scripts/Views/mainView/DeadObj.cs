/*
 * Death event data; isGuaiDie is true when the monster died.
 */
using UnityEngine;

public class DeadObj
{
    public G_BuildVo buildVo;
    public long customerId;
    public bool isGuaiDie;
    public Vector3 deadPos;
}
