using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.Events;

public class LoginView : BaseScene
{
    [SerializeField]
    Transform img_jd;
    [SerializeField]
    Transform img_zd;

    protected override void Awake()
    {
        base.Awake();
        img_zd.gameObject.SetActive(false);
        img_jd.gameObject.SetActive(false);
        img_jd.parent.gameObject.SetActive(false);
    }
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public override void initParam(ParamVo vo)
    {
      
    }

    public override void disableParam(ParamVo vo)
    {
        img_jd.DOKill();
    }

    public void onTapLogin()
    {
        img_zd.gameObject.SetActive(true);
        img_jd.gameObject.SetActive(true);
        img_jd.parent.gameObject.SetActive(true);
        img_jd.DOLocalRotate(new Vector3(0, 0, 180), 1f).SetLoops(-1);
#if UNITY_EDITOR || UNITY_STANDALONE
        TaptapTool.login(TaptapTool.renzheng);
#else
        TaptapTool.login(delegate (string userIdentifier) {
            TaptapTool.renzheng(userIdentifier);
        });
#endif
    }
}
