/*
 * Shows the gold amount passed in the parameters with a plus sign. When closed, it posts an
 * Update_base event on the event bus.
 */
using UnityEngine;
using UnityEngine.UI;

public class LixianDialog : BaseDialog
{
    [SerializeField]
    Text txt_gold;

	protected override void Awake()
	{
        base.Awake();
    }

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public override void initParam(ParamVo vo)
    {
        // A paramInt of 250 displays as "+250".
        txt_gold.text = "+" + vo.paramInt.ToString();
    }

    public override void disableParam(ParamVo vo)
    {
        EventBus.Instance().post(new BaseEvent(GameEvent.Update_base, null));
    }
}
