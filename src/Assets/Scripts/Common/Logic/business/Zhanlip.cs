using UnityEngine;
using UnityEngine.UI;


public class Zhanlip : MonoBehaviour
{
    /// <summary>
    /// Cached from the child named res in Awake.
    /// </summary>
    private SpriteRenderer res;

    // Use this for initialization
    protected void Awake()
    {
        res = transform.Find("res").GetComponent<SpriteRenderer>();
    }

    void Start()
    {

    }   // Update is called once per frame
    void Update()
    {

    }

    public void setData()
    {

    }
}
