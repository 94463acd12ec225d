// Stand-in for Unity's physics over box colliders: no simulation (rigidbodies only keep their
// flags), but ray, sphere and overlap queries honour layer masks, and each frame overlapping pairs
// get OnTriggerEnter/OnTriggerExit (one a trigger, one with a Rigidbody) or OnCollisionEnter (no
// trigger, one with a non-kinematic Rigidbody), unless the layer matrix ignores their layers.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public class Collider : Component {
		bool enabledField = true;

		public bool enabled {
			get { return enabledField; }
			set { enabledField = value; }
		}

		public bool isTrigger { get; set; }

		/// <summary>The Rigidbody on this object or the nearest one above it.</summary>
		public Rigidbody attachedRigidbody {
			get {
				for (Transform t = transform; (object)t != null; t = t.parentField) {
					Rigidbody r = t.go.GetComponent<Rigidbody>();
					if (r != null) {
						return r;
					}
				}
				return null;
			}
		}

		internal virtual void GetBounds(out Vector3 min, out Vector3 max) {
			min = max = transform.position;
		}

		internal bool Takes() {
			if (destroyed || !enabledField || !go.activeInHierarchy) {
				return false;
			}
			Rigidbody r = attachedRigidbody;
			return r == null || r.detectCollisions;
		}
	}

	public sealed class BoxCollider : Collider {
		Vector3 centerField;
		Vector3 sizeField = Vector3.one;

		public Vector3 center {
			get { return centerField; }
			set { centerField = value; }
		}

		public Vector3 size {
			get { return sizeField; }
			set { sizeField = value; }
		}

		/// <summary>
		/// The axis-aligned box around the world-scaled, rotated box.
		/// </summary>
		internal override void GetBounds(out Vector3 min, out Vector3 max) {
			Transform t = transform;
			Vector3 c = t.TransformPoint(centerField);
			Vector3 s = Vector3.Scale(sizeField, t.lossyScale) * 0.5f;
			Quaternion q = t.rotation;
			Vector3 ax = q * new Vector3(s.x, 0f, 0f);
			Vector3 ay = q * new Vector3(0f, s.y, 0f);
			Vector3 az = q * new Vector3(0f, 0f, s.z);
			Vector3 e = new Vector3(
				Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x),
				Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y),
				Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
			min = c - e;
			max = c + e;
		}
	}

	public sealed class Rigidbody : Component {
		public bool isKinematic { get; set; }
		public bool useGravity { get; set; } = true;
		public bool detectCollisions { get; set; } = true;

		/// <summary>
		/// Always the transform's position in this stub; Unity gives the world position of the
		/// body's centre of mass, which follows the colliders or a set centerOfMass and need not
		/// sit at the pivot.
		/// </summary>
		public Vector3 worldCenterOfMass { get { return transform.position; } }

		public void AddForce(Vector3 force) {
		}

		public void AddTorque(Vector3 torque) {
		}

		public void Sleep() {
		}

		public void WakeUp() {
		}
	}

	public sealed class SpringJoint : Component {
	}

	public class Collision {
		public Collider collider { get; internal set; }
	}

	public struct RaycastHit {
		public Collider collider { get; internal set; }
		public Vector3 point { get; internal set; }
		public float distance { get; internal set; }
	}

	/// <summary>
	/// Empty in this stub; Unity's LayerMask holds a mask value and converts to and from int.
	/// </summary>
	public struct LayerMask {
	}

	public sealed class Physics {
		static readonly bool[,] ignored = new bool[32, 32];
		static HashSet<Contact> contacts = new HashSet<Contact>();

		struct Contact : IEquatable<Contact> {
			public Collider a;
			public Collider b;
			public bool trigger;

			public bool Equals(Contact o) {
				return ReferenceEquals(a, o.a) && ReferenceEquals(b, o.b);
			}

			public override int GetHashCode() {
				return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(a) * 31
					+ System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(b);
			}
		}

		internal static void Reset() {
			Array.Clear(ignored, 0, ignored.Length);
			contacts = new HashSet<Contact>();
		}

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore) {
			ignored[layer1, layer2] = ignore;
			ignored[layer2, layer1] = ignore;
		}

		public static bool GetIgnoreLayerCollision(int layer1, int layer2) {
			return ignored[layer1, layer2];
		}

		static List<Collider> Candidates(int layerMask) {
			List<Collider> list = new List<Collider>();
			foreach (Collider c in Engine.colliders) {
				if (c.Takes() && (layerMask & (1 << c.go.layer)) != 0) {
					list.Add(c);
				}
			}
			return list;
		}

		/// <summary>
		/// Where a ray from origin along dir (normalized) enters the box, or -1 if it misses;
		/// 0 when it starts inside.
		/// </summary>
		static float Enter(Vector3 origin, Vector3 dir, Vector3 min, Vector3 max) {
			float tmin = 0f;
			float tmax = float.MaxValue;
			float[] o = { origin.x, origin.y, origin.z };
			float[] d = { dir.x, dir.y, dir.z };
			float[] lo = { min.x, min.y, min.z };
			float[] hi = { max.x, max.y, max.z };
			for (int i = 0; i < 3; i++) {
				if (Math.Abs(d[i]) < 1e-9f) {
					if (o[i] < lo[i] || o[i] > hi[i]) {
						return -1f;
					}
					continue;
				}
				float t1 = (lo[i] - o[i]) / d[i];
				float t2 = (hi[i] - o[i]) / d[i];
				if (t1 > t2) {
					float tmp = t1;
					t1 = t2;
					t2 = tmp;
				}
				tmin = Math.Max(tmin, t1);
				tmax = Math.Min(tmax, t2);
				if (tmin > tmax) {
					return -1f;
				}
			}
			return tmin;
		}

		static RaycastHit[] Cast(Vector3 origin, float radius, Vector3 direction, float maxDistance, int layerMask) {
			Vector3 dir = direction.normalized;
			Vector3 grow = new Vector3(radius, radius, radius);
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (Collider c in Candidates(layerMask)) {
				Vector3 min, max;
				c.GetBounds(out min, out max);
				// Tests the ray against the axis-aligned bounds, so a rotated box is hit near its
				// corners where Unity's exact box test misses; a ray that starts inside a box hits
				// it at distance 0, where Unity's Raycast ignores colliders that contain the
				// origin.
				float t = Enter(origin, dir, min - grow, max + grow);
				if (t >= 0f && t <= maxDistance) {
					RaycastHit hit = new RaycastHit();
					hit.collider = c;
					hit.distance = t;
					// For a sphere cast this is the sphere's centre at the hit distance, while
					// Unity reports the contact point on the collider's surface.
					hit.point = origin + dir * t;
					hits.Add(hit);
				}
			}
			return hits.ToArray();
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) {
			return Cast(origin, 0f, direction, maxDistance, layerMask).Length > 0;
		}

		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) {
			return Cast(origin, 0f, direction, maxDistance, layerMask);
		}

		public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance, int layerMask) {
			return Cast(origin, radius, direction, maxDistance, layerMask);
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask) {
			List<Collider> found = new List<Collider>();
			foreach (Collider c in Candidates(layerMask)) {
				Vector3 min, max;
				c.GetBounds(out min, out max);
				Vector3 closest = new Vector3(
					Mathf.Clamp(position.x, min.x, max.x),
					Mathf.Clamp(position.y, min.y, max.y),
					Mathf.Clamp(position.z, min.z, max.z));
				if ((closest - position).sqrMagnitude <= radius * radius) {
					found.Add(c);
				}
			}
			return found.ToArray();
		}

		/// <summary>
		/// Finds the pairs that overlap this frame and sends the enter and exit messages.
		/// </summary>
		internal static void Simulate() {
			List<Collider> all = new List<Collider>();
			List<Vector3> mins = new List<Vector3>();
			List<Vector3> maxs = new List<Vector3>();
			List<Rigidbody> bodies = new List<Rigidbody>();
			foreach (Collider c in Engine.colliders) {
				if (c.Takes()) {
					Vector3 min, max;
					c.GetBounds(out min, out max);
					all.Add(c);
					mins.Add(min);
					maxs.Add(max);
					bodies.Add(c.attachedRigidbody);
				}
			}
			HashSet<Contact> now = new HashSet<Contact>();
			List<Contact> entered = new List<Contact>();
			for (int i = 0; i < all.Count; i++) {
				bool iMoves = all[i].isTrigger || bodies[i] != null;
				if (!iMoves) {
					continue;
				}
				for (int j = 0; j < all.Count; j++) {
					if (i == j) {
						continue;
					}
					bool jMoves = all[j].isTrigger || bodies[j] != null;
					if (jMoves && j < i) {
						continue;
					}
					if (ReferenceEquals(bodies[i], bodies[j]) && bodies[i] != null) {
						continue;
					}
					if (ignored[all[i].go.layer, all[j].go.layer]) {
						continue;
					}
					bool trigger = all[i].isTrigger || all[j].isTrigger;
					if (trigger) {
						if (bodies[i] == null && bodies[j] == null) {
							continue;
						}
					}
					else if (!(bodies[i] != null && !bodies[i].isKinematic) && !(bodies[j] != null && !bodies[j].isKinematic)) {
						continue;
					}
					if (!Overlap(mins[i], maxs[i], mins[j], maxs[j])) {
						continue;
					}
					Contact contact = new Contact();
					contact.a = all[i];
					contact.b = all[j];
					contact.trigger = trigger;
					if (!contacts.Contains(contact) && !contacts.Contains(Swap(contact))) {
						entered.Add(contact);
					}
					now.Add(contact);
				}
			}
			// Only trigger contacts get an exit here, and no contact ever gets a stay message;
			// Unity also sends OnCollisionExit when a collision ends, and OnTriggerStay and
			// OnCollisionStay on every step that a pair stays in contact.
			List<Contact> exited = new List<Contact>();
			foreach (Contact c in contacts) {
				if (c.trigger && !now.Contains(c) && !now.Contains(Swap(c)) && !c.a.destroyed && !c.b.destroyed) {
					exited.Add(c);
				}
			}
			contacts = now;
			foreach (Contact c in entered) {
				if (c.trigger) {
					Send(c.a, "OnTriggerEnter", c.b);
					Send(c.b, "OnTriggerEnter", c.a);
				}
				else {
					Collision toA = new Collision();
					toA.collider = c.b;
					Collision toB = new Collision();
					toB.collider = c.a;
					Send(c.a, "OnCollisionEnter", toA);
					Send(c.b, "OnCollisionEnter", toB);
				}
			}
			foreach (Contact c in exited) {
				Send(c.a, "OnTriggerExit", c.b);
				Send(c.b, "OnTriggerExit", c.a);
			}
		}

		static void Send(Collider to, string message, object arg) {
			if (!to.destroyed && to.go.activeInHierarchy) {
				Engine.SendMessage(to.go, message, arg);
			}
		}

		static Contact Swap(Contact c) {
			Contact s = new Contact();
			s.a = c.b;
			s.b = c.a;
			s.trigger = c.trigger;
			return s;
		}

		static bool Overlap(Vector3 amin, Vector3 amax, Vector3 bmin, Vector3 bmax) {
			return amin.x < bmax.x && bmin.x < amax.x
				&& amin.y < bmax.y && bmin.y < amax.y
				&& amin.z < bmax.z && bmin.z < amax.z;
		}
	}
}
