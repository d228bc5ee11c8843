/*
 * Sets the canvas scaler's match once at startup: 0.25 when width/height is at most 0.5, otherwise
 * 1.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 让不同分辨率下能保持长宽的屏幕比例
/// </summary>
[RequireComponent(typeof(Canvas), typeof(CanvasScaler))]
public class CanvasScalerFitter : MonoBehaviour
{
  void Awake()
  {
    var aspect = Screen.width * 1f / Screen.height;
    GetComponent<CanvasScaler>().matchWidthOrHeight = aspect <= 0.5f ? 0.25f : 1;
  }
}
