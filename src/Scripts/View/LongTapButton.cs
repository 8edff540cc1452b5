/*
 * Separates a tap from a long hold. A hold of 0.5 seconds fires the long-tap action once, then the
 * repeat action every 0.1 seconds until release. A tap fires only if the hold never became long.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

//点击、长按、长按连发按钮
public class LongTapButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler
{
    private const float longTime = 0.5f;//长按判定时间
    private const float alwaysTime = 0.1f;//长按连发间隔
    private UnityAction tapAction;
    private UnityAction longTapAction;
    private UnityAction longAlwaysTapAction;
    private bool isDown;
    private bool isLong;
    private float downTime;

    void Update()
    {
        if (!isDown)
        {
            return;
        }
        downTime += Time.deltaTime;
        if (!isLong && downTime >= longTime)
        {
            isLong = true;
            // Setting downTime to alwaysTime makes the first repeat fire in the same frame as the
            // long tap.
            downTime = alwaysTime;
            if (longTapAction != null)
            {
                longTapAction();
            }
        }
        if (isLong && downTime >= alwaysTime)
        {
            downTime = 0;
            if (longAlwaysTapAction != null)
            {
                longAlwaysTapAction();
            }
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        isDown = true;
        isLong = false;
        downTime = 0;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        isDown = false;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // isLong stays true after release until the next press, so the click that ends a long hold
        // is ignored.
        if (!isLong && tapAction != null)
        {
            tapAction();
        }
    }

    public void setOnTap(UnityAction action)
    {
        tapAction = action;
    }

    public void setOnLongTap(UnityAction action)
    {
        longTapAction = action;
    }

    public void setOnLongAlwaysTap(UnityAction action)
    {
        longAlwaysTapAction = action;
    }
}
