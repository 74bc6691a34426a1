// Stand-in for the engine's camera: every camera is orthographic, looking along transform.forward with transform.up as up.
using System.Linq;

namespace UnityEngine {
	public class Camera : Behaviour {
		public float orthographicSize = 5;

		public static Camera main {
			get { return Engine.ActiveComponents<Camera>().FirstOrDefault(c => c.gameObject.tag == "MainCamera"); }
		}

		public static Camera[] allCameras {
			get { return Engine.ActiveComponents<Camera>().ToArray(); }
		}

		public Vector3 ViewportToWorldPoint(Vector3 v) {
			float halfHeight = orthographicSize;
			float halfWidth = orthographicSize * Screen.width / Screen.height;
			return transform.position
				+ transform.right * ((v.x - 0.5f) * 2 * halfWidth)
				+ transform.up * ((v.y - 0.5f) * 2 * halfHeight)
				+ transform.forward * v.z;
		}

		public Vector3 ScreenToWorldPoint(Vector3 p) {
			return ViewportToWorldPoint(new Vector3(p.x / Screen.width, p.y / Screen.height, p.z));
		}

		/// <summary>
		/// Rays stay parallel here; the engine's cameras default to perspective, where rays fan
		/// out.
		/// </summary>
		public Ray ScreenPointToRay(Vector3 p) {
			return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0)), transform.forward);
		}
	}
}
