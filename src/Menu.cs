/*
 * A Unity component with empty Start and Update hooks and private controller fields.
 */
using UnityEngine;


public class Menu : MonoBehaviour {
	
	private float controllerX;
	private float controllerY;
	private int controllerButtonStatus;
	
	private void Start() {
	}
	
	private void Update() {
	}
}
