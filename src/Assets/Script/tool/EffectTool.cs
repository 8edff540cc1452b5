/*
 * Starts endless back-and-forth tweens for hint effects: a scale pulse, a bob on local y, and a
 * fade of an image's alpha. Each method first kills tweens already on its target, so repeated
 * calls don't stack.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/**循环往返的提示效果*/
public class EffectTool
{
    public static void ppScale(Transform tran, float scale, float duration)
    {
        tran.DOKill();
        // Scale is reset first, so the pulse always runs between 1 and 1 + scale, for example 1 to
        // 1.1 for 0.1.
        tran.localScale = new Vector3(1, 1, 1);
        tran.DOScale(new Vector3(1 + scale, 1 + scale, 1), duration).SetLoops(-1, LoopType.Yoyo);
    }

    public static void ppMoveY(Transform tran, float y, float duration)
    {
        // Rewinding before the kill returns the transform to its start, so the y offset is
        // measured from rest and not from a mid-tween position.
        tran.DORewind();
        tran.DOKill();
        tran.DOLocalMoveY(tran.localPosition.y + y, duration).SetLoops(-1, LoopType.Yoyo);
    }

    public static void ppFade(Image img, float duration)
    {
        img.DOKill();
        Color c = img.color;
        // Alpha is forced to 1 first, so the fade always runs between fully visible and 0.
        c.a = 1;
        img.color = c;
        img.DOFade(0, duration).SetLoops(-1, LoopType.Yoyo);
    }
}
