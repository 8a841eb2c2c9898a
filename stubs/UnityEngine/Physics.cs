// Stands in for the engine's physics: rigid bodies moved by their velocity, box colliders, fixed
// joints, and the trigger and collision messages, as a plain step rather than a physics engine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode { Force, Impulse }

	[Flags]
	public enum RigidbodyConstraints { None = 0, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32 }

	// Mass 1 and a unit inertia: a force or torque is the change of velocity it gives. No gravity.
	public class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; }
		public RigidbodyConstraints constraints { get; set; }

		public void AddForce(Vector3 force, ForceMode mode)
		{
			velocity = velocity + (mode == ForceMode.Impulse ? force : force * Time.fixedDeltaTime);
		}

		public void AddRelativeTorque(Vector3 torque, ForceMode mode)
		{
			Vector3 t = transform.rotation * torque;
			angularVelocity = angularVelocity + (mode == ForceMode.Impulse ? t : t * Time.fixedDeltaTime);
		}
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
	}

	public class BoxCollider : Collider
	{
		public Vector3 size { get; set; } = Vector3.one;
		public Vector3 center { get; set; }

		// The world box: the axis-aligned box around the scaled, turned box.
		internal void Bounds(out Vector3 min, out Vector3 max)
		{
			Vector3 s = transform.lossyScale;
			Quaternion r = transform.rotation;
			Vector3 c = transform.position + r * new Vector3(center.x * s.x, center.y * s.y, center.z * s.z);
			Vector3 a = r * new Vector3(size.x * s.x / 2, 0, 0), b = r * new Vector3(0, size.y * s.y / 2, 0), d = r * new Vector3(0, 0, size.z * s.z / 2);
			Vector3 e = new Vector3(Math.Abs(a.x) + Math.Abs(b.x) + Math.Abs(d.x), Math.Abs(a.y) + Math.Abs(b.y) + Math.Abs(d.y), Math.Abs(a.z) + Math.Abs(b.z) + Math.Abs(d.z));
			min = c - e;
			max = c + e;
		}
	}

	// The connected body is held to this object: it follows it and its own velocity is cancelled.
	public class Joint : Component
	{
		Rigidbody m_body;
		internal Vector3 m_anchor;

		public Rigidbody connectedBody
		{
			get { return m_body; }
			set { m_body = value; m_anchor = transform.position; }
		}
	}

	public class FixedJoint : Joint
	{
	}

	public struct ContactPoint
	{
		public Vector3 normal { get; internal set; }
	}

	public class Collision
	{
		internal Collision(GameObject go, ContactPoint[] contacts, Vector3 impactForceSum)
		{
			gameObject = go;
			this.contacts = contacts;
			this.impactForceSum = impactForceSum;
		}

		public GameObject gameObject { get; private set; }
		public ContactPoint[] contacts { get; private set; }
		public Vector3 impactForceSum { get; private set; }
	}

	internal static class Physics
	{
		// Boxes this close count as touching, so a body resting or sliding on a wall keeps its contact.
		const float Skin = 0.01f;

		// The pairs in contact after the last step: (a collider of a body, the collider it touches).
		static HashSet<(BoxCollider, BoxCollider)> s_contacts = new HashSet<(BoxCollider, BoxCollider)>();

		internal static void Step(float dt)
		{
			List<Rigidbody> bodies = new List<Rigidbody>();
			List<BoxCollider> boxes = new List<BoxCollider>();
			List<Joint> joints = new List<Joint>();
			foreach (GameObject go in new List<GameObject>(Engine.Objects))
				if (go.active)
					foreach (Component c in go.components)
					{
						if (c is Rigidbody) bodies.Add((Rigidbody)c);
						else if (c is BoxCollider && ((BoxCollider)c).enabled) boxes.Add((BoxCollider)c);
						else if (c is Joint) joints.Add((Joint)c);
					}

			// Held bodies follow the object of their joint.
			HashSet<Rigidbody> held = new HashSet<Rigidbody>();
			foreach (Joint j in joints)
			{
				Rigidbody b = j.connectedBody;
				if (b == null) continue;
				held.Add(b);
				Rigidbody own = j.GetComponent<Rigidbody>();
				if (own != null) held.Add(own);
				b.transform.position = b.transform.position + (j.transform.position - j.m_anchor);
				j.m_anchor = j.transform.position;
			}

			Dictionary<Rigidbody, Vector3> moves = new Dictionary<Rigidbody, Vector3>();
			foreach (Rigidbody b in bodies)
			{
				if (held.Contains(b))
				{
					b.velocity = b.angularVelocity = Vector3.zero;
					continue;
				}
				Vector3 v = b.velocity * dt, w = b.angularVelocity * dt;
				if ((b.constraints & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0;
				if ((b.constraints & RigidbodyConstraints.FreezeRotationX) != 0) w.x = 0;
				if ((b.constraints & RigidbodyConstraints.FreezeRotationY) != 0) w.y = 0;
				b.transform.position = b.transform.position + v;
				float angle = (float)Math.Sqrt(w.sqrMagnitude);
				if (angle > 0) b.transform.rotation = Quaternion.AngleAxis(angle * 180 / Mathf.PI, w / angle) * b.transform.rotation;
				moves[b] = v;
			}

			// Overlaps. The faster of two bodies is the one pushed out of a solid box.
			Dictionary<BoxCollider, Rigidbody> owner = new Dictionary<BoxCollider, Rigidbody>();
			foreach (BoxCollider c in boxes) owner[c] = BodyOf(c);
			bodies.Sort((p, q) => q.velocity.sqrMagnitude.CompareTo(p.velocity.sqrMagnitude));
			HashSet<(BoxCollider, BoxCollider)> now = new HashSet<(BoxCollider, BoxCollider)>();
			List<Action> sends = new List<Action>();
			foreach (Rigidbody b in bodies)
				foreach (BoxCollider c in boxes)
				{
					if (owner[c] != b) continue;
					foreach (BoxCollider o in boxes)
					{
						if (Under(o.transform, b.transform) || now.Contains((o, c)) || now.Contains((c, o))) continue;
						Vector3 cMin, cMax, oMin, oMax;
						c.Bounds(out cMin, out cMax);
						o.Bounds(out oMin, out oMax);
						if (!Overlap(cMin, cMax, oMin, oMax)) continue;
						(BoxCollider, BoxCollider) key = s_contacts.Contains((o, c)) ? (o, c) : (c, o);
						now.Add(key);
						bool isNew = !s_contacts.Contains(key);
						if (c.isTrigger || o.isTrigger)
						{
							if (isNew) sends.Add(delegate { Send(c, "OnTriggerEnter", o); Send(o, "OnTriggerEnter", c); });
							continue;
						}
						Vector3 move;
						moves.TryGetValue(b, out move);
						Vector3 n = Normal(cMin, cMax, oMin, oMax, move);
						Rigidbody ob = owner[o];
						Vector3 relative = b.velocity - (ob != null ? ob.velocity : Vector3.zero);
						// Push the body out of the box and take away its speed into it.
						float depth = n.x != 0 ? Math.Min(cMax.x - oMin.x, oMax.x - cMin.x) : Math.Min(cMax.y - oMin.y, oMax.y - cMin.y);
						if (depth > 0) b.transform.position = b.transform.position + n * depth;
						float into = relative.x * n.x + relative.y * n.y;
						if (into < 0) b.velocity = b.velocity - n * into;
						if (isNew)
						{
							Collision mine = new Collision(Target(o), new ContactPoint[] { new ContactPoint { normal = n } }, -relative);
							Collision theirs = new Collision(Target(c), new ContactPoint[] { new ContactPoint { normal = -n } }, relative);
							sends.Add(delegate { Engine.Send(Target(c), "OnCollisionEnter", mine); Engine.Send(Target(o), "OnCollisionEnter", theirs); });
						}
					}
				}

			// Ended contacts; a pair whose collider is gone, disabled or inactive is dropped silently.
			foreach ((BoxCollider, BoxCollider) key in s_contacts)
			{
				BoxCollider a = key.Item1, b = key.Item2;
				if (now.Contains(key) || !Alive(a) || !Alive(b)) continue;
				if (a.isTrigger || b.isTrigger)
					sends.Add(delegate { Send(a, "OnTriggerExit", b); Send(b, "OnTriggerExit", a); });
				else
					sends.Add(delegate
					{
						Engine.Send(Target(a), "OnCollisionExit", new Collision(Target(b), new ContactPoint[0], Vector3.zero));
						Engine.Send(Target(b), "OnCollisionExit", new Collision(Target(a), new ContactPoint[0], Vector3.zero));
					});
			}
			s_contacts = now;
			foreach (Action send in sends) send();
		}

		static bool Overlap(Vector3 aMin, Vector3 aMax, Vector3 bMin, Vector3 bMax)
		{
			return aMin.x <= bMax.x + Skin && bMin.x <= aMax.x + Skin && aMin.y <= bMax.y + Skin && bMin.y <= aMax.y + Skin
				&& aMin.z <= bMax.z + Skin && bMin.z <= aMax.z + Skin;
		}

		// The face of the other box nearest to the body, in the plane of the game (x, y): the side
		// it came through when it was clear of it before this step's move, else the shallowest.
		static Vector3 Normal(Vector3 cMin, Vector3 cMax, Vector3 oMin, Vector3 oMax, Vector3 move)
		{
			bool clearX = cMin.x - move.x > oMax.x + Skin || cMax.x - move.x < oMin.x - Skin;
			bool clearY = cMin.y - move.y > oMax.y + Skin || cMax.y - move.y < oMin.y - Skin;
			float dx = Math.Min(cMax.x - oMin.x, oMax.x - cMin.x), dy = Math.Min(cMax.y - oMin.y, oMax.y - cMin.y);
			bool onX = clearX != clearY ? clearX : dx < dy;
			if (onX) return new Vector3(cMax.x - oMin.x < oMax.x - cMin.x ? -1 : 1, 0, 0);
			return new Vector3(0, cMax.y - oMin.y < oMax.y - cMin.y ? -1 : 1, 0);
		}

		static Rigidbody BodyOf(Collider c)
		{
			for (Transform t = c.transform; t != null; t = t.parent)
			{
				Rigidbody b = t.GetComponent<Rigidbody>();
				if (b != null) return b;
			}
			return null;
		}

		static bool Under(Transform t, Transform root)
		{
			for (; t != null; t = t.parent)
				if (t == root) return true;
			return false;
		}

		// Messages go to the body's object, or to the collider's own when it has no body.
		static GameObject Target(Collider c)
		{
			Rigidbody b = BodyOf(c);
			return b != null ? b.gameObject : c.gameObject;
		}

		static void Send(Collider to, string message, Collider other)
		{
			Engine.Send(Target(to), message, other);
		}

		static bool Alive(Collider c)
		{
			return c != null && c.enabled && c.gameObject.active && Target(c).active;
		}
	}
}
