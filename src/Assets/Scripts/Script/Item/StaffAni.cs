/*
 * Plays a staff character's animations and shows floating reward popups above it. Awake looks up
 * the "res" child and the BaseController under "res/fuwuyuan", and every animation method depends
 * on them, so those children must exist before any call. Facing is set by flipping the x scale of
 * "res", and each state change sets animator triggers. Customer or monster data is held only so
 * getState can report a state. piao keeps a pool of popup objects: each one is shown, tweened
 * upward, then hidden so the next call can reuse it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using DG.Tweening;
using DG.Tweening.Core;

public class StaffAni : MonoBehaviour
{
    [SerializeField]
    private GameObject piaozi;
    private UnityAction<string, RoleItem, RoleItem> action;
    //负责人或顾客
    private G_CustomerVo customerVo;
    private G_MonsterVo monsterVo;
    private int buildId;


    private BaseController animator;

    private Transform res;
    private float sp=0.05f;
    private Dictionary<int, Point> buildPosMap=new Dictionary<int, Point>();

    protected void Awake()
    {
        res=transform.Find("res");
        animator = transform.Find("res/fuwuyuan").GetComponent<BaseController>();
    }
    void Start()
    {
    }
    void Update()
    {
    }
    public bool isPlay()
    {
        return animator.isPlay();
    }
    public void play()
    {
        animator.play();
    }
    public void stop()
    {
        animator.stop();
    }
    /// <summary>
    /// The customer's state wins over the monster's when both are set; with neither set the result
    /// is 0.
    /// </summary>
    public int getState()
    {
        if (customerVo != null)
        {
            return customerVo.state;
        }
        if (monsterVo != null)
        {
            return monsterVo.state;
        }
        return 0;
    }
    public void resetWalk()
    {
        animator.SetTrigger("Walk");
    }
    /// <summary>
    /// Only "left" keeps the normal scale (1,1,1); any other value, including "right" or "",
    /// mirrors the sprite with x = -1. The Idle trigger is reset so a pending idle cannot override
    /// the walk.
    /// </summary>
    public void walk(string dirt)
    {
        if (dirt == "left")
        {
            res.transform.localScale = new Vector3(1f, 1f,1f);
        }
        else
        {
            res.transform.localScale = new Vector3(-1f, 1f,1f);
        }

        animator.ResetTrigger("Idle");
        animator.SetTrigger("Walk");
    }
    /// <summary>
    /// An empty direction keeps the current facing. Attack and Walk are cleared so that only Idle
    /// stays pending on the animator.
    /// </summary>
    public void idle(string dirt="")
    {
        if (dirt != "")
        {
            if (dirt == "left")
            {
                res.transform.localScale = new Vector3(1f, 1f,1f);
            }
            else
            {
                res.transform.localScale = new Vector3(-1f, 1f,1f);
            }
        }
        animator.ResetTrigger("Attack");
        animator.ResetTrigger("Walk");
        animator.SetTrigger("Idle");
    }
    public void dead()
    {
        animator.SetTrigger("Dead");
    }
    public void setOnStateChange(UnityAction<string, RoleItem, RoleItem> action)
    {
        this.action = action;
    }




    public void hit()
    {
    }

    /// <summary>
    /// Requires setCustomerData to have been called first; a null customerVo throws here.
    /// </summary>
    public void clearData()
    {
        customerVo.clearData();
    }
    public G_CustomerVo getCustomerVo()
    {
        return customerVo;
    }
    public void setCustomerData(G_CustomerVo vo)
    {
        customerVo = vo;
    }
    /// <summary>
    /// Pool of popup objects for piao; an inactive entry is free to reuse.
    /// </summary>
    private List<GameObject> piaoAry=new List<GameObject>();
    public void piao(int type, string str)
    {
        // Finds the first hidden popup; pindex stays -1 when all of them are still animating, and
        // a new one is created.
        int pindex = -1;
        for (int i = 0; i < piaoAry.Count; i++)
        {
            if (piaoAry[i].gameObject.activeSelf == false)
            {
                pindex = i;
                break;
            }
        }
        GameObject obj = null;
        if (pindex == -1)
        {
            // New popups are scaled 1.5 and parented to the "Canvas" child without keeping world
            // position, then kept in the pool for later calls.
            obj = Instantiate<GameObject>(piaozi);
            obj.GetComponent<RectTransform>().localScale = new Vector3(1.5f,1.5f,1f);
            obj.transform.SetParent(transform.Find("Canvas"), false);
            piaoAry.Add(obj);
        }
        else
        {
            obj = piaoAry[pindex];
        }
        obj.gameObject.SetActive(true);
        // Type 1 shows the swicon sprite; any other type shows the gold icon.
        if (type == 1)
        {
            obj.transform.Find("Image").GetComponent<Image>().sprite = Resources.Load<Sprite>("img/shop/swicon");
        }
        else
        {
            obj.transform.Find("Image").GetComponent<Image>().sprite = Resources.Load<Sprite>("img/shop/gold");
        }
        obj.GetComponent<Text>().text = str;
        // The start position is reset on every use, so a reused popup always rises from (70,-20)
        // to y = 30 over one second. It then hides itself and goes back to the pool. Two calls
        // within that second therefore use two separate objects.
        obj.GetComponent<RectTransform>().anchoredPosition = new Vector2(70f, -20f);
        obj.GetComponent<RectTransform>().DOAnchorPosY(30f, 1f).OnComplete(() =>
        {
            obj.gameObject.SetActive(false);
        });
    }

}
