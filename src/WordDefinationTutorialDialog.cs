/*
 * Tutorial dialog that passes a click through to the grid. On mouse release it raycasts the UI
 * under the pointer and, if a grid item is hit, forwards the click to that item and closes.
 * Closing clears the shared panel flag that Show set, runs the callback and destroys the object at
 * once.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using Action = System.Action;

public class WordDefinationTutorialDialog : wordScape.UI.dialog.Dialog
{
    public Transform Content;

    public Transform ClickAreaTransform;
    private UnityEngine.UI.GraphicRaycaster _graphicRaycaster;
    private UnityEngine.EventSystems.EventSystem _eventSystem;
    public Action OnDimiss;

    void OnMouseUp()
    {
        if (IsClickArea())
        {
            Close();
        }
    }

    private bool IsClickArea()
    {
        // Only the first hit whose object name contains "UIGridItem(Clone)" counts, and the
        // GameGridItem above it gets the click.
        UnityEngine.EventSystems.PointerEventData data = new UnityEngine.EventSystems.PointerEventData(_eventSystem);
        data.pressPosition = Input.mousePosition;
        data.position = Input.mousePosition;

        List<UnityEngine.EventSystems.RaycastResult> list = new List<UnityEngine.EventSystems.RaycastResult>();
        _graphicRaycaster.Raycast(data, list);
        foreach (var raycastResult in list)
        {
            if (raycastResult.gameObject.name.Contains("UIGridItem(Clone)"))
            {
                raycastResult.gameObject.GetComponentInParent<GameGridItem>().OnCharClick();
                return true;
            }
        }

        return false;
    }

    private void Awake()
    {
        // Requires scene objects named Canvas and EventSystem that carry these components.
        _graphicRaycaster = GameObject.Find("Canvas").GetComponent<UnityEngine.UI.GraphicRaycaster>();
        _eventSystem = GameObject.Find("EventSystem").GetComponent<UnityEngine.EventSystems.EventSystem>();
    }

    public void Show(Action onDimiss)
    {
        OnDimiss = onDimiss;
        base.Show();
        ShareClass.Epanlf = true;
        gameObject.SetActive(true);
    }

    public override void Close()
    {
        base.Close();
        ShareClass.Epanlf = false;
        if (OnDimiss != null)
        {
            OnDimiss();
        }

        transform.localPosition = Vector3.zero;
        Destroy(gameObject);
    }

    public void OkBtnClick()
    {
        // Closes before opening the store, so the dismiss callback runs first.
        Close();
        BillingDialog.single.shangcbtn();
    }
}
