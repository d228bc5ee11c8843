/*
 * Drifts an Image across its parent at a speed given in parent-size fractions per second. Once it
 * passes an edge while moving outward, it fades over resetDelay seconds, then turns opaque white
 * and reverses.
 */
using UnityEngine;
using UnityEngine.UI;

public class DynamicFog : MonoBehaviour {
	public Vector2 speed;
	public RectTransform parent;

	public float resetDelay = 1;


	private Status status = Status.Default;
	private float fadeStartTime = 0;

	private RectTransform rectTransform;
	private Image image;
	void Start () {
		rectTransform = GetComponent<RectTransform>();
		image = GetComponent<Image>();
	}
	
	void Update () {
		// Parent size is read every frame, so resizing the parent changes the drift rate.
		rectTransform.localPosition += new Vector3(speed.x*parent.rect.width, speed.y*parent.rect.height, 0) * Time.deltaTime;

		if (status == Status.Fade) {
			float elapsed = Time.time - fadeStartTime;
			if (elapsed >= resetDelay) {
				image.color = new Color(1, 1, 1, 1);
				// The fog keeps moving during the fade, and reversing the speed sends it back
				// inward.
				speed = -1 * speed;
				status = Status.Default;
			} else {
				// Example: resetDelay 1 and 0.25 seconds elapsed give alpha 0.75.
				image.color = new Color(1, 1, 1, 1 - elapsed / resetDelay);
			}
		}

		if (this.transform.localPosition.x > parent.rect.width/2 && speed.x > 0 ||
		    this.transform.localPosition.x < -parent.rect.width/2 && speed.x < 0 ||
		    this.transform.localPosition.y > parent.rect.height/2 && speed.y > 0 ||
		    this.transform.localPosition.y < -parent.rect.height/2 && speed.y < 0) {
			// A fade starts only from Default, so staying past the edge does not restart it.
			if (status == Status.Default) {
				status = Status.Fade;
				fadeStartTime = Time.time;
			}
		}
	}

	private enum Status {
		Default = 0,
		Fade,
	}
}
