/*
 * Swaps the body, face and weapon sprites of a customer figure, loading them from Resources paths
 * built from the customer's skeleton name, and sets the completion callback inherited from
 * BaseController. The constants match the names BaseController builds for its callback.
 */
using UnityEngine;
using UnityEngine.Events;

//顾客角色动画：身体、表情、武器换肤
public class AnimController : BaseController
{
    public const string Attack_Complete = "Attack_Complete";
    public const string Dead_Complete = "Dead_Complete";
    public const string NoBattle = "NoBattle";

    public void onController(UnityAction<string> action)
    {
        // The callback receives strings such as Attack_Complete once a one-shot action finishes.
        completeAction = action;
    }

    public void changeSkin(G_CustomerVo vo, string animName, string wqId)
    {
        transform.Find("body").GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("img/role/" + vo.customerVo.skeleton);
        changeWQSkin(wqId);
        // The trigger is set after the sprites, which also restarts the base class's action timer.
        SetTrigger(animName);
    }

    public void changeFaceSkin(G_CustomerVo vo, string animName)
    {
        transform.Find("face").GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("img/role/face/" + vo.customerVo.skeleton + "_" + animName);
    }

    public void changeWQSkin(string wqIcon)
    {
        transform.Find("wq").GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("img/shop/item/" + wqIcon);
    }
}
