/*
 * Helpers for NGUI widgets: one shifts the depth of every widget under a transform, and one maps a
 * world point into the GUI camera's world space.
 */
using UnityEngine;

public static class NGUIExtensions {
	
	public static void SetDepthRecursively(Transform parent, int depthOffset) {
		UIWidget[] widgets = parent.GetComponentsInChildren<UIWidget>();
		
		foreach(UIWidget widget in widgets) {
			widget.depth += depthOffset;
		}
	}
	
	public static Vector3 ConvertWorldPositionToNGUIPosition(Vector3 position, Camera worldCamera, UICamera guiCamera) {
		position = worldCamera.WorldToScreenPoint (position);
		// Dividing by the screen size gives viewport coordinates, and clamping pins off-screen
		// points to the GUI edge.
		position.x = Mathf.Clamp01(position.x / Screen.width);
		position.y = Mathf.Clamp01(position.y / Screen.height);
		position.z = 0;
		
		return guiCamera.camera.ViewportToWorldPoint(position);
	}
}
