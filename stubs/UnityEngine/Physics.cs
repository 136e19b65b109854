// Stand-in for the Unity engine's physics and camera (no Unity here): colliders are axis-aligned
// boxes, rays and sphere casts test them, triggers fire when bounds start to overlap, rigidbodies
// and nav agents move each frame, and the one camera looks straight down.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.AI;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Vector3 center;
        protected virtual Vector3 Size => Vector3.zero;
        public Bounds bounds => new Bounds(transform.position + center, Size);
        internal bool Live => enabled && !destroyed && gameObject.activeInHierarchy;
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        protected override Vector3 Size => size;
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        /// <summary>
        /// The sphere is treated as a box whose side is twice the radius, so its corners reach
        /// farther than a Unity sphere collider would.
        /// </summary>
        protected override Vector3 Size => Vector3.one * (2 * radius);
    }

    public class CapsuleCollider : Collider
    {
        public float radius = 0.5f, height = 2;
        protected override Vector3 Size => new Vector3(2 * radius, height, 2 * radius);
    }

    /// <summary>Moves without meeting walls; the ground is at height 0.</summary>
    public class CharacterController : CapsuleCollider
    {
        public bool isGrounded;
        public bool detectCollisions = true;

        public void Move(Vector3 motion)
        {
            var p = transform.position + motion;
            isGrounded = p.y <= 0;
            if (isGrounded) p.y = 0;
            transform.position = p;
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
        public Transform transform => collider.transform;
    }

    public static class LayerMask
    {
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Player", "Enemy" };
        public static int NameToLayer(string name) => Array.IndexOf(names, name);
        public static int GetMask(params string[] layers) => layers.Aggregate(0, (mask, n) => mask | 1 << NameToLayer(n));
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        internal static void Clear() => touching.Clear();

        static IEnumerable<Collider> Colliders(int layerMask) =>
            Engine.World.SelectMany(g => g.components).OfType<Collider>().Where(c => c.Live && (layerMask & 1 << c.gameObject.layer) != 0).ToList();

        public static bool Raycast(Ray ray, out RaycastHit hit) => Raycast(ray, out hit, float.MaxValue, DefaultRaycastLayers);

        /// <summary>The nearest collider that the ray enters within the distance.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask)
        {
            // A ray starting inside a box enters it at distance 0 and counts as a hit, unlike
            // Unity, whose raycasts skip colliders that contain the origin.
            hit = Hits(ray, 0, maxDistance, layerMask).OrderBy(h => h.distance).FirstOrDefault();
            return hit.collider != null;
        }

        public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance, int layerMask) =>
            Hits(new Ray(origin, direction), radius, maxDistance, layerMask).ToArray();

        static IEnumerable<RaycastHit> Hits(Ray ray, float radius, float maxDistance, int layerMask)
        {
            foreach (var c in Colliders(layerMask))
            {
                var b = c.bounds;
                b.extents += Vector3.one * radius;
                float d = b.Enter(ray);
                if (d >= 0 && d <= maxDistance)
                    yield return new RaycastHit { point = ray.GetPoint(d), distance = d, collider = c };
            }
        }

        /// <summary>Moves rigidbodies and nav agents, then sends OnTriggerEnter for pairs that start to overlap.</summary>
        internal static void Step()
        {
            foreach (var body in Engine.World.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Rigidbody>()).ToList())
                body.transform.position += body.velocity * Time.deltaTime;
            foreach (var agent in Engine.World.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<NavMeshAgent>()).ToList())
                agent.Step();

            var all = Colliders(~0).ToList();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                    if ((all[i].isTrigger || all[j].isTrigger) && all[i].gameObject != all[j].gameObject && all[i].bounds.Intersects(all[j].bounds))
                        now.Add((all[i], all[j]));
            var entered = now.Where(p => !touching.Contains(p)).ToList();
            touching = now;
            foreach (var (a, b) in entered)
            {
                Enter(a, b);
                Enter(b, a);
            }
        }

        static void Enter(Collider self, Collider other)
        {
            if (!self.Live || !other.Live) return;
            foreach (var b in self.gameObject.GetComponents<MonoBehaviour>())
                if (b.live) Engine.Call(b, "OnTriggerEnter", other);
        }
    }

    /// <summary>Looks straight down; a pixel is 0.1 world units around the camera's x and z.</summary>
    public class Camera : Behaviour
    {
        public const float UnitsPerPixel = 0.1f;
        public static Camera main => Engine.World.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        public Ray ScreenPointToRay(Vector3 p)
        {
            var c = transform.position;
            return new Ray(new Vector3(c.x + (p.x - Screen.width / 2) * UnitsPerPixel, c.y, c.z + (p.y - Screen.height / 2) * UnitsPerPixel), Vector3.down);
        }

        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            var c = transform.position;
            return new Vector3(Screen.width / 2 + (w.x - c.x) / UnitsPerPixel, Screen.height / 2 + (w.z - c.z) / UnitsPerPixel, c.y - w.y);
        }
    }
}
