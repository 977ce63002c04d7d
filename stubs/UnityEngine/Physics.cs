// Stand-in for Unity's Physics: ray and box queries, the layer collision settings, and the Engine's physics step
// (gravity, bodies kept out of static colliders, and the enter / exit messages of touching colliders).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Physics
    {
        /// <summary>
        /// Gravity is fixed at 9.81 straight down here, where Unity reads the settable
        /// Physics.gravity.
        /// </summary>
        private const float GRAVITY = 9.81f;
        private const float CONTACT_MARGIN = 0.01f;
        private static readonly HashSet<(int, int)> ignoredLayers = new HashSet<(int, int)>();
        private static Dictionary<(Collider, Collider), bool> touching = new Dictionary<(Collider, Collider), bool>();

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            if (ignore) { ignoredLayers.Add((layer1, layer2)); ignoredLayers.Add((layer2, layer1)); }
            else { ignoredLayers.Remove((layer1, layer2)); ignoredLayers.Remove((layer2, layer1)); }
        }

        private static bool Meet(Collider a, Collider b) => !ignoredLayers.Contains((a.gameObject.layer, b.gameObject.layer));

        private static List<Collider> Colliders() => Object.FindObjectsOfType<Collider>().Where(c => c.Live).ToList();

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) => Raycast(origin, direction, out _, maxDistance, -1);

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            Vector3 unit = direction.normalized;
            if (unit == Vector3.zero) return false;
            bool hit = false;
            foreach (Collider collider in Colliders())
            {
                if (!((LayerMask)layerMask).Has(collider.gameObject.layer) || collider.Contains(origin)) continue;
                if (collider.IntersectRay(origin, unit, out float distance, out Vector3 normal) && distance <= maxDistance && (!hit || distance < hitInfo.distance))
                {
                    hit = true;
                    hitInfo = new RaycastHit { point = origin + unit * distance, normal = normal, distance = distance, collider = collider };
                }
            }
            return hit;
        }

        public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents, Quaternion orientation, int layerMask, QueryTriggerInteraction queryTriggerInteraction)
        {
            Vector3 extents = Vector3.zero;
            foreach (Vector3 axis in new[] { Vector3.right * halfExtents.x, Vector3.up * halfExtents.y, Vector3.forward * halfExtents.z })
            {
                Vector3 turned = orientation * axis;
                extents += new Vector3(Math.Abs(turned.x), Math.Abs(turned.y), Math.Abs(turned.z));
            }
            return Colliders().Where(c => ((LayerMask)layerMask).Has(c.gameObject.layer)
                && !(c.isTrigger && queryTriggerInteraction == QueryTriggerInteraction.Ignore)
                && BoxTouches(center, extents, c)).ToArray();
        }

        private static bool BoxTouches(Vector3 center, Vector3 extents, Collider collider)
        {
            Vector3 p = collider.ClosestPoint(center);
            Vector3 q = new Vector3(Math.Clamp(p.x, center.x - extents.x, center.x + extents.x), Math.Clamp(p.y, center.y - extents.y, center.y + extents.y), Math.Clamp(p.z, center.z - extents.z, center.z + extents.z));
            return collider.Contains(q) || (collider.ClosestPoint(q) - q).sqrMagnitude < 1e-8f;
        }

        /// <summary>How far a must move to leave b (zero when apart), along the axis of least overlap.</summary>
        private static Vector3 Penetration(Collider a, Collider b)
        {
            a.GetBounds(out Vector3 ca, out Vector3 ea);
            b.GetBounds(out Vector3 cb, out Vector3 eb);
            if (a is SphereCollider || b is SphereCollider)
            {
                Vector3 nearest = b.ClosestPoint(ca);
                Vector3 away = ca - nearest;
                float depth = ea.x - away.magnitude;
                if (depth <= 0) return Vector3.zero;
                if (away.sqrMagnitude > 1e-10f) return away.normalized * depth;
            }
            float[] d = { ca.x - cb.x, ca.y - cb.y, ca.z - cb.z };
            float[] overlap = { ea.x + eb.x - Math.Abs(d[0]), ea.y + eb.y - Math.Abs(d[1]), ea.z + eb.z - Math.Abs(d[2]) };
            if (overlap.Any(o => o <= 0)) return Vector3.zero;
            int axis = Array.IndexOf(overlap, overlap.Min());
            float[] push = new float[3];
            push[axis] = overlap[axis] * (d[axis] >= 0 ? 1 : -1);
            return new Vector3(push[0], push[1], push[2]);
        }

        private static bool Touch(Collider a, Collider b)
        {
            a.GetBounds(out Vector3 ca, out _);
            Vector3 onB = b.ClosestPoint(ca);
            Vector3 onA = a.ClosestPoint(onB);
            return (onA - onB).magnitude <= CONTACT_MARGIN;
        }

        /// <summary>
        /// Unlike Unity's solver, Step only moves non-kinematic bodies by their velocity and pushes
        /// them out of colliders that have no Rigidbody, cancelling the velocity into the surface.
        /// Two bodies pass through each other, and mass, drag, friction and bounce play no part.
        /// </summary>
        internal static void Step()
        {
            List<Collider> colliders = Colliders();
            List<Collider> statics = colliders.Where(c => !c.isTrigger && c.attachedRigidbody == null).ToList();
            foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>())
            {
                if (body.isKinematic) continue;
                if (body.useGravity) body.velocity += Vector3.down * GRAVITY * Time.deltaTime;
                body.transform.position += body.velocity * Time.deltaTime;
                foreach (Collider own in colliders.Where(c => !c.isTrigger && c.attachedRigidbody == body))
                {
                    foreach (Collider other in statics.Where(s => Meet(own, s)))
                    {
                        Vector3 push = Penetration(own, other);
                        if (push == Vector3.zero) continue;
                        body.transform.position += push;
                        Vector3 normal = push.normalized;
                        float into = Vector3.Dot(body.velocity, normal);
                        if (into < 0) body.velocity -= normal * into;
                    }
                }
            }
            UpdateContacts(colliders);
        }

        private static void UpdateContacts(List<Collider> colliders)
        {
            Dictionary<(Collider, Collider), bool> now = new Dictionary<(Collider, Collider), bool>();
            List<Action> messages = new List<Action>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    if ((ra == null && rb == null) || ra == rb || !Meet(a, b) || !Touch(a, b)) continue;
                    (Collider, Collider) key = a.id < b.id ? (a, b) : (b, a);
                    bool trigger = a.isTrigger || b.isTrigger;
                    now[key] = trigger;
                    if (touching.ContainsKey(key)) continue;
                    messages.Add(() => Enter(a, b, trigger));
                    messages.Add(() => Enter(b, a, trigger));
                }
            }
            // Only trigger pairs get an exit message here. Unlike Unity, no OnCollisionExit is
            // sent, and no Stay message of either kind.
            foreach (var pair in touching.Where(p => p.Value && !now.ContainsKey(p.Key) && p.Key.Item1.Live && p.Key.Item2.Live))
            {
                Collider a = pair.Key.Item1, b = pair.Key.Item2;
                messages.Add(() => Send(a, "OnTriggerExit", b));
                messages.Add(() => Send(b, "OnTriggerExit", a));
            }
            touching = now;
            foreach (Action message in messages) message();
        }

        private static void Enter(Collider self, Collider other, bool trigger)
        {
            if (trigger)
            {
                Send(self, "OnTriggerEnter", other);
                return;
            }
            other.GetBounds(out Vector3 otherCenter, out _);
            Vector3 point = other.ClosestPoint(self.ClosestPoint(otherCenter));
            self.GetBounds(out Vector3 selfCenter, out _);
            ContactPoint contact = new ContactPoint { point = point, normal = (selfCenter - point).normalized };
            Send(self, "OnCollisionEnter", new Collision(other, contact));
        }

        private static void Send(Collider self, string message, object argument)
        {
            Engine.SendTo(self.gameObject, message, argument);
            Rigidbody body = self.attachedRigidbody;
            if (body != null && body.gameObject != self.gameObject) Engine.SendTo(body.gameObject, message, argument);
        }

        internal static void Clear() => touching.Clear();
    }
}
