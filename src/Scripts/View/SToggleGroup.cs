/*
 * Hooks the child buttons tab0..tab2 so a click calls the parent MenuView's onTabChange(true,
 * index) with that tab's index.
 */
using UnityEngine;
using UnityEngine.UI;

//页签组：tab0..tab2 选中后切换 MenuView 的页签
public class SToggleGroup : MonoBehaviour
{
    private const int tabNum = 3;

    protected void Awake()
    {
        for (int i = 0; i < tabNum; i++)
        {
            // A copy per loop pass, so each listener keeps its own index rather than 3.
            int index = i;
            transform.Find("tab" + i).GetComponent<Button>().onClick.AddListener(() => setToggleIndex(index));
        }
    }

    public void setToggleIndex(int index)
    {
        GetComponentInParent<MenuView>().onTabChange(true, index);
    }
}
