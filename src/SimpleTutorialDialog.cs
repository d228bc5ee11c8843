/*
 * Shows a one-time tutorial message that removes itself when a mouse release lands on the dismiss
 * object. Show stores the raycaster, event system and callback, sets the text and sets
 * ShareClass.Epanlf to true. OnMouseUp raycasts the pointer through the stored raycaster and calls
 * Hide only if dismissClickObject is among the hits. Hide clears the flag, runs the callback and
 * destroys the object.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SimpleTutorialDialog : MonoBehaviour
{
  public GameObject dismissClickObject;

  public Text MsgText;
  private GraphicRaycaster graphicRaycaster;

  private EventSystem eventSystem;
  private Action OnDimiss;

  private bool isShowing = false;

  public void Show(GraphicRaycaster graphicRaycaster, EventSystem eventSystem, Action OnDimiss, string content)
  {
    // A second Show while visible is ignored, so the first callback and text are kept.
    if (isShowing) return;

    isShowing = true;
    ShareClass.Epanlf = true;

    this.graphicRaycaster = graphicRaycaster;

    this.eventSystem = eventSystem;
    this.OnDimiss = OnDimiss;
    MsgText.text = content;

    gameObject.SetActive(true);
  }


  private void OnMouseUp()
  {
    if (IsClickArea())
    {
      Hide();
    }
  }

  private bool IsClickArea()
  {
    if (!isShowing) return false;

    PointerEventData data = new PointerEventData(eventSystem);
    data.pressPosition = Input.mousePosition;
    data.position = Input.mousePosition;

    List<RaycastResult> results = new List<RaycastResult>();
    graphicRaycaster.Raycast(data, results);
    foreach (var raycastResult in results)
    {
      if (raycastResult.gameObject == dismissClickObject)
      {
        return true;
      }
    }

    return false;
  }

  public void Hide()
  {
    // This guard lets the callback run at most once.
    if (!isShowing) return;

    isShowing = false;
    ShareClass.Epanlf = false;
    gameObject.SetActive(false);
    if (null != OnDimiss) OnDimiss();
    Destroy(gameObject);
  }

  public bool IsShowing()
  {
    return isShowing;
  }
}
