/*
 * Has empty Start and Update bodies, so attaching it changes nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChangeTextColorByTheme : MonoBehaviour {
	void Start () {
		
	}
	
	void Update () {
		
	}
}
