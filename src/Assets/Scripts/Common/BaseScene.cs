/*
 * Base class for views. Awake caches managers from the GameManager singleton, so a subclass that
 * overrides Awake must call base.Awake. show and hide toggle the GameObject and then pass the
 * ParamVo stored by setParam to initParam or disableParam. A setParam call takes effect at the
 * next show or hide.
 */
using UnityEngine;

public class BaseScene : MonoBehaviour
{
    protected GameManager gameManager;
    protected ConfigManager configManager;
    protected LocalManager localManager;
    public bool isShow;
    protected ParamVo param;

    protected virtual void Awake()
    {
        gameManager = GameManager.Instance();
        configManager = gameManager.configManager;
        localManager = gameManager.localManager;
    }

    public void setParam(ParamVo vo)
    {
        param = vo;
    }

    public void show()
    {
        isShow = true;
        gameObject.SetActive(true);
        initParam(param);
    }

    public void hide()
    {
        isShow = false;
        gameObject.SetActive(false);
        disableParam(param);
    }

    public virtual void initParam(ParamVo vo)
    {
    }

    public virtual void disableParam(ParamVo vo)
    {
    }

    public static bool isViewAllShow()
    {
        return SceneTool.isViewShow();
    }

    public static bool isViewNameShow(string name)
    {
        return SceneTool.isViewShow(name);
    }
}
