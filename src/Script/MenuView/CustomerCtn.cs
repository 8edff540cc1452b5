/*
 * Fills a scrolling list with one row per customer from GameManager. Row objects are created only
 * when the pool is too small. Extra rows are hidden, not destroyed. The content height is then set
 * to fit the rows and the list is scrolled back to the top.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CustomerCtn : MonoBehaviour
{
    [SerializeField]
    private GameObject gameObj;
    [SerializeField]
    private RectTransform ctn;
    private List<XZHeroItem> itemAry = new List<XZHeroItem>();
    private float itemH;
    private void Awake()
    {
        // The row height comes from the prefab and is used to size the content.
        itemH = gameObj.GetComponent<RectTransform>().sizeDelta.y;
    }
    void Start()
    {
    }

    void Update()
    {

    }
    public void setData()
    {
        List<G_CustomerVo> customerAry = GameManager.Instance().customerAry;
        int addCount = customerAry.Count - itemAry.Count;
        if (addCount > 0)
        {
            for (int i = 0; i < addCount; i++)
            {
                GameObject obj = Instantiate<GameObject>(gameObj);
                obj.transform.SetParent(ctn, false);
                itemAry.Add(obj.GetComponent<XZHeroItem>());
            }
        }
        for (int i = 0; i < customerAry.Count; i++)
        {

            G_CustomerVo customerVo = customerAry[i];
            itemAry[i].gameObject.SetActive(true);
            itemAry[i].setData(customerVo, null);
        }
        for (int i = customerAry.Count; i < itemAry.Count; i++)
        {
            itemAry[i].gameObject.SetActive(false);
        }
        ctn.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
        // Each row takes its height plus 20. For example, rows of 150 with 3 customers give a
        // height of 510.
        ctn.GetComponent<RectTransform>().sizeDelta = new Vector2(750, (itemH + 20f) * customerAry.Count);
    }
}
