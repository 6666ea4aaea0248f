/*
 * Each LateUpdate moves the camera toward the target plus offset, clamped per axis to min..max. It
 * closes smoothing × deltaTime of the gap, e.g. 5 × 0.02 = 10%.
 */
using UnityEngine;

namespace Spine.Unity.Examples {
	public class ConstrainedCamera : MonoBehaviour {
		public Transform target;
		public Vector3 offset;
		public Vector3 min;
		public Vector3 max;
		public float smoothing = 5;

		void LateUpdate () {
			Vector3 desired = target.position + offset;
			desired.x = Mathf.Clamp(desired.x, min.x, max.x);
			desired.y = Mathf.Clamp(desired.y, min.y, max.y);
			desired.z = Mathf.Clamp(desired.z, min.z, max.z);
			transform.position = Vector3.Lerp(transform.position, desired, smoothing * Time.deltaTime);
		}
	}
}
