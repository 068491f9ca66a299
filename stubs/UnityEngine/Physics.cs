// Stand-in for the Unity engine, written for this project (not Unity's code): physics on simple
// sphere, capsule and box bounds. Rigidbodies move by their velocity and gravity, CharacterController
// moves and stops at other colliders, triggers and collisions send their messages, rays and lines
// test against the colliders of the scene.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public Vector3 center;
		/// <summary>The Rigidbody of this object or of the nearest parent that has one.</summary>
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody body = t.gameObject.GetComponent<Rigidbody>();
					if (body != null) return body;
				}
				return null;
			}
		}
	}

	public sealed class SphereCollider : Collider
	{
		public float radius = 0.5f;
	}

	public sealed class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
	}

	public sealed class CapsuleCollider : Collider
	{
		public float radius = 0.5f, height = 2;
	}

	[Flags]
	public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

	public sealed class CharacterController : Collider
	{
		public float radius = 0.5f, height = 2, slopeLimit = 45, stepOffset = 0.3f;
		[NonSerialized] Vector3 fall;
		public Vector3 velocity { get; private set; }
		public bool isGrounded { get; private set; }
		public CollisionFlags collisionFlags { get; private set; }

		/// <summary>Moves by motion, then stands out of the colliders it went into.</summary>
		public CollisionFlags Move(Vector3 motion)
		{
			Vector3 start = transform.position;
			List<ControllerColliderHit> hits = new List<ControllerColliderHit>();
			CollisionFlags flags = CollisionFlags.None;
			if (!enabled || !gameObject.active || gameObject.destroyed)
				transform.position += motion;
			else
			{
				// Small steps, so that a long move cannot pass through a thin wall.
				List<Physics.Shape> others = Physics.Shapes().FindAll(s => !s.collider.isTrigger && !s.collider.transform.IsChildOf(transform));
				int steps = Mathf.Clamp(Mathf.CeilToInt(motion.magnitude / Mathf.Max(Physics.Shape.Of(this).radius * 0.5f, 0.01f)), 1, 64);
				for (int i = 0; i < steps; i++)
				{
					transform.position += motion / steps;
					flags |= Physics.PushOut(this, others, motion, hits);
				}
			}
			collisionFlags = flags;
			isGrounded = (flags & CollisionFlags.Below) != 0;
			velocity = Time.deltaTime > 0 ? (transform.position - start) / Time.deltaTime : Vector3.zero;
			foreach (ControllerColliderHit hit in hits) Physics.Send(gameObject, "OnControllerColliderHit", hit);
			return flags;
		}

		/// <summary>Moves at speed (per second, sideways only) and falls under gravity.</summary>
		public bool SimpleMove(Vector3 speed)
		{
			fall += Physics.gravity * Time.deltaTime;
			Move((new Vector3(speed.x, 0, speed.z) + fall) * Time.deltaTime);
			if (isGrounded) fall = Vector3.zero;
			return isGrounded;
		}
	}

	public sealed class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public float mass = 1, drag, angularDrag = 0.05f;
		public bool useGravity = true, isKinematic, freezeRotation;
		public void AddForce(Vector3 force) { velocity += force / mass * Time.fixedDeltaTime; }
	}

	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Collider collider;
		public Transform transform { get { return collider != null ? collider.transform : null; } }
		public Rigidbody rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
	}

	public sealed class Collision
	{
		public Collider collider;
		public Vector3 relativeVelocity;
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
		public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
	}

	public sealed class ControllerColliderHit
	{
		public CharacterController controller;
		public Collider collider;
		public Vector3 point, normal, moveDirection;
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
	}

	public struct LayerMask
	{
		/// <summary>Host setting: the names of the 32 layers.</summary>
		public static readonly string[] names = new string[32];
		static LayerMask() { names[0] = "Default"; names[1] = "TransparentFX"; names[2] = "Ignore Raycast"; names[4] = "Water"; }
		public int value;
		public static implicit operator int(LayerMask mask) { return mask.value; }
		public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
		public static int NameToLayer(string name) { return Array.IndexOf(names, name); }
		public static string LayerToName(int layer) { return layer >= 0 && layer < 32 ? names[layer] ?? "" : ""; }
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~(1 << 2);
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);

		public static bool Raycast(Vector3 origin, Vector3 direction) { RaycastHit hit; return Raycast(origin, direction, out hit, Mathf.Infinity, DefaultRaycastLayers); }
		public static bool Raycast(Vector3 origin, Vector3 direction, float distance) { RaycastHit hit; return Raycast(origin, direction, out hit, distance, DefaultRaycastLayers); }
		public static bool Raycast(Vector3 origin, Vector3 direction, float distance, int layerMask) { RaycastHit hit; return Raycast(origin, direction, out hit, distance, layerMask); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit) { return Raycast(origin, direction, out hit, Mathf.Infinity, DefaultRaycastLayers); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance) { return Raycast(origin, direction, out hit, distance, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, out RaycastHit hit) { return Raycast(ray.origin, ray.direction, out hit, Mathf.Infinity, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance) { return Raycast(ray.origin, ray.direction, out hit, distance, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance, int layerMask) { return Raycast(ray.origin, ray.direction, out hit, distance, layerMask); }
		/// <summary>The nearest collider the ray enters within distance (triggers too; not one it starts inside).</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance, int layerMask)
		{
			hit = default(RaycastHit);
			float length = direction.magnitude;
			if (length < 1e-9f) return false;
			Vector3 d = direction / length;
			foreach (Shape s in Shapes())
			{
				float t;
				Vector3 normal;
				if ((layerMask & (1 << s.collider.gameObject.layer)) == 0 || !s.Ray(origin, d, out t, out normal)) continue;
				if (t > distance || (hit.collider != null && t >= hit.distance)) continue;
				hit = new RaycastHit { point = origin + d * t, normal = normal, distance = t, collider = s.collider };
			}
			return hit.collider != null;
		}

		public static bool Linecast(Vector3 start, Vector3 end) { RaycastHit hit; return Linecast(start, end, out hit, DefaultRaycastLayers); }
		public static bool Linecast(Vector3 start, Vector3 end, int layerMask) { RaycastHit hit; return Linecast(start, end, out hit, layerMask); }
		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hit) { return Linecast(start, end, out hit, DefaultRaycastLayers); }
		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hit, int layerMask)
		{
			return Raycast(start, end - start, out hit, (end - start).magnitude, layerMask);
		}

		/// <summary>Two colliders that overlapped in the last step; the same pair in either order.</summary>
		struct Pair : IEquatable<Pair>
		{
			public Collider a, b;
			public bool Equals(Pair o) { return ReferenceEquals(a, o.a) && ReferenceEquals(b, o.b) || ReferenceEquals(a, o.b) && ReferenceEquals(b, o.a); }
			public override int GetHashCode() { return a.GetHashCode() ^ b.GetHashCode(); }
		}

		/// <summary>The overlapping pairs of the last step, each with whether it is a trigger pair.</summary>
		static Dictionary<Pair, bool> pairs = new Dictionary<Pair, bool>();

		/// <summary>One fixed step: rigidbodies move, triggers and collisions send their messages.</summary>
		internal static void Step()
		{
			float dt = Time.deltaTime;
			foreach (GameObject go in PlayerLoop.sceneObjects.ToArray())
			{
				Rigidbody body = go.GetComponent<Rigidbody>();
				if (go.destroyed || !go.active || body == null || body.isKinematic) continue;
				if (body.useGravity) body.velocity += gravity * dt;
				if (body.drag > 0) body.velocity *= Mathf.Clamp01(1 - body.drag * dt);
				go.transform.position += body.velocity * dt;
				if (!body.freezeRotation && body.angularVelocity.sqrMagnitude > 1e-12f)
					go.transform.rotation = Quaternion.AngleAxis(body.angularVelocity.magnitude * Mathf.Rad2Deg * dt, body.angularVelocity) * go.transform.rotation;
			}

			List<Shape> shapes = Shapes();
			Dictionary<Pair, bool> now = new Dictionary<Pair, bool>();
			for (int i = 0; i < shapes.Count; i++)
				for (int j = i + 1; j < shapes.Count; j++)
				{
					Shape a = shapes[i], b = shapes[j];
					if (a.collider.gameObject == b.collider.gameObject || (a.body != null && a.body == b.body)) continue;
					if (a.body == null && b.body == null && !(a.collider is CharacterController) && !(b.collider is CharacterController)) continue;
					bool trigger = a.collider.isTrigger || b.collider.isTrigger;
					// A controller's touch of what it moved into (Move leaves it at the surface) is a contact, body or not.
					bool controller = a.collider is CharacterController || b.collider is CharacterController;
					if (!trigger && !controller && (a.body == null || a.body.isKinematic) && (b.body == null || b.body.isKinematic)) continue;
					Vector3 normal, point;
					if (!a.Near(b) || Penetration(a, b, out normal, out point) <= (controller ? -1e-3f : 1e-4f)) continue;
					now[new Pair { a = a.collider, b = b.collider }] = trigger;
				}

			HashSet<Collider> live = new HashSet<Collider>();
			foreach (Shape s in shapes) live.Add(s.collider);
			Dictionary<Pair, bool> last = pairs;
			pairs = now;
			foreach (KeyValuePair<Pair, bool> p in now)
				Notify(p.Key, p.Value, last.ContainsKey(p.Key) ? "Stay" : "Enter");
			// A pair whose collider is gone (destroyed, disabled, inactive) ends without a message.
			foreach (KeyValuePair<Pair, bool> p in last)
				if (!now.ContainsKey(p.Key) && live.Contains(p.Key.a) && live.Contains(p.Key.b)) Notify(p.Key, p.Value, "Exit");
		}

		static void Notify(Pair p, bool trigger, string phase)
		{
			if (trigger)
			{
				SendWithBody(p.a, "OnTrigger" + phase, p.b);
				SendWithBody(p.b, "OnTrigger" + phase, p.a);
				return;
			}
			Vector3 va = p.a.attachedRigidbody != null ? p.a.attachedRigidbody.velocity : Vector3.zero;
			Vector3 vb = p.b.attachedRigidbody != null ? p.b.attachedRigidbody.velocity : Vector3.zero;
			SendWithBody(p.a, "OnCollision" + phase, new Collision { collider = p.b, relativeVelocity = vb - va });
			SendWithBody(p.b, "OnCollision" + phase, new Collision { collider = p.a, relativeVelocity = va - vb });
		}

		/// <summary>A message to the scripts of the collider's object, and of its Rigidbody's if that is another.</summary>
		static void SendWithBody(Collider c, string message, object arg)
		{
			if (c.destroyed || c.gameObject.destroyed) return;
			Rigidbody body = c.attachedRigidbody;
			Send(c.gameObject, message, arg);
			if (body != null && body.gameObject != c.gameObject) Send(body.gameObject, message, arg);
		}

		/// <summary>A message with one argument to every script of the object.</summary>
		internal static void Send(GameObject go, string message, object arg)
		{
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour script = c as MonoBehaviour;
				if (script != null && !script.destroyed && !go.destroyed) PlayerLoop.Call(script, message, arg, true);
			}
		}

		/// <summary>The controller's push out of the colliders it overlaps, in a few passes.</summary>
		internal static CollisionFlags PushOut(CharacterController controller, List<Shape> others, Vector3 motion, List<ControllerColliderHit> hits)
		{
			CollisionFlags flags = CollisionFlags.None;
			for (int pass = 0; pass < 4; pass++)
			{
				bool pushed = false;
				foreach (Shape other in others)
				{
					Shape self = Shape.Of(controller);
					Vector3 normal, point;
					float depth;
					if (!self.Near(other) || (depth = Penetration(self, other, out normal, out point)) <= 1e-5f) continue;
					controller.transform.position += normal * depth;
					pushed = true;
					flags |= normal.y > 0.7f ? CollisionFlags.Below : normal.y < -0.7f ? CollisionFlags.Above : CollisionFlags.Sides;
					if (!hits.Exists(h => h.collider == other.collider))
						hits.Add(new ControllerColliderHit { controller = controller, collider = other.collider, point = point, normal = normal, moveDirection = motion.normalized });
				}
				if (!pushed) break;
			}
			return flags;
		}

		/// <summary>The enabled colliders of the scene's active objects.</summary>
		internal static List<Shape> Shapes()
		{
			List<Shape> shapes = new List<Shape>();
			foreach (GameObject go in PlayerLoop.sceneObjects)
			{
				if (go.destroyed || !go.active) continue;
				foreach (Component c in go.components)
				{
					Collider collider = c as Collider;
					if (collider != null && !collider.destroyed && collider.enabled) shapes.Add(Shape.Of(collider));
				}
			}
			return shapes;
		}

		/// <summary>How deep a goes into b (positive: they overlap), the direction that takes a out of b,
		/// and the point on b's surface nearest to a. Alternate nearest points between the two cores.</summary>
		static float Penetration(Shape a, Shape b, out Vector3 normal, out Vector3 point)
		{
			Vector3 q = b.Closest(a.middle), p = a.Closest(q);
			for (int i = 0; i < 16; i++)
			{
				Vector3 nq = b.Closest(p), np = a.Closest(nq);
				bool settled = (nq - q).sqrMagnitude < 1e-12f && (np - p).sqrMagnitude < 1e-12f;
				p = np;
				q = nq;
				if (settled) break;
			}
			Vector3 d = p - q;
			float distance = d.magnitude, depth;
			if (distance > 1e-5f)
			{
				normal = d / distance;
				point = q + normal * b.radius;
				return a.radius + b.radius - distance;
			}
			point = q;
			// The cores meet: out through the nearest face of a box, or apart along the centres.
			if (b.box) { normal = b.FaceOut(p, out depth); return depth + a.radius; }
			if (a.box) { normal = -a.FaceOut(q, out depth); return depth + b.radius; }
			normal = (a.middle - b.middle).normalized;
			if (normal == Vector3.zero) normal = Vector3.up;
			return a.radius + b.radius;
		}

		static Vector3 ClosestOnSegment(Vector3 a, Vector3 b, Vector3 p)
		{
			Vector3 ab = b - a;
			float length2 = ab.sqrMagnitude;
			return length2 < 1e-12f ? a : a + ab * Mathf.Clamp01(Vector3.Dot(p - a, ab) / length2);
		}

		/// <summary>Where a ray (unit direction) enters a sphere, or infinity.</summary>
		static float RaySphere(Vector3 origin, Vector3 direction, Vector3 center, float radius)
		{
			Vector3 oc = origin - center;
			float b = Vector3.Dot(oc, direction), h = b * b - (oc.sqrMagnitude - radius * radius);
			if (h < 0) return Mathf.Infinity;
			float t = -b - Mathf.Sqrt(h);
			return t >= 0 ? t : Mathf.Infinity;
		}

		/// <summary>A collider in world space: a segment a-b swept by radius (sphere, capsule), or a box
		/// of half size around center in the transform's frame. middle and reach bound it.</summary>
		internal struct Shape
		{
			public Collider collider;
			public Rigidbody body;
			public bool box;
			public Vector3 a, b, half, middle;
			public float radius, reach;

			public static Shape Of(Collider c)
			{
				Transform t = c.transform;
				Vector3 scale = t.lossyScale;
				Shape s = new Shape { collider = c, body = c.attachedRigidbody, middle = t.TransformPoint(c.center) };
				scale = new Vector3(Mathf.Abs(scale.x), Mathf.Abs(scale.y), Mathf.Abs(scale.z));
				if (c is BoxCollider)
				{
					s.box = true;
					s.half = ((BoxCollider)c).size * 0.5f;
					s.reach = Vector3.Scale(s.half, scale).magnitude;
					return s;
				}
				float height = 0;
				Vector3 axis = Vector3.up;
				if (c is SphereCollider) s.radius = ((SphereCollider)c).radius * Mathf.Max(scale.x, Mathf.Max(scale.y, scale.z));
				else if (c is CapsuleCollider)
				{
					CapsuleCollider capsule = (CapsuleCollider)c;
					s.radius = capsule.radius * Mathf.Max(scale.x, scale.z);
					height = capsule.height * scale.y;
					axis = t.up;
				}
				else if (c is CharacterController)
				{
					CharacterController controller = (CharacterController)c;
					s.radius = controller.radius * Mathf.Max(scale.x, scale.z);
					height = controller.height * scale.y;
				}
				Vector3 along = axis * Mathf.Max(0, height * 0.5f - s.radius);
				s.a = s.middle - along;
				s.b = s.middle + along;
				s.reach = along.magnitude + s.radius;
				return s;
			}

			public bool Near(Shape other) { return (middle - other.middle).magnitude <= reach + other.reach + 1e-4f; }

			/// <summary>The point of the core (the segment, or the solid box) nearest to p.</summary>
			public Vector3 Closest(Vector3 p)
			{
				if (!box) return ClosestOnSegment(a, b, p);
				Vector3 l = collider.transform.InverseTransformPoint(p) - collider.center;
				l = new Vector3(Mathf.Clamp(l.x, -half.x, half.x), Mathf.Clamp(l.y, -half.y, half.y), Mathf.Clamp(l.z, -half.z, half.z));
				return collider.transform.TransformPoint(l + collider.center);
			}

			/// <summary>For a point inside the box: the outward normal of its nearest face and its depth.</summary>
			public Vector3 FaceOut(Vector3 p, out float depth)
			{
				Transform t = collider.transform;
				Vector3 l = t.InverseTransformPoint(p) - collider.center, scale = t.lossyScale, normal = Vector3.up;
				depth = Mathf.Infinity;
				for (int i = 0; i < 3; i++)
				{
					float d = (half[i] - Mathf.Abs(l[i])) * Mathf.Abs(scale[i]);
					if (d >= depth) continue;
					depth = d;
					normal = Vector3.zero;
					normal[i] = Mathf.Sign(l[i]) * Mathf.Sign(scale[i]);
				}
				depth = Mathf.Max(depth, 0);
				return t.rotation * normal;
			}

			/// <summary>Where a ray (unit direction) enters the shape, with the normal there.</summary>
			public bool Ray(Vector3 origin, Vector3 direction, out float t, out Vector3 normal)
			{
				normal = Vector3.zero;
				t = Mathf.Infinity;
				if (box) return RayBox(origin, direction, ref t, ref normal);
				if ((origin - ClosestOnSegment(a, b, origin)).sqrMagnitude <= radius * radius) return false;
				t = Mathf.Min(RaySphere(origin, direction, a, radius), RaySphere(origin, direction, b, radius));
				Vector3 ab = b - a, oa = origin - a;
				float length2 = ab.sqrMagnitude;
				if (length2 > 1e-12f)
				{
					// the side of the capsule: a cylinder about the segment, between its ends
					Vector3 axis = ab / Mathf.Sqrt(length2);
					Vector3 dp = direction - axis * Vector3.Dot(direction, axis), op = oa - axis * Vector3.Dot(oa, axis);
					float qa = dp.sqrMagnitude, qb = Vector3.Dot(dp, op), h = qb * qb - qa * (op.sqrMagnitude - radius * radius);
					if (qa > 1e-12f && h >= 0)
					{
						float side = (-qb - Mathf.Sqrt(h)) / qa, y = Vector3.Dot(oa + direction * side, axis);
						if (side >= 0 && y >= 0 && y * y <= length2 && side < t) t = side;
					}
				}
				if (float.IsInfinity(t)) return false;
				Vector3 hit = origin + direction * t;
				normal = (hit - ClosestOnSegment(a, b, hit)).normalized;
				return true;
			}

			/// <summary>The ray against the box's slabs in the box's own frame (distances are kept).</summary>
			bool RayBox(Vector3 origin, Vector3 direction, ref float t, ref Vector3 normal)
			{
				Transform tr = collider.transform;
				Vector3 o = tr.InverseTransformPoint(origin) - collider.center;
				Vector3 d = tr.InverseTransformPoint(origin + direction) - collider.center - o;
				float near = -Mathf.Infinity, far = Mathf.Infinity;
				int face = -1;
				for (int i = 0; i < 3; i++)
				{
					if (Mathf.Abs(d[i]) < 1e-9f)
					{
						if (Mathf.Abs(o[i]) > half[i]) return false;
						continue;
					}
					float t1 = (-half[i] - o[i]) / d[i], t2 = (half[i] - o[i]) / d[i];
					if (t1 > t2) { float swap = t1; t1 = t2; t2 = swap; }
					if (t1 > near) { near = t1; face = i; }
					far = Mathf.Min(far, t2);
				}
				if (face < 0 || near > far || near < 0) return false;
				Vector3 scale = tr.lossyScale, local = Vector3.zero;
				local[face] = -Mathf.Sign(d[face]) / (scale[face] != 0 ? scale[face] : 1);
				t = near;
				normal = (tr.rotation * local).normalized;
				return true;
			}
		}
	}
}
