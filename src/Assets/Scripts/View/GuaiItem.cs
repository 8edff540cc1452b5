/*
 * Shows one monster slot for a G_MonsterVo, in either a ready state or a countdown state. Awake
 * caches the child parts by path and hides all of them except suo. createData fills the slot and
 * chooses the state. While counting down, the caller feeds updateView with the remaining and total
 * time. When the time reaches 0, the monster is marked created, the slot is revealed and the build
 * data is saved. A click reaches the callback set through onClick, but only while guai is visible.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class GuaiItem : MonoBehaviour
{
    /// <summary>
    /// Invoked without a null check, so it must be set through onClick before a visible slot can be
    /// clicked.
    /// </summary>
    public UnityAction<G_MonsterVo, int> action;

    private Transform cdbg;
    private Transform cd;
    private Image img_cd;
    private Transform guai;
    private Text txt_lv;
    private Transform img_lv;
    private Transform img_bj;
    private Transform suo;
    private Transform img_num;
    private Text txt_num;

    [SerializeField]
    private UIEffect monsterCreate;
    private G_MonsterVo itemVo;
    public int index;
    /// <summary>
    /// Every child path must exist under this object, because each Find result is used directly.
    /// </summary>
    protected void Awake()
    {
        cdbg = transform.Find("cdbg");
        cd = transform.Find("cd");
        img_cd = cd.GetComponent<Image>();
        guai = transform.Find("guai");
        img_lv = transform.Find("img_lv");
        txt_lv = transform.Find("img_lv/Text").GetComponent<Text>();
        img_bj = transform.Find("img_bj");
        suo = transform.Find("suo");
        img_num = transform.Find("img_num");
        txt_num = transform.Find("img_num/Text").GetComponent<Text>();

        cdbg.gameObject.SetActive(false);
        cd.gameObject.SetActive(false);
        guai.gameObject.SetActive(false);
        img_bj.gameObject.SetActive(false);
        img_lv.gameObject.SetActive(false);
        img_num.gameObject.SetActive(false);
    }

    void Start()
    {
        transform.GetComponent<Button>().onClick.AddListener(delegate
        {
            // guai only turns visible after createData with type 1 or a finished countdown, so
            // clicks on empty or cooling slots do nothing.
            if (guai.gameObject.activeSelf)
            {
                action(itemVo, index);
            }

        });
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void onClick(UnityAction<G_MonsterVo, int> action)
    {
        this.action = action;
    }

    public void updateView(int time, int totalTime)
    {
        // The cd fill shrinks with the remaining time; for example, time 3 of 12 gives 0.25.
        float val = time * 1f / totalTime;
        img_cd.fillAmount = val;
        // Only an exact 0 completes the countdown, so the caller must pass 0 on the last tick.
        if (time == 0)
        {
            itemVo.isCreateSucc = true;
            cdbg.gameObject.SetActive(false);
            cd.gameObject.SetActive(false);
            guai.gameObject.SetActive(true);
            img_bj.gameObject.SetActive(true);
            img_lv.gameObject.SetActive(true);
            img_num.gameObject.SetActive(true);
            txt_lv.text = itemVo.levelVo.item_level + "";
            txt_num.text = itemVo.num + "";
            setBj();
            // The whole buildAry is saved so that the isCreateSucc flag persists.
            GameManager.Instance().localManager.saveBuildData(GameManager.Instance().buildAry);
        }
    }

    public G_MonsterVo getMonsterVo()
    {
        return itemVo;
    }

    public void showGuai(bool val, bool isAnim)
    {
        guai.gameObject.SetActive(val);
    }

    /// <summary>
    /// suo is the only part that clearData never touches, so unlocking needs this extra step.
    /// </summary>
    public void unlock()
    {
        clearData();
        suo.gameObject.SetActive(false);
    }

    /// <summary>
    /// itemVo is kept, so getMonsterVo still returns the last vo after clearing.
    /// </summary>
    public void clearData()
    {
        cdbg.gameObject.SetActive(false);
        cd.gameObject.SetActive(false);
        guai.gameObject.SetActive(false);
        img_bj.gameObject.SetActive(false);
        img_lv.gameObject.SetActive(false);
        img_num.gameObject.SetActive(false);
    }

    public void updateNum(int num)
    {
        txt_num.text = num + "";
    }

    public void createData(G_MonsterVo vo, int type, G_BuildVo buildVo)
    {
        itemVo = vo;
        // Type 1 shows the monster at once; any other type starts the countdown with a full cd
        // fill.
        if (type == 1)
        {
            img_lv.gameObject.SetActive(true);
            img_num.gameObject.SetActive(true);
            guai.gameObject.SetActive(true);
            txt_lv.text = vo.levelVo.item_level + "";
            txt_num.text = vo.num + "";
        }
        else
        {
            cdbg.GetComponent<Image>().sprite = Resources.Load<Sprite>("img/battle/item/" + vo.itemVo.monster_icon);
            cdbg.gameObject.SetActive(true);
            cd.gameObject.SetActive(true);
            img_cd.fillAmount = 1;
        }

        // The guai sprite is set in both branches so it is ready when a countdown finishes.
        guai.GetComponent<Image>().sprite = Resources.Load<Sprite>("img/battle/item/" + vo.itemVo.monster_icon);
        setBj();
    }

    public void setBj()
    {
        // Only a bj value of 1 shows img_bj; itemVo must already be set.
        if (itemVo.bj == 1)
        {
            img_bj.gameObject.SetActive(true);
        }
        else
        {
            img_bj.gameObject.SetActive(false);
        }
    }
}
