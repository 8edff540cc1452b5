/*
 * A reusable floating message that SceneTool.prompt shows. It hides itself and clears isUse two
 * seconds after show.
 */
using UnityEngine;
using UnityEngine.UI;

//飘字提示，由 SceneTool.prompt 复用
public class Prompt : MonoBehaviour
{
    private const float showTime = 2f;
    public bool isUse;
    public long time;
    public int cengIndex;
    private float timeCount;

    void Update()
    {
        if (!isUse)
        {
            return;
        }
        timeCount += Time.deltaTime;
        if (timeCount >= showTime)
        {
            isUse = false;
            gameObject.SetActive(false);
        }
    }

    public void show(string str)
    {
        isUse = true;
        timeCount = 0;
        gameObject.SetActive(true);
        transform.Find("Text").GetComponent<Text>().text = str;
        // Each layer index moves the message down 100 units, so cengIndex 2 sits at y -200.
        GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, -100f * cengIndex);
    }
}
