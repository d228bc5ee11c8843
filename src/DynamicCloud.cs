/*
 * Scrolls a UI element horizontally at a fraction of its parent's width per second, wrapping it to
 * the opposite side once it fully leaves the parent.
 */
using UnityEngine;

public class DynamicCloud : MonoBehaviour {
	public float cloudSpeedPercent = 0;


	RectTransform rectTransform;
	RectTransform parent;

	float width = 0;
	Vector3 cloudSpeed = Vector3.zero;

	void Start () {
		rectTransform = this.GetComponent<RectTransform>();
		parent = rectTransform.parent as RectTransform;
		width = parent.rect.width;
		
		// Example: width 1000 and 0.05 gives 50 units per second.
		cloudSpeed = new Vector3 (width * cloudSpeedPercent, 0, 0);
	}
	
	void Update () {
		rectTransform.localPosition += cloudSpeed * Time.deltaTime;

		// Half the parent width plus half the cloud width.
		float rightBorder = width/2 + rectTransform.rect.width/2;
		float leftBorder = -rightBorder;

		// The direction check leaves a cloud on the far side that is moving inward alone.
		if (rectTransform.localPosition.x < leftBorder && cloudSpeedPercent < 0) {
			rectTransform.localPosition = new Vector3 (rightBorder, rectTransform.localPosition.y, rectTransform.localPosition.z);
		} else if (rectTransform.localPosition.x > rightBorder && cloudSpeedPercent > 0) {
			rectTransform.localPosition = new Vector3 (leftBorder, rectTransform.localPosition.y, rectTransform.localPosition.z);
		}
	}
}
