/*
 * Runs a three-button panel that reports each click to one callback as a (code, hasBj) pair.
 * img_xh always sends code 1. img_info sends 4 when hasBj is -1 and 2 otherwise. img_del sends 5
 * when hasBj is -1 and 3 otherwise. show must run first, since it stores the hasBj value that the
 * buttons report.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class InfoCtn : MonoBehaviour
{
    private UnityAction<int, int> action;

    private Button btn_xh;
    private Button btn_info;
    private Button btn_del;
    private int hasBj;
    protected void Awake()
    {
        btn_xh = transform.Find("img_xh").GetComponent<Button>();
        btn_info = transform.Find("img_info").GetComponent<Button>();
        btn_del = transform.Find("img_del").GetComponent<Button>();
    }

    void Start()
    {
        btn_xh.onClick.AddListener(delegate {
            action(1, hasBj);
        });
        btn_info.onClick.AddListener(delegate
        {
            if (hasBj == -1)
            {
                action(4, hasBj);
            }
            else
            {
                action(2, hasBj);
            }
        });

        btn_del.onClick.AddListener(delegate
        {
            if (hasBj == -1)
            {
                action(5, hasBj);
            }
            else
            {
                action(3, hasBj);
            }
        });
    }



    // Update is called once per frame
    void Update()
    {

    }

    public void onClick(UnityAction<int, int> action)
    {
        this.action = action;
    }

    /// <summary>
    /// A bj of -1 hides img_xh and leaves the panel's own active state unchanged; any other value
    /// activates the panel.
    /// </summary>
    public void show(int bj, int hasBj)
    {
        this.hasBj = hasBj;
        if (bj == -1)
        {
            transform.Find("img_xh").gameObject.SetActive(false);
        } else
        {
            transform.Find("img_xh").gameObject.SetActive(true);
            this.gameObject.SetActive(true);
            if (bj == 1)
            {//可升级
                // Forcing hasBj to 1 means later clicks report 1, whatever value was passed in.
                this.hasBj = 1;
                transform.Find("img_xh").GetComponent<Image>().sprite = Resources.Load<Sprite>("img/shop/xh2");
            }
            else
            {//不可升级
                transform.Find("img_xh").GetComponent<Image>().sprite = Resources.Load<Sprite>("img/shop/xh");
                // The tint is only set on this branch, so an earlier gray stays on a later bj of
                // 1.
                if (hasBj == 1)
                {
                    transform.Find("img_xh").GetComponent<Image>().color = Color.white;
                }
                else
                {
                    transform.Find("img_xh").GetComponent<Image>().color = Color.gray;
                }
            }
        }
    }
}
