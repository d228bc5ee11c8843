/*
 * Holds public RectTransform and Text references for other code to use.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ValueObj : MonoBehaviour
{
    public RectTransform Rt;

    public Text text;
}
