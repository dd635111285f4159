/*
 * Turns a screen position into the world point where the main camera's ray meets the plane z = 0.
 */
using UnityEngine;

public class WyznaczanieDystansu : MonoBehaviour
{
	public Vector3 GetWorldPositionOnPlane(Vector3 screenPosition, int y) {

		var ray = Camera.main.ScreenPointToRay (screenPosition);

		var xy = new Plane(Vector3.forward, new Vector3(0,0,0));

		float distance;

		xy.Raycast (ray, out distance);

		return ray.GetPoint(distance);

	}
}
