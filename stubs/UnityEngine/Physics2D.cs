// Stand-in for the 2D physics components: Rigidbody2D keeps velocity and mass (AddForce changes the velocity;
// nothing is integrated, positions only move when code moves them), colliders keep their shape values and a
// bounds box. There is no simulation: collisions and triggers are delivered by Host.Collide / Host.Trigger.
namespace UnityEngine
{
	public enum ForceMode2D { Force = 0, Impulse = 1 }

	public partial class Rigidbody2D : Component
	{
		public Vector2 velocity { get; set; }
		public float angularVelocity { get; set; }
		public float mass { get; set; } = 1f;
		public float gravityScale { get; set; } = 1f;
		public bool isKinematic { get; set; }
		public bool simulated { get; set; } = true;

		public Vector2 position
		{
			get { return transform.position; }
			set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
		}

		/// <summary>
		/// Moves the transform at once in this stub, while Unity applies MovePosition during the
		/// next physics step.
		/// </summary>
		public void MovePosition(Vector2 position) => this.position = position;

		public void AddForce(Vector2 force) => AddForce(force, ForceMode2D.Force);

		/// <summary>
		/// Changes the velocity even when isKinematic is set, unlike Unity, where forces have no
		/// effect on a kinematic body.
		/// </summary>
		public void AddForce(Vector2 force, ForceMode2D mode)
		{
			float m = mass > 0f ? mass : 1f;
			velocity += mode == ForceMode2D.Impulse ? force / m : force / m * Time.fixedDeltaTime;
		}
	}

	public partial class Collider2D : Behaviour
	{
		public bool isTrigger { get; set; }
		public Vector2 offset { get; set; }
		public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();

		internal virtual Vector2 LocalSize => Vector2.zero;

		/// <summary>
		/// The box here ignores rotation: its size is the local size times lossyScale on each axis,
		/// and its center is the transformed offset. Unity's bounds enclose the rotated shape, and
		/// for point-based colliders they are centered on the points, so a rotated collider or one
		/// with off-center points gets a different box here.
		/// </summary>
		public Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				Vector2 size = LocalSize;
				return new Bounds(transform.TransformPoint(offset), new Vector3(System.Math.Abs(size.x * s.x), System.Math.Abs(size.y * s.y), 0f));
			}
		}

		internal static Vector2 Extent(Vector2[] points)
		{
			if (points == null || points.Length == 0) return Vector2.zero;
			Vector2 min = points[0], max = points[0];
			foreach (Vector2 p in points) { min = Vector2.Min(min, p); max = Vector2.Max(max, p); }
			return max - min;
		}
	}

	public partial class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = Vector2.one;
		internal override Vector2 LocalSize => size;
	}

	public partial class CircleCollider2D : Collider2D
	{
		public float radius { get; set; } = 0.5f;
		/// <summary>
		/// In bounds each axis is scaled separately, so a non-uniform scale such as (2, 1) gives a
		/// 2 by 1 box. Unity scales a circle's radius by the larger of the x and y scale.
		/// </summary>
		internal override Vector2 LocalSize => new Vector2(radius * 2f, radius * 2f);
	}

	public partial class PolygonCollider2D : Collider2D
	{
		public Vector2[] points { get; set; } = new Vector2[0];
		internal override Vector2 LocalSize => Extent(points);
	}

	public partial class EdgeCollider2D : Collider2D
	{
		public Vector2[] points { get; set; } = new Vector2[0];
		internal override Vector2 LocalSize => Extent(points);
	}

	public partial struct ContactPoint2D
	{
		public Vector2 point { get; internal set; }
		public Vector2 normal { get; internal set; }
		public Collider2D collider { get; internal set; }
		public Collider2D otherCollider { get; internal set; }
	}

	public partial class Collision2D
	{
		public GameObject gameObject { get; internal set; }
		public Collider2D collider { get; internal set; }
		public Collider2D otherCollider { get; internal set; }
		public Rigidbody2D rigidbody { get; internal set; }
		public Rigidbody2D otherRigidbody { get; internal set; }
		public Transform transform => gameObject.transform;
		public ContactPoint2D[] contacts { get; internal set; }
		public Vector2 relativeVelocity { get; internal set; }
	}
}
