// Stand-in for UnityEngine's physics: Rigidbody, Collider, BoxCollider, Collision, RaycastHit and
// Physics. Plain, no gravity: bodies move by their velocity each step; colliders are world boxes (a
// rotated box taken as its bounding box); trigger and collision messages fire when a pair with a
// rigidbody starts or stops overlapping.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        [SerializeField]
        private bool m_IsKinematic;
        [SerializeField]
        private bool m_UseGravity = true;

        public Vector3 velocity { get; set; }

        public bool isKinematic { get => m_IsKinematic; set => m_IsKinematic = value; }

        public bool useGravity { get => m_UseGravity; set => m_UseGravity = value; }

        /// <summary>
        /// Setting position or rotation, and calling MovePosition or MoveRotation below, writes the
        /// transform at once in this stub. Unity's Rigidbody carries these moves over to the
        /// transform with the next physics step.
        /// </summary>
        public Vector3 position { get => transform.position; set => transform.position = value; }

        public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }

        public void MovePosition(Vector3 position) => transform.position = position;

        public void MoveRotation(Quaternion rotation) => transform.rotation = rotation;
    }

    public abstract class Collider : Component
    {
        [SerializeField]
        private bool m_IsTrigger;

        public bool isTrigger { get => m_IsTrigger; set => m_IsTrigger = value; }

        public abstract Bounds bounds { get; }
    }

    public class BoxCollider : Collider
    {
        [SerializeField]
        private Vector3 m_Size = Vector3.one;

        public Vector3 size { get => m_Size; set => m_Size = value; }

        /// <summary>
        /// The box through its transform; a rotated box gives its axis-aligned bounding box.
        /// </summary>
        public override Bounds bounds
        {
            get
            {
                Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
                Vector3 max = -min;
                for (int corner = 0; corner < 8; corner++)
                {
                    // Corners are taken around the transform's origin only. Unity's BoxCollider
                    // also shifts them by its center offset, which this stub does not have.
                    var local = new Vector3(
                        m_Size.x * ((corner & 1) == 0 ? -0.5f : 0.5f),
                        m_Size.y * ((corner & 2) == 0 ? -0.5f : 0.5f),
                        m_Size.z * ((corner & 4) == 0 ? -0.5f : 0.5f));
                    Vector3 world = transform.TransformPoint(local);
                    min = new Vector3(Math.Min(min.x, world.x), Math.Min(min.y, world.y), Math.Min(min.z, world.z));
                    max = new Vector3(Math.Max(max.x, world.x), Math.Max(max.y, world.y), Math.Max(max.z, world.z));
                }
                return new Bounds((min + max) * 0.5f, max - min);
            }
        }
    }

    public class Collision
    {
        readonly Collider other;

        internal Collision(Collider other)
        {
            this.other = other;
        }

        public GameObject gameObject => other.gameObject;

        public Transform transform => other.transform;
    }

    public struct RaycastHit
    {
        public float distance;
    }

    public static class Physics
    {
        static readonly HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

        static bool IsLive(Component component) => component != null && component.gameObject.activeInHierarchy;

        static Collider[] LiveColliders() =>
            EngineLoop.Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Collider>()).ToArray();

        internal static void Clear() => contacts.Clear();

        /// <summary>
        /// Moves the bodies, then sends OnTriggerEnter / OnTriggerExit and OnCollisionEnter for the
        /// pairs whose overlap began or ended.
        /// </summary>
        internal static void Step(float deltaTime)
        {
            foreach (Rigidbody body in EngineLoop.Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Rigidbody>()).ToArray())
            {
                if (!body.isKinematic)
                {
                    // Bodies only drift by their velocity. Overlapping solid colliders are never
                    // pushed apart here, unlike Unity, whose solver separates them.
                    body.transform.position += body.velocity * deltaTime;
                }
            }

            contacts.RemoveWhere(pair => !IsLive(pair.Item1) || !IsLive(pair.Item2));

            Collider[] colliders = LiveColliders();
            Bounds[] bounds = colliders.Select(c => c.bounds).ToArray();
            for (int i = 0; i < colliders.Length; i++)
            {
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    Rigidbody bodyA = a.GetComponentInParent<Rigidbody>(), bodyB = b.GetComponentInParent<Rigidbody>();
                    if ((bodyA == null && bodyB == null) || bodyA == bodyB && bodyA != null)
                    {
                        continue;
                    }

                    bool touching = bounds[i].Intersects(bounds[j]);
                    bool wasTouching = contacts.Contains((a, b));
                    if (touching == wasTouching || (touching && (!IsLive(a) || !IsLive(b))))
                    {
                        continue;
                    }

                    bool trigger = a.isTrigger || b.isTrigger;
                    if (touching)
                    {
                        contacts.Add((a, b));
                        if (trigger)
                        {
                            EngineLoop.SendPhysics(a, "OnTriggerEnter", b);
                            EngineLoop.SendPhysics(b, "OnTriggerEnter", a);
                        }
                        else
                        {
                            EngineLoop.SendPhysics(a, "OnCollisionEnter", new Collision(b));
                            EngineLoop.SendPhysics(b, "OnCollisionEnter", new Collision(a));
                        }
                    }
                    else
                    {
                        // A solid pair that separates gets no message here, while Unity sends
                        // OnCollisionExit to both colliders.
                        contacts.Remove((a, b));
                        if (trigger)
                        {
                            EngineLoop.SendPhysics(a, "OnTriggerExit", b);
                            EngineLoop.SendPhysics(b, "OnTriggerExit", a);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A sphere swept along the direction against the colliders' bounds; a collider the sphere
        /// starts inside is not hit.
        /// </summary>
        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit { distance = float.MaxValue };
            Vector3 d = direction.normalized;
            foreach (Collider collider in LiveColliders())
            {
                Bounds box = collider.bounds;
                // Growing the box by the radius on every axis makes the cast hit earlier near the
                // box's edges and corners than Unity's true sphere sweep would.
                Vector3 min = box.min - Vector3.one * radius, max = box.max + Vector3.one * radius;
                float near = float.MinValue, far = float.MaxValue;
                bool inside = true;
                for (int axis = 0; axis < 3; axis++)
                {
                    float o = axis == 0 ? origin.x : axis == 1 ? origin.y : origin.z;
                    float dir = axis == 0 ? d.x : axis == 1 ? d.y : d.z;
                    float lo = axis == 0 ? min.x : axis == 1 ? min.y : min.z;
                    float hi = axis == 0 ? max.x : axis == 1 ? max.y : max.z;
                    inside &= o > lo && o < hi;
                    if (Math.Abs(dir) < 1E-06f)
                    {
                        if (o < lo || o > hi) far = float.MinValue;
                        continue;
                    }
                    float t1 = (lo - o) / dir, t2 = (hi - o) / dir;
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }

                if (!inside && near <= far && near >= 0f && near <= maxDistance && near < hitInfo.distance)
                {
                    hitInfo.distance = near;
                }
            }
            return hitInfo.distance != float.MaxValue;
        }
    }
}
