/*
 * Base class for dialogs. Each instance adds itself to a shared static list on Awake and removes
 * itself on destroy, so isViewAllShow can tell whether any dialog is open. show keeps an optional
 * param, activates the object and calls initParam; hide deactivates it and calls disableParam with
 * the last param. Subclasses override those two hooks.
 */
using System.Collections.Generic;
using UnityEngine;

public class BaseDialog : MonoBehaviour
{
    /// <summary>
    /// Holds every awake dialog, hidden ones included; only isShow tells which are open.
    /// </summary>
    private static List<BaseDialog> dialogAry = new List<BaseDialog>();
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
        dialogAry.Add(this);
        //对话框在场景中隐藏，直到show
        if (!isShow)
        {
            gameObject.SetActive(false);
        }
    }

    protected virtual void OnDestroy()
    {
        dialogAry.Remove(this);
    }

    public void show(ParamVo vo = null)
    {
        // A null argument keeps the previous param, so show() with no argument reopens with the
        // last one, or with null if none was ever given.
        if (vo != null)
        {
            param = vo;
        }
        isShow = true;
        gameObject.SetActive(true);
        initParam(param);
    }

    public void hide()
    {
        // isShow is cleared along with deactivation, so isViewAllShow stops counting this dialog.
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

    /// <summary>
    /// Returns true as soon as any registered dialog has isShow set, and false when the list is
    /// empty.
    /// </summary>
    public static bool isViewAllShow()
    {
        for (int i = 0; i < dialogAry.Count; i++)
        {
            if (dialogAry[i].isShow)
            {
                return true;
            }
        }
        return false;
    }
}
