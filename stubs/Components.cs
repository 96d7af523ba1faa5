// Plain stand-in for the Unity engine's physics, animation, camera, cloth and mesh components: they hold
// what the scripts set and read. Engine.Step moves the bodies; there is no gravity, bounce or rendering.
namespace UnityEngine
{
    public enum ForceMode { Force, Impulse }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public float maxAngularVelocity = 7, mass = 1;

        /// <summary>Impulse adds force/mass at once; Force adds force/mass over one frame.</summary>
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) =>
            velocity += force / mass * (mode == ForceMode.Impulse ? 1 : Time.deltaTime);

        public void AddForce(float x, float y, float z) => AddForce(new Vector3(x, y, z));
    }

    /// <summary>Collides by its axis-aligned bounds around the object's position.</summary>
    public abstract class Collider : Component
    {
        public bool isTrigger;
        internal abstract Vector3 extents { get; }

        internal bool Overlaps(Collider other)
        {
            Vector3 d = transform.position - other.transform.position, e = extents + other.extents;
            return System.Math.Abs(d.x) < e.x && System.Math.Abs(d.y) < e.y && System.Math.Abs(d.z) < e.z;
        }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        internal override Vector3 extents => Vector3.one * radius;
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        internal override Vector3 extents => size / 2;
    }

    public class Collision
    {
        public GameObject gameObject { get; }
        internal Collision(GameObject gameObject) => this.gameObject = gameObject;
    }

    /// <summary>Plays nothing; remembers the last trigger for display.</summary>
    public class Animator : Component
    {
        public string trigger { get; private set; }
        public void SetTrigger(string name) => trigger = name;
    }

    public class Camera : Component
    {
        public static Camera main => GameObject.FindWithTag("MainCamera")?.GetComponent<Camera>();
    }

    /// <summary>Simulates no cloth; holds the colliders it is given.</summary>
    public class Cloth : Component
    {
        public ClothSphereColliderPair[] sphereColliders = new ClothSphereColliderPair[0];
    }

    public struct ClothSphereColliderPair
    {
        public SphereCollider first, second;
        public ClothSphereColliderPair(SphereCollider a) { first = a; second = null; }
    }

    public class Mesh
    {
        public Bounds bounds;
    }

    public class MeshFilter : Component
    {
        public Mesh mesh = new();
    }

    public class Material
    {
        public Color color = Color.white;
    }

    public class MeshRenderer : Component
    {
        public Material material = new();
    }
}
