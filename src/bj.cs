/*
 * Once started, spawns twenty copies of bjxing as children of this object, one per second, each
 * set to unit local scale.
 */
using System.Collections;
using UnityEngine;

public class bj : MonoBehaviour
{
    public Transform bjxing;
    // Use this for initialization
    void Start()
    {
        StartCoroutine(xingxing());
    }
    IEnumerator xingxing()
    {
        for (int i = 0; i < 20; i++)
        {
            Transform xx = Instantiate(bjxing);
            xx.transform.SetParent(transform);
            xx.transform.localScale = Vector3.one;
            yield return new WaitForSeconds(1.0f);
        }
    }
}
