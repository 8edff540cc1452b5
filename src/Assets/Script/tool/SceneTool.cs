/*
 * Creates, caches and shows UI views loaded from Resources, and pools short prompt messages.
 * showScene reuses a view cached under its exact name. Otherwise it picks a prefab by the part of
 * the name before the first underscore, creates it under parentTran and caches it, so parentTran
 * must be set before the first new view. Prompts are placed under promptPar and are reused once
 * they are no longer in use.
 */
using System.Collections.Generic;
using UnityEngine;

public class SceneTool
{
    public static Transform parentTran;
    public static Transform promptPar;
    public static readonly string CustomerSelView = "CustomerSelView";
    public static readonly string MenuView = "MenuView";
    public static readonly string ShopView = "ShopView";
    public static readonly string ChestView = "ChestView";
    public static readonly string LoginView = "LoginView";
    /// <summary>
    /// Keyed by the full name passed to showScene, so "ShopView_2" and "ShopView" are separate
    /// instances of one prefab.
    /// </summary>
    public static Dictionary<string, BaseScene> sceneMap = new Dictionary<string, BaseScene>();


    private static List<Prompt> promptAry = new List<Prompt>();

    /**创建一个界面*/
    public static void showScene(string name, ParamVo vo = null)
    {
        // A missing parameter is replaced by an empty one so that the name can always be stored on
        // it.
        if (vo == null)
        {
            vo = new ParamVo();
        }


        vo.name = name;
        if (sceneMap.ContainsKey(name))
        {
            sceneMap[name].setParam(vo);
            sceneMap[name].show();
        }
        else
        {
            // Only the prefix selects the prefab; a name whose prefix matches none of the five is
            // ignored and nothing is cached.
            string[] temp = name.Split("_".ToCharArray());
            if (temp[0].Equals(ShopView))
            {
                createPrefab2(parentTran, name, "prefab/scene/shop/ShopView", vo);
            }
            else if (temp[0].Equals(CustomerSelView))
            {
                createPrefab2(parentTran, name, "prefab/scene/xzhero/CustomerSelView", vo);
            }
            else if (temp[0].Equals(MenuView))
            {
                createPrefab2(parentTran, name, "prefab/scene/menu/MenuView", vo);
            }
            else if (temp[0].Equals(ChestView))
            {
                createPrefab2(parentTran, name, "prefab/scene/menu/ChestView", vo);
            }
            else if (temp[0].Equals(LoginView))
            {
                createPrefab2(parentTran, name, "prefab/scene/main/LoginView", vo);
            }
        }
    }

    public static void hideScene(string name)
    {
        if (sceneMap.ContainsKey(name))
        {
            sceneMap[name].hide();
        }
    }

    /// <summary>
    /// True only if the named view exists and is showing.
    /// </summary>
    public static bool isViewShow(string name)
    {
        foreach (var key in sceneMap.Keys)
        {
            if (sceneMap[key].isShow && key == name)
            {
                return true;
            }
        }

        return false;
    }

    public static bool isViewShow()
    {
        foreach (var key in sceneMap.Keys)
        {
            if (sceneMap[key].isShow)
            {
                return true;
            }
        }

        return false;
    }

    private static void createPrefab2(Transform tran, string name, string path, ParamVo vo)
    {
        GameObject prefab = Object.Instantiate(Resources.Load(path)) as GameObject;
        prefab.transform.SetParent(tran, false);
        BaseScene scene = prefab.GetComponent<BaseScene>();
        // Parameters are set before show, the same order as the cached path in showScene.
        scene.setParam(vo);
        scene.show();
        sceneMap.Add(name, scene);
    }

    /**提示界面*/
    public static void prompt(string str)
    {
        Prompt temp = null;
        int i = 0;
        // Takes the first prompt not in use; a new one is created only when all are busy, so the
        // pool grows to the largest number of prompts shown at once.
        for (i = 0; i < promptAry.Count; ++i)
        {
            if (!promptAry[i].isUse)
            {
                temp = promptAry[i];
                break;
            }
        }

        if (temp == null)
        {
            GameObject prefab = Object.Instantiate(Resources.Load("prefab/scene/main/Prompt")) as GameObject;
            prefab.transform.SetParent(promptPar, false);
            temp = prefab.GetComponent<Prompt>();
            promptAry.Add(temp);
        }

        temp.time = GameTool.GetMillTimeStamp();
        temp.cengIndex = 0;
        // A prompt whose timestamp is within 10 of another live prompt takes the other layer, so
        // prompts shown back to back switch between layers 0 and 1.
        for (int a = 0; a < promptAry.Count; ++a)
        {
            Prompt other = promptAry[a];
            if (other.isUse && (temp.time - other.time) <= 10)
            {
                temp.cengIndex = (other.cengIndex + 1) % 2;
                break;
            }
        }

        temp.show(str);
    }
}
