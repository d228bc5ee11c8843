/*
 * Keeps this object under a single touch and plays the lizi particle trail while the touch moves,
 * stopping it when the touch ends or is cancelled.
 */
using UnityEngine;

public class fingermove : MonoBehaviour
{
    public RectTransform finger;
    public ParticleSystem lizi;
    public GameObject zhepanl;
    private bool isplay;
    Vector3 position;

    void Stat()
    {
        isplay = false;
    }

	// Update is called once per frame
	void Update ()
    {
        // No finger trail while the overlay panel is shown; one already playing stops.
        if (zhepanl.activeSelf)
        {
          isplay = false;
          lizi.Stop();
          return; }

        if (Input.touchCount == 1)
        {


            Touch touch = Input.GetTouch(0);
            if (touch.phase == TouchPhase.Began)
            {
                // A z of 100 places the point 100 units in front of the main camera.
                position = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 100));
                transform.position = position;
            }
            Touch moveTouch = Input.GetTouch(0);
            if (moveTouch.phase == TouchPhase.Moved)
            {
                // isplay makes Play run once per drag instead of on every Moved frame.
                if (!isplay)
                {
                    lizi.Play();
                    isplay = true;
                }
                position = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 100));
                transform.position = position;
            }

            if (Input.GetTouch(0).phase == TouchPhase.Ended || Input.GetTouch(0).phase == TouchPhase.Canceled)
            {
                // Clearing isplay lets the next drag start the trail again.
                isplay = false;
                lizi.Stop();
            }
        }
    }
}
