// Stand-in for the Unity engine (not Unity's code): plain 2D physics with box colliders. Bodies move
// and fall; colliders meet as in Unity (a pair needs a body, colliders of one body never meet) and
// the trigger and collision messages go to the collider's object and its body's object.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float gravityScale = 1f;
		public bool isKinematic;

		public Vector2 position
		{
			get { return transform.position; }
			set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
		}
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Vector2 offset;

		public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }

		internal virtual bool bounds(out Vector2 min, out Vector2 max)
		{
			min = max = transform.position;
			// A collider that is not a box never meets anything in this stub, unlike Unity, where
			// circle and other shapes collide too.
			return false;
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);

		internal override bool bounds(out Vector2 min, out Vector2 max)
		{
			// The box ignores the transform's rotation in this stub, where Unity turns the
			// collider with its object.
			Vector3 s = transform.lossyScale, p = transform.position;
			float cx = p.x + offset.x * s.x, cy = p.y + offset.y * s.y;
			float hw = Math.Abs(size.x * s.x) / 2, hh = Math.Abs(size.y * s.y) / 2;
			min = new Vector2(cx - hw, cy - hh);
			max = new Vector2(cx + hw, cy + hh);
			return true;
		}
	}

	public class Collision2D
	{
		public Collider2D collider;
		public Rigidbody2D rigidbody { get { return collider.attachedRigidbody; } }
		public GameObject gameObject { get { return rigidbody != null ? rigidbody.gameObject : collider.gameObject; } }
	}

	public static class Physics2D
	{
		public static Vector2 gravity = new Vector2(0, -9.81f);
		static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

		internal static void reset() { contacts.Clear(); }

		static IEnumerable<T> live<T>() where T : Component
		{
			return Engine.objects.Where(o => !o.destroyed && !o.isPrefab && o.activeInHierarchy)
				.SelectMany(o => o.components).OfType<T>().Where(c => !c.destroyed).ToList();
		}

		internal static void step(float dt)
		{
			if (dt <= 0) return;
			foreach (Rigidbody2D body in live<Rigidbody2D>())
			{
				if (!body.isKinematic) body.velocity = body.velocity + gravity * (body.gravityScale * dt);
				if (body.velocity.x != 0 || body.velocity.y != 0) body.position = body.position + body.velocity * dt;
			}
			List<Collider2D> colliders = live<Collider2D>().Where(c => c.enabled).ToList();
			HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider2D a = colliders[i], b = colliders[j];
					Rigidbody2D ra = a.attachedRigidbody, rb = b.attachedRigidbody;
					if ((ra == null && rb == null) || (ra != null && ra == rb)) continue;
					if (!a.bounds(out Vector2 amin, out Vector2 amax) || !b.bounds(out Vector2 bmin, out Vector2 bmax)) continue;
					if (amin.x >= bmax.x || bmin.x >= amax.x || amin.y >= bmax.y || bmin.y >= amax.y) continue;
					now.Add((a, b));
					bool trigger = a.isTrigger || b.isTrigger;
					if (!trigger) separate(a, ra, amin, amax, b, rb, bmin, bmax);
					if (contacts.Contains((a, b))) continue;
					if (trigger)
					{
						deliver(a, "OnTriggerEnter2D", b);
						deliver(b, "OnTriggerEnter2D", a);
					}
					else
					{
						deliver(a, "OnCollisionEnter2D", new Collision2D { collider = b });
						deliver(b, "OnCollisionEnter2D", new Collision2D { collider = a });
					}
				}
			// Only trigger pairs get an exit message in this stub; Unity also sends
			// OnCollisionExit2D, and it sends the Stay messages on each step, which this stub
			// never sends.
			foreach ((Collider2D a, Collider2D b) in contacts)
				if (!now.Contains((a, b)) && a != null && b != null && (a.isTrigger || b.isTrigger))
				{
					deliver(a, "OnTriggerExit2D", b);
					deliver(b, "OnTriggerExit2D", a);
				}
			contacts = now;
		}

		// A solid contact pushes a moving body out the shorter way and stops it along that axis.
		static void separate(Collider2D a, Rigidbody2D ra, Vector2 amin, Vector2 amax, Collider2D b, Rigidbody2D rb, Vector2 bmin, Vector2 bmax)
		{
			Rigidbody2D body = ra != null && !ra.isKinematic ? ra : rb != null && !rb.isKinematic ? rb : null;
			if (body == null) return;
			float sign = body == ra ? 1 : -1;
			float up = bmax.y - amin.y, down = amax.y - bmin.y, right = bmax.x - amin.x, left = amax.x - bmin.x;
			float dy = up < down ? up : -down, dx = right < left ? right : -left;
			if (Math.Abs(dy) <= Math.Abs(dx))
			{
				body.position = body.position + new Vector2(0, dy * sign);
				body.velocity = new Vector2(body.velocity.x, 0);
			}
			else
			{
				body.position = body.position + new Vector2(dx * sign, 0);
				body.velocity = new Vector2(0, body.velocity.y);
			}
		}

		static void deliver(Collider2D to, string message, object arg)
		{
			if (to == null || to.gameObject == null) return;
			Engine.send(to.gameObject, message, arg);
			Rigidbody2D body = to.attachedRigidbody;
			if (body != null && body.gameObject != to.gameObject) Engine.send(body.gameObject, message, arg);
		}
	}
}
