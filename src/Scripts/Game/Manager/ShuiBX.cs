/*
 * Shows a chest icon with a countdown label. changePinzhi loads the chest config and sprite, and
 * Update refreshes the label once per second from parkVo. openBx runs the callback given to
 * setOnOpenBX.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ShuiBX : MonoBehaviour
{
    UnityAction action;
    [SerializeField] Text txt_time;
    [SerializeField] Image img;
    private float timeCount;
    ChestVo chestVo;
    protected void Awake()
    {

    }
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        timeCount += Time.deltaTime;
        // Accumulates frame time and refreshes the label only once per second.
        if (timeCount >= 1)
        {
            timeCount = 0;
            if (GameManager.Instance().parkVo != null && GameManager.Instance().parkVo.shuiBXId != 0)
            {
                if (GameManager.Instance().parkVo.shuiBXTime != 0)
                {
                    // For example, free_timer 5 with 100 s elapsed leaves 200 s. At 0 or below,
                    // shuiBXTime is cleared so the next tick shows the unlocked text. chestVo must
                    // already be set by changePinzhi.
                    int second = (chestVo.free_timer * 60) - (GameTool.GetTimeStamp() - GameManager.Instance().parkVo.shuiBXTime);
                    if (second <= 0)
                    {
                        GameManager.Instance().parkVo.shuiBXTime = 0;
                    }
                    else
                    {
                        txt_time.text = GameTool.showTimeStr(second);
                    }
                }
                else
                {
                    txt_time.text = "已解锁";
                }
            } else
            {
                txt_time.text = "救命";
            }
        }
        
    }

    public void setOnOpenBX(UnityAction action)
    {
        this.action = action;
    }

    public void openBx()
    {
        action();
    }

    public void changePinzhi()
    {
        // A shuiBXId of 0 falls back to chest 1001 for the sprite.
        if (GameManager.Instance().parkVo.shuiBXId == 0)
        {
            chestVo = GameManager.Instance().configManager.getChestVoById(1001);
        }
        else
        {
            chestVo = GameManager.Instance().configManager.getChestVoById(GameManager.Instance().parkVo.shuiBXId);
        }
        GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("img/menu/bx/shui_" + chestVo.chest_icon);
    }

}
