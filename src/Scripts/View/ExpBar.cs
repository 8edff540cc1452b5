/*
 * A fill bar with a value/max label. Setters may be called in any order, because each one
 * recomputes the fill and the text.
 */
using UnityEngine;
using UnityEngine.UI;

//进度条
public class ExpBar : MonoBehaviour
{
    [SerializeField]
    private Image img_bar;
    [SerializeField]
    private Text txt_p;
    private long max;
    private long val;
    private bool isBigCHN;

    public void setMax(long max)
    {
        this.max = max;
        showValue();
    }

    public void setValue(long val)
    {
        this.val = val;
        showValue();
    }

    //大数字用万/亿显示
    public void setBigCHN()
    {
        isBigCHN = true;
        showValue();
    }

    public void hideP()
    {
        txt_p.gameObject.SetActive(false);
    }

    public void setSprite(Sprite bg, Sprite bar)
    {
        GetComponent<Image>().sprite = bg;
        img_bar.sprite = bar;
    }

    private void showValue()
    {
        // Fill is val/max clamped to 0..1, so 30 of 120 gives 0.25. A max of 0 or less shows an
        // empty bar.
        img_bar.fillAmount = max > 0 ? Mathf.Clamp01(val * 1f / max) : 0f;
        if (isBigCHN)
        {
            txt_p.text = GameTool.getBigStrCHN(val) + "/" + GameTool.getBigStrCHN(max);
        }
        else
        {
            txt_p.text = val + "/" + max;
        }
    }
}
