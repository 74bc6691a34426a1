// Stand-in for the engine's physics, without a physics engine: colliders are boxes around their transforms,
// bodies and wheels are plain state that the scripts and the host set.
using System.Collections.Generic;

namespace UnityEngine {
	public class Collider : Component {
		public bool isTrigger;

		/// <summary>
		/// Unlike Unity, where bounds come from the collider's own shape, every collider here is a
		/// box of the transform's world scale, widened to an axis-aligned box that holds it when
		/// rotated.
		/// </summary>
		public Bounds bounds {
			get {
				Vector3 half = transform.lossyScale * 0.5f;
				Quaternion rotation = transform.rotation;
				Vector3 x = rotation * new Vector3(half.x, 0, 0);
				Vector3 y = rotation * new Vector3(0, half.y, 0);
				Vector3 z = rotation * new Vector3(0, 0, half.z);
				Vector3 extents = new Vector3(
					Mathf.Abs(x.x) + Mathf.Abs(y.x) + Mathf.Abs(z.x),
					Mathf.Abs(x.y) + Mathf.Abs(y.y) + Mathf.Abs(z.y),
					Mathf.Abs(x.z) + Mathf.Abs(y.z) + Mathf.Abs(z.z));
				return new Bounds(transform.position, extents * 2);
			}
		}

		public bool Raycast(Ray ray, out RaycastHit hit, float maxDistance) {
			return Physics.RayBox(bounds, ray.origin, ray.direction, maxDistance, this, out hit);
		}
	}

	public class MeshCollider : Collider {
	}

	public class WheelCollider : Collider {
		public float motorTorque;
		public float brakeTorque;
		/// <summary>
		/// rpm and isGrounded are plain fields that the scripts and host write; in Unity both are
		/// read-only and come from the simulation.
		/// </summary>
		public float rpm;
		public float radius = 0.5f;
		public bool isGrounded;
		// Host side: what GetGroundHit reports while isGrounded.
		public WheelHit groundHit;

		public bool GetGroundHit(out WheelHit hit) {
			hit = groundHit;
			return isGrounded;
		}
	}

	public struct WheelHit {
		public Collider collider;
		public Vector3 point;
		public Vector3 normal;
		public float forwardSlip;
		public float sidewaysSlip;
	}

	public struct RaycastHit {
		public Vector3 point;
		public Vector3 normal;
		public float distance;
		public Collider collider;
	}

	public struct LayerMask {
		public int value;

		public static implicit operator int(LayerMask mask) {
			return mask.value;
		}

		public static implicit operator LayerMask(int value) {
			return new LayerMask { value = value };
		}
	}

	public static class Physics {
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask) {
			hit = new RaycastHit();
			bool found = false;
			foreach (Collider collider in Boxes()) {
				if (((1 << collider.gameObject.layer) & layerMask) == 0)
					continue;
				RaycastHit candidate;
				if (RayBox(collider.bounds, origin, direction, maxDistance, collider, out candidate) && (!found || candidate.distance < hit.distance)) {
					hit = candidate;
					found = true;
				}
			}
			return found;
		}

		// The sweep is approximated by rays from a few points along the segment; a box touched at the start is hit at distance 0.
		public static RaycastHit[] CapsuleCastAll(Vector3 point1, Vector3 point2, float radius, Vector3 direction, float maxDistance) {
			const int samples = 5;
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (Collider collider in Boxes()) {
				Bounds bounds = collider.bounds;
				Bounds grown = new Bounds(bounds.center, bounds.size + Vector3.one * (2 * radius));
				RaycastHit best = new RaycastHit();
				bool found = false;
				for (int i = 0; i < samples; i++) {
					Vector3 origin = Vector3.Lerp(point1, point2, i / (float)(samples - 1));
					RaycastHit candidate;
					if (grown.Contains(origin))
						candidate = new RaycastHit { point = origin, normal = -direction.normalized, distance = 0, collider = collider };
					else if (!RayBox(grown, origin, direction, maxDistance, collider, out candidate))
						continue;
					if (!found || candidate.distance < best.distance) {
						best = candidate;
						found = true;
					}
				}
				if (found)
					hits.Add(best);
			}
			return hits.ToArray();
		}

		static IEnumerable<Collider> Boxes() {
			foreach (Collider collider in Engine.ActiveComponents<Collider>())
				if (!(collider is WheelCollider))
					yield return collider;
		}

		// Slab test of a ray against an axis-aligned box; a ray starting inside the box misses it, as in the engine.
		internal static bool RayBox(Bounds box, Vector3 origin, Vector3 direction, float maxDistance, Collider collider, out RaycastHit hit) {
			hit = new RaycastHit();
			direction = direction.normalized;
			float[] o = { origin.x, origin.y, origin.z };
			float[] d = { direction.x, direction.y, direction.z };
			Vector3 boxMin = box.min, boxMax = box.max;
			float[] min = { boxMin.x, boxMin.y, boxMin.z };
			float[] max = { boxMax.x, boxMax.y, boxMax.z };
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			int nearAxis = -1;
			for (int i = 0; i < 3; i++) {
				if (d[i] == 0) {
					if (o[i] < min[i] || o[i] > max[i])
						return false;
					continue;
				}
				float t1 = (min[i] - o[i]) / d[i];
				float t2 = (max[i] - o[i]) / d[i];
				if (t1 > t2) {
					float t = t1;
					t1 = t2;
					t2 = t;
				}
				if (t1 > near) {
					near = t1;
					nearAxis = i;
				}
				far = Mathf.Min(far, t2);
			}
			if (near > far || near < 0 || near > maxDistance)
				return false;
			float[] n = new float[3];
			n[nearAxis] = d[nearAxis] > 0 ? -1 : 1;
			hit.point = origin + direction * near;
			hit.normal = new Vector3(n[0], n[1], n[2]);
			hit.distance = near;
			hit.collider = collider;
			return true;
		}
	}

	public class Rigidbody : Component {
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public Vector3 centerOfMass;
		public float maxAngularVelocity = 7;

		public Vector3 position {
			get { return transform.position; }
		}

		public void MovePosition(Vector3 position) {
			transform.position = position;
		}

		public void MoveRotation(Quaternion rotation) {
			transform.rotation = rotation;
		}

		/// <summary>
		/// The position, the body's mass and any torque are ignored here: only velocity changes,
		/// whereas Unity also spins the body and divides a Force by its mass.
		/// </summary>
		public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force) {
			velocity += mode == ForceMode.VelocityChange ? force : force * Time.fixedDeltaTime;
		}
	}

	public enum ForceMode { Force = 0, VelocityChange = 2 }

	public class Collision {
		public Vector3 relativeVelocity { get; set; }
		public ContactPoint[] contacts { get; set; } = new ContactPoint[0];
	}

	public struct ContactPoint {
		public Vector3 point { get; set; }
	}
}
