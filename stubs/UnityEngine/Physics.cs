// Stands in for UnityEngine's physics: colliders and bodies keep their values and move the transform as told; queries find nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode { Force, Acceleration = 5, Impulse = 1, VelocityChange = 2 }
	public enum QueryTriggerInteraction { UseGlobal, Ignore, Collide }
	public enum CollisionDetectionMode { Discrete, Continuous, ContinuousDynamic, ContinuousSpeculative }
	public enum RigidbodyInterpolation { None, Interpolate, Extrapolate }
	[Flags] public enum RigidbodyConstraints { None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126 }
	[Flags] public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

	public class Collider : Component
	{
		[SerializeField] bool m_Enabled = true;
		public bool enabled { get => m_Enabled; set => m_Enabled = value; }
		public bool isTrigger { get; set; }
		public PhysicMaterial material { get; set; }
		public PhysicMaterial sharedMaterial { get; set; }
		public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
		/// <summary>
		/// The bounds are a box at the transform's position sized by its lossy scale, whatever the
		/// collider's shape, whereas Unity gives the world-space bounds of the actual collider
		/// shape.
		/// </summary>
		public virtual Bounds bounds => new Bounds(transform.position, transform.lossyScale);
		public Vector3 ClosestPoint(Vector3 p) => bounds.ClosestPoint(p);
		public Vector3 ClosestPointOnBounds(Vector3 p) => bounds.ClosestPoint(p);
		/// <summary>
		/// This always misses and leaves hit at its default, unlike Unity, which casts the ray
		/// against this collider.
		/// </summary>
		public bool Raycast(Ray r, out RaycastHit hit, float d) { hit = default; return false; }
	}
	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
		public override Bounds bounds => new Bounds(transform.TransformPoint(center), Vector3.Scale(size, transform.lossyScale));
	}
	public class SphereCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		/// <summary>
		/// Only the x component of the lossy scale sizes the sphere, whereas Unity scales the
		/// radius by the largest axis of the scale.
		/// </summary>
		public override Bounds bounds => new Bounds(transform.TransformPoint(center), Vector3.one * radius * 2f * transform.lossyScale.x);
	}
	/// <summary>
	/// With no bounds override, center, radius, height and direction are ignored, and bounds fall
	/// back to the transform-sized box from Collider.
	/// </summary>
	public class CapsuleCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2f;
		public int direction { get; set; } = 1;
	}
	public class MeshCollider : Collider
	{
		public Mesh sharedMesh { get; set; }
		public bool convex { get; set; }
	}
	public class WheelCollider : Collider { }
	public class TerrainCollider : Collider { }

	public class CharacterController : Collider
	{
		public float height { get; set; } = 2f;
		public float radius { get; set; } = 0.5f;
		public Vector3 center { get; set; }
		public float slopeLimit { get; set; } = 45f;
		public float stepOffset { get; set; } = 0.3f;
		public float skinWidth { get; set; } = 0.08f;
		public float minMoveDistance { get; set; }
		public bool detectCollisions { get; set; } = true;
		public bool enableOverlapRecovery { get; set; } = true;
		/// <summary>No ground is simulated: the host says whether the controller stands on something.</summary>
		public bool isGrounded { get; set; }
		public Vector3 velocity { get; private set; }
		public CollisionFlags collisionFlags { get; private set; }
		/// <summary>
		/// The transform moves by the full motion with no sweep or collision, unlike Unity, which
		/// stops the controller at colliders. The flags report Below only when the host has set
		/// isGrounded.
		/// </summary>
		public CollisionFlags Move(Vector3 motion)
		{
			transform.position += motion;
			velocity = Time.deltaTime > 0 ? motion / Time.deltaTime : Vector3.zero;
			collisionFlags = isGrounded ? CollisionFlags.Below : CollisionFlags.None;
			return collisionFlags;
		}
		/// <summary>
		/// The whole speed is applied, y included, and no gravity is added, unlike Unity, which
		/// ignores y and applies gravity itself.
		/// </summary>
		public bool SimpleMove(Vector3 speed) { Move(speed * Time.deltaTime); return isGrounded; }
	}

	public class Rigidbody : Component
	{
		/// <summary>
		/// No step ever adds velocity to the position, so a body moves only through position,
		/// MovePosition or the transform. Unity's simulation integrates velocity, gravity and drag
		/// each physics step.
		/// </summary>
		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; }
		public float mass { get; set; } = 1f;
		public float drag { get; set; }
		public float angularDrag { get; set; } = 0.05f;
		public bool useGravity { get; set; } = true;
		public bool isKinematic { get; set; }
		public bool freezeRotation { get; set; }
		public bool detectCollisions { get; set; } = true;
		public float maxAngularVelocity { get; set; } = 7f;
		public Vector3 centerOfMass { get; set; }
		public RigidbodyConstraints constraints { get; set; }
		public CollisionDetectionMode collisionDetectionMode { get; set; }
		public RigidbodyInterpolation interpolation { get; set; }
		public Vector3 position { get => transform.position; set => transform.position = value; }
		public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }
		public void MovePosition(Vector3 p) => transform.position = p;
		public void MoveRotation(Quaternion q) => transform.rotation = q;
		public void AddForce(Vector3 f) => AddForce(f, ForceMode.Force);
		/// <summary>
		/// Velocity changes at once, whereas Unity applies forces at the next physics step. For
		/// example, ForceMode.Force with f = (10,0,0), mass 2 and fixedDeltaTime 0.02 adds 0.1 to
		/// velocity.x.
		/// </summary>
		public void AddForce(Vector3 f, ForceMode mode)
		{
			if (isKinematic) return;
			switch (mode)
			{
				case ForceMode.Force: velocity += f / mass * Time.fixedDeltaTime; break;
				case ForceMode.Acceleration: velocity += f * Time.fixedDeltaTime; break;
				case ForceMode.Impulse: velocity += f / mass; break;
				case ForceMode.VelocityChange: velocity += f; break;
			}
		}
		public void AddForce(float x, float y, float z) => AddForce(new Vector3(x, y, z));
		public void AddRelativeForce(Vector3 f) => AddForce(transform.TransformDirection(f));
		public void AddRelativeForce(Vector3 f, ForceMode m) => AddForce(transform.TransformDirection(f), m);
		public void AddTorque(Vector3 t) { }
		public void AddTorque(Vector3 t, ForceMode m) { }
		public void AddRelativeTorque(Vector3 t) { }
		public void AddRelativeTorque(Vector3 t, ForceMode m) { }
		public void AddExplosionForce(float force, Vector3 pos, float radius) => AddExplosionForce(force, pos, radius, 0f, ForceMode.Force);
		public void AddExplosionForce(float force, Vector3 pos, float radius, float up) => AddExplosionForce(force, pos, radius, up, ForceMode.Force);
		/// <summary>
		/// The upwards modifier is ignored, unlike Unity, which shifts the apparent explosion point
		/// by it. With radius 5 and the body 2 away, the push is 0.6 of force along the line from
		/// the explosion.
		/// </summary>
		public void AddExplosionForce(float force, Vector3 pos, float radius, float up, ForceMode mode)
		{
			var d = transform.position - pos;
			if (d.magnitude > radius) return;
			AddForce(d.normalized * force * (1f - d.magnitude / radius), mode);
		}
		/// <summary>
		/// The position is ignored, so no torque results, unlike Unity.
		/// </summary>
		public void AddForceAtPosition(Vector3 f, Vector3 p) => AddForce(f);
		public void AddForceAtPosition(Vector3 f, Vector3 p, ForceMode m) => AddForce(f, m);
		public void Sleep() { velocity = Vector3.zero; }
		public void WakeUp() { }
		public bool IsSleeping() => velocity == Vector3.zero;
	}
	public class Joint : Component { public Rigidbody connectedBody { get; set; } public float breakForce { get; set; } = float.PositiveInfinity; }
	public class CharacterJoint : Joint { }
	public class HingeJoint : Joint { }
	public class FixedJoint : Joint { }
	public class ConfigurableJoint : Joint { }

	public struct RaycastHit
	{
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public Collider collider { get; set; }
		public Transform transform => collider?.transform;
		public Rigidbody rigidbody => collider?.attachedRigidbody;
		public Vector2 textureCoord => Vector2.zero;
		public int triangleIndex => -1;
	}
	public struct ContactPoint
	{
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public Collider thisCollider { get; set; }
		public Collider otherCollider { get; set; }
		public float separation { get; set; }
	}
	/// <summary>What OnCollisionEnter receives; the host builds one to send the message the engine would.</summary>
	public class Collision
	{
		public Collider collider { get; set; }
		public GameObject gameObject => collider?.gameObject;
		public Transform transform => collider?.transform;
		public Rigidbody rigidbody => collider?.attachedRigidbody;
		public Vector3 relativeVelocity { get; set; }
		public Vector3 impulse { get; set; }
		public ContactPoint[] contacts { get; set; } = new ContactPoint[0];
		public int contactCount => contacts.Length;
		public ContactPoint GetContact(int i) => contacts[i];
		public Collision() { }
		public Collision(Collider c) { collider = c; contacts = new[] { new ContactPoint { point = c != null ? c.transform.position : Vector3.zero, normal = Vector3.up, otherCollider = c } }; }
	}
	/// <summary>What OnControllerColliderHit receives.</summary>
	public class ControllerColliderHit
	{
		public CharacterController controller { get; set; }
		public Collider collider { get; set; }
		public GameObject gameObject => collider?.gameObject;
		public Transform transform => collider?.transform;
		public Rigidbody rigidbody => collider?.attachedRigidbody;
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public Vector3 moveDirection { get; set; }
		public float moveLength { get; set; }
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = -5, AllLayers = -1, IgnoreRaycastLayer = 4;
		/// <summary>
		/// Nothing in this stub applies gravity to any body.
		/// </summary>
		public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);
		public static bool autoSyncTransforms { get; set; }
		public static bool queriesHitTriggers { get; set; } = true;
		public static void SyncTransforms() { }
		public static void IgnoreCollision(Collider a, Collider b) { }
		public static void IgnoreCollision(Collider a, Collider b, bool ignore) { }
		public static void IgnoreLayerCollision(int a, int b, bool ignore = true) { }
		public static bool Raycast(Vector3 o, Vector3 d) => false;
		public static bool Raycast(Vector3 o, Vector3 d, float maxDistance) => false;
		public static bool Raycast(Vector3 o, Vector3 d, float maxDistance, int mask) => false;
		public static bool Raycast(Vector3 o, Vector3 d, float maxDistance, int mask, QueryTriggerInteraction q) => false;
		public static bool Raycast(Vector3 o, Vector3 d, out RaycastHit hit) { hit = default; return false; }
		public static bool Raycast(Vector3 o, Vector3 d, out RaycastHit hit, float maxDistance) { hit = default; return false; }
		public static bool Raycast(Vector3 o, Vector3 d, out RaycastHit hit, float maxDistance, int mask) { hit = default; return false; }
		public static bool Raycast(Vector3 o, Vector3 d, out RaycastHit hit, float maxDistance, int mask, QueryTriggerInteraction q) { hit = default; return false; }
		public static bool Raycast(Ray r) => false;
		public static bool Raycast(Ray r, float maxDistance) => false;
		public static bool Raycast(Ray r, float maxDistance, int mask) => false;
		public static bool Raycast(Ray r, out RaycastHit hit) { hit = default; return false; }
		public static bool Raycast(Ray r, out RaycastHit hit, float maxDistance) { hit = default; return false; }
		public static bool Raycast(Ray r, out RaycastHit hit, float maxDistance, int mask) { hit = default; return false; }
		public static bool Raycast(Ray r, out RaycastHit hit, float maxDistance, int mask, QueryTriggerInteraction q) { hit = default; return false; }
		public static RaycastHit[] RaycastAll(Vector3 o, Vector3 d, float maxDistance = float.PositiveInfinity, int mask = -5) => new RaycastHit[0];
		public static RaycastHit[] RaycastAll(Vector3 o, Vector3 d, float maxDistance, int mask, QueryTriggerInteraction q) => new RaycastHit[0];
		public static RaycastHit[] RaycastAll(Ray r, float maxDistance = float.PositiveInfinity, int mask = -5) => new RaycastHit[0];
		public static int RaycastNonAlloc(Ray r, RaycastHit[] results, float maxDistance = float.PositiveInfinity, int mask = -5) => 0;
		public static int RaycastNonAlloc(Vector3 o, Vector3 d, RaycastHit[] results, float maxDistance = float.PositiveInfinity, int mask = -5) => 0;
		public static bool Linecast(Vector3 a, Vector3 b) => false;
		public static bool Linecast(Vector3 a, Vector3 b, int mask) => false;
		public static bool Linecast(Vector3 a, Vector3 b, out RaycastHit hit) { hit = default; return false; }
		public static bool Linecast(Vector3 a, Vector3 b, out RaycastHit hit, int mask) { hit = default; return false; }
		public static bool Linecast(Vector3 a, Vector3 b, out RaycastHit hit, int mask, QueryTriggerInteraction q) { hit = default; return false; }
		public static bool SphereCast(Vector3 o, float r, Vector3 d, out RaycastHit hit) { hit = default; return false; }
		public static bool SphereCast(Vector3 o, float r, Vector3 d, out RaycastHit hit, float maxDistance) { hit = default; return false; }
		public static bool SphereCast(Vector3 o, float r, Vector3 d, out RaycastHit hit, float maxDistance, int mask) { hit = default; return false; }
		public static bool SphereCast(Vector3 o, float r, Vector3 d, out RaycastHit hit, float maxDistance, int mask, QueryTriggerInteraction q) { hit = default; return false; }
		public static bool SphereCast(Ray ray, float r, out RaycastHit hit, float maxDistance) { hit = default; return false; }
		public static bool SphereCast(Ray ray, float r, out RaycastHit hit, float maxDistance, int mask) { hit = default; return false; }
		public static RaycastHit[] SphereCastAll(Vector3 o, float r, Vector3 d, float maxDistance = float.PositiveInfinity, int mask = -5) => new RaycastHit[0];
		public static RaycastHit[] SphereCastAll(Vector3 o, float r, Vector3 d, float maxDistance, int mask, QueryTriggerInteraction q) => new RaycastHit[0];
		public static RaycastHit[] SphereCastAll(Ray ray, float r, float maxDistance = float.PositiveInfinity, int mask = -5) => new RaycastHit[0];
		public static bool CapsuleCast(Vector3 a, Vector3 b, float r, Vector3 d, out RaycastHit hit, float maxDistance = float.PositiveInfinity, int mask = -5) { hit = default; return false; }
		public static Collider[] OverlapSphere(Vector3 p, float r) => new Collider[0];
		public static Collider[] OverlapSphere(Vector3 p, float r, int mask) => new Collider[0];
		public static Collider[] OverlapSphere(Vector3 p, float r, int mask, QueryTriggerInteraction q) => new Collider[0];
		public static int OverlapSphereNonAlloc(Vector3 p, float r, Collider[] results, int mask = -1) => 0;
		public static Collider[] OverlapBox(Vector3 c, Vector3 h) => new Collider[0];
		public static Collider[] OverlapBox(Vector3 c, Vector3 h, Quaternion q) => new Collider[0];
		public static Collider[] OverlapBox(Vector3 c, Vector3 h, Quaternion q, int mask) => new Collider[0];
		public static Collider[] OverlapCapsule(Vector3 a, Vector3 b, float r, int mask = -1) => new Collider[0];
		public static bool CheckSphere(Vector3 p, float r, int mask = -5) => false;
		public static bool CheckBox(Vector3 c, Vector3 h) => false;
		public static bool CheckCapsule(Vector3 a, Vector3 b, float r, int mask = -5) => false;
	}
}
