/*
 * Shows each animation frame by swapping this object's UI Image sprite.
 */
using UnityEngine;
using UnityEngine.UI;

//界面(Canvas)上的帧动画特效
public class UIEffect : Effect
{
    protected override void showFrame(Sprite sprite)
    {
        GetComponent<Image>().sprite = sprite;
    }
}
