/*
 * Closes the bonus-word panel on any mouse release that did not begin on this object.
 */
using UnityEngine;

public class Evaluepanl : MonoBehaviour {

	bool press;
	public Epanl e;
	void Update () {
		if (Input.GetMouseButtonUp (0)) {
			if(!press){
				e.Show(false);
			}else{
				press=false;
			}
		} 
	}
	void OnMouseDown () {
		press = true;
	}
}
