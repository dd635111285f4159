using UnityEngine;
using System.Net.Mail;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using UnityEngine;

public class WyznaczanieDystansu : MonoBehaviour
{
	public UnityEngine.Vector3 GetWorldPositionOnPlane(UnityEngine.Vector3 screenPosition, int y) {

		var ray = Camera.main.ScreenPointToRay (screenPosition);

		// The normal is Vector3.forward through the origin, so this is the z = 0 plane.
		var xy = new UnityEngine.Plane(UnityEngine.Vector3.forward, new UnityEngine.Vector3(0,0,0));

		float distance;

		xy.Raycast (ray, out distance);

		// The point at this distance along the ray lies on that plane.
		return ray.GetPoint(distance);

	}
}
