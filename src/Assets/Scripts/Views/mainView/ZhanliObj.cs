/*
 * Loot event data: dropped item ids, the customer picking them up, the death position and the
 * building; ShopView flies one loot sprite per id.
 */
using System.Collections.Generic;
using UnityEngine;

//战利品
public class ZhanliObj
{
    public List<int> dlIdAry;
    public G_CustomerVo customerVo;
    public Vector3 deadPos;
    public int buildId;

    public ZhanliObj(List<int> dlIdAry, G_CustomerVo customerVo, Vector3 deadPos, int buildId)
    {
        this.dlIdAry = dlIdAry;
        this.customerVo = customerVo;
        this.deadPos = deadPos;
        this.buildId = buildId;
    }
}
