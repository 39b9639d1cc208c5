// Stand-in for the Unity engine (not Unity's code): plain physics of bodies against world-aligned boxes.
// A body is the point at its transform's position (its feet): it falls, lands on the top of a solid box,
// is slowed there by its collider's friction, and enters and leaves trigger boxes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class PhysicMaterial
    {
        public float dynamicFriction = 0.6f;
        public float staticFriction = 0.6f;
    }

    public class Collider : Component
    {
        public bool isTrigger;
        public PhysicMaterial material = new PhysicMaterial();
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal Vector3 min => transform.position + center - size / 2;
        internal Vector3 max => transform.position + center + size / 2;
        internal bool Contains(Vector3 p) => p.x >= min.x && p.x <= max.x && p.y >= min.y && p.y <= max.y && p.z >= min.z && p.z <= max.z;
    }

    public class CapsuleCollider : Collider
    {
        public float height = 2;
        public Vector3 center;
    }

    public class Rigidbody : Component
    {
        public float mass = 1;
        public float drag;
        public bool useGravity = true;
        public Vector3 velocity;
        public Vector3 angularVelocity;

        internal Vector3 force;
        internal bool grounded;
        internal List<BoxCollider> contacts = new List<BoxCollider>(), inside = new List<BoxCollider>();

        // A continuous force, applied over the next physics step.
        public void AddForce(Vector3 force) => this.force += force;
    }

    public class Collision
    {
        public GameObject gameObject { get; }
        internal Collision(Collider other) { gameObject = other.gameObject; }
    }

    public struct RaycastHit
    {
        public float distance;
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);

        // Hits the nearest solid box within maxDistance.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            // Only non-trigger boxes are hit here, the distance counts in lengths of direction as
            // given, and a ray starting inside a box hits it at 0; Unity's default also hits
            // triggers and capsules, measures along the normalized direction and misses a collider
            // it starts inside.
            hitInfo = new RaycastHit { distance = maxDistance };
            bool hit = false;
            foreach (var b in Engine.All<BoxCollider>())
            {
                if (b.isTrigger) continue;
                float near = 0, far = hitInfo.distance;
                for (int i = 0; i < 3; i++)
                {
                    float o = origin[i], d = direction[i], lo = b.min[i], hi = b.max[i];
                    if (d == 0) { if (o < lo || o > hi) far = -1; continue; }
                    near = Math.Max(near, Math.Min((lo - o) / d, (hi - o) / d));
                    far = Math.Min(far, Math.Max((lo - o) / d, (hi - o) / d));
                }
                if (near > far) continue;
                hitInfo.distance = near;
                hit = true;
            }
            return hit;
        }

        internal static void Simulate()
        {
            float dt = Time.deltaTime;
            var boxes = Engine.All<BoxCollider>();
            foreach (var body in Engine.All<Rigidbody>())
            {
                var own = body.GetComponent<Collider>();
                Vector3 p = body.transform.position, v = body.velocity;
                if (body.useGravity) v += gravity * dt;
                v = (v + body.force * (dt / body.mass)) / (1 + body.drag * dt);
                body.force = Vector3.zero;
                if (body.grounded && own)
                {
                    var flat = new Vector3(v.x, 0, v.z);
                    float speed = flat.magnitude, brake = own.material.dynamicFriction * gravity.magnitude * dt;
                    v -= speed <= brake ? flat : flat * (brake / speed);
                }
                var q = p + v * dt;
                var touching = new List<BoxCollider>();
                foreach (var b in boxes)
                {
                    if (b.isTrigger || q.x < b.min.x || q.x > b.max.x || q.z < b.min.z || q.z > b.max.z || p.y < b.max.y - 1e-3f || q.y > b.max.y) continue;
                    q.y = b.max.y;
                    v.y = 0;
                    touching.Add(b);
                }
                body.transform.position = q;
                body.velocity = v;
                body.grounded = touching.Count > 0;
                foreach (var b in touching)
                    if (!body.contacts.Contains(b)) body.gameObject.SendMessage("OnCollisionEnter", new Collision(b));
                body.contacts = touching;
                foreach (var t in body.inside.ToArray())
                {
                    if (t && t.Contains(q)) continue;
                    body.inside.Remove(t);
                    if (t) body.gameObject.SendMessage("OnTriggerExit", t);
                }
                foreach (var b in boxes)
                {
                    if (!b.isTrigger || !b.Contains(q) || body.inside.Contains(b)) continue;
                    body.inside.Add(b);
                    body.gameObject.SendMessage("OnTriggerEnter", b);
                }
            }
        }
    }
}
