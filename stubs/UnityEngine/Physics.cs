// Stand-in for Unity's physics, camera and navigation (UnityEngine): raycasts against box
// colliders, a top-down orthographic camera, agents that walk straight to their destination.
using System;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
	}

	public class Rigidbody : Component
	{
		public bool isKinematic { get; set; }
		public Vector3 velocity { get; set; }
	}

	public class CharacterController : Collider
	{
		public Vector3 velocity { get; private set; }

		/// <summary>Moves by speed per second over the ground, ignoring y.</summary>
		public bool SimpleMove(Vector3 speed)
		{
			// Unlike Unity, no gravity or collision is applied, and the result is always true
			// rather than whether the controller ends up grounded.
			velocity = new Vector3(speed.x, 0, speed.z);
			transform.position += velocity * Time.deltaTime;
			return true;
		}
	}

	public struct LayerMask
	{
		public int value;
		public static implicit operator int(LayerMask mask) => mask.value;
		public static implicit operator LayerMask(int value) => new LayerMask { value = value };
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Barrier" };
		public static int NameToLayer(string layerName) => Array.IndexOf(names, layerName);
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~(1 << 2);

		public static bool Raycast(Ray ray, out RaycastHit hitInfo) => Raycast(ray, out hitInfo, Mathf.Infinity, DefaultRaycastLayers);

		/// <summary>The nearest enabled BoxCollider of an active object on the masked layers; a ray that starts inside a box does not hit it.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit { distance = Mathf.Infinity };
			// Only BoxColliders are tested, and their boxes ignore the object's rotation and
			// scale; Unity hits every collider type and turns and scales boxes with their
			// transform.
			foreach (BoxCollider box in Object.FindObjectsOfType(typeof(BoxCollider)))
			{
				if (!box.enabled || (layerMask & (1 << box.gameObject.layer)) == 0) continue;
				Vector3 min = box.transform.position + box.center - box.size / 2, max = min + box.size;
				float near = float.NegativeInfinity, far = maxDistance;
				for (int axis = 0; axis < 3 && near <= far; axis++)
				{
					float o = Axis(ray.origin, axis), d = Axis(ray.direction, axis);
					if (Math.Abs(d) < 1e-8f) { if (o < Axis(min, axis) || o > Axis(max, axis)) far = -1; continue; }
					float t1 = (Axis(min, axis) - o) / d, t2 = (Axis(max, axis) - o) / d;
					near = Math.Max(near, Math.Min(t1, t2));
					far = Math.Min(far, Math.Max(t1, t2));
				}
				if (near >= 0 && near <= far && near < hitInfo.distance)
					hitInfo = new RaycastHit { distance = near, point = ray.GetPoint(near), collider = box };
			}
			return hitInfo.collider != null;
		}

		static float Axis(Vector3 v, int axis) => axis == 0 ? v.x : axis == 1 ? v.y : v.z;
	}

	public static class Screen
	{
		public static int width = 640;
		public static int height = 480;
	}

	public class Display
	{
		public static Display main { get; } = new Display();
		public int systemWidth => Screen.width;
		public int systemHeight => Screen.height;
	}

	/// <summary>A camera looking straight down (-y), screen up along +z, with an orthographic size.</summary>
	public class Camera : Behaviour
	{
		public float orthographicSize { get; set; } = 5;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000;

		public static Camera main => (Camera)Object.FindObjectsOfType(typeof(Camera)).FirstOrDefault(c => ((Camera)c).tag == "MainCamera");

		float HalfWidth => orthographicSize * Screen.width / Screen.height;

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x / Screen.width * 2 - 1) * HalfWidth, c.y - p.z, c.z + (p.y / Screen.height * 2 - 1) * orthographicSize);
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(((p.x - c.x) / HalfWidth + 1) / 2 * Screen.width, ((p.z - c.z) / orthographicSize + 1) / 2 * Screen.height, c.y - p.y);
		}

		public Ray ScreenPointToRay(Vector3 p) => new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, nearClipPlane)), Vector3.down);

		internal Plane[] FrustumPlanes()
		{
			Vector3 c = transform.position;
			return new[]
			{
				new Plane(Vector3.right, c + Vector3.left * HalfWidth), new Plane(Vector3.left, c + Vector3.right * HalfWidth),
				new Plane(Vector3.forward, c + Vector3.back * orthographicSize), new Plane(Vector3.back, c + Vector3.forward * orthographicSize),
				new Plane(Vector3.down, c + Vector3.down * nearClipPlane), new Plane(Vector3.up, c + Vector3.down * farClipPlane),
			};
		}
	}

	public static class GeometryUtility
	{
		public static Plane[] CalculateFrustumPlanes(Camera camera) => camera.FrustumPlanes();

		/// <summary>True when the box lies at least partly on the inner side of every plane.</summary>
		public static bool TestPlanesAABB(Plane[] planes, Bounds bounds) => planes.All(p =>
			p.GetDistanceToPoint(new Vector3(
				p.normal.x >= 0 ? bounds.max.x : bounds.min.x,
				p.normal.y >= 0 ? bounds.max.y : bounds.min.y,
				p.normal.z >= 0 ? bounds.max.z : bounds.min.z)) >= 0);
	}

	public enum NavMeshPathStatus { PathComplete, PathPartial, PathInvalid }

	/// <summary>Walks straight to its destination at its speed, with no obstacles.</summary>
	public class NavMeshAgent : Behaviour
	{
		public float speed { get; set; } = 3.5f;
		public bool updateRotation { get; set; } = true;
		public Vector3 destination { get; private set; }
		public bool hasPath { get; private set; }
		/// <summary>A straight path needs no computing, so it is never pending.</summary>
		public bool pathPending => false;
		public NavMeshPathStatus pathStatus => NavMeshPathStatus.PathComplete;
		public float remainingDistance => hasPath ? Vector3.Distance(transform.position, destination) : 0;
		bool stopped;

		public bool SetDestination(Vector3 target)
		{
			destination = target;
			hasPath = true;
			return true;
		}

		public void Stop() => stopped = true;
		public void Resume() => stopped = false;

		internal void Move()
		{
			if (!isActiveAndEnabled || !hasPath || stopped) return;
			Vector3 from = transform.position;
			transform.position = Vector3.MoveTowards(from, destination, speed * Time.deltaTime);
			Vector3 step = transform.position - from;
			if (updateRotation && step.sqrMagnitude > 0) transform.rotation = Quaternion.LookRotation(new Vector3(step.x, 0, step.z));
		}
	}
}
