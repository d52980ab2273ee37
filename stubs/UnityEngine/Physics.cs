// Stand-in of the Unity engine (not Unity itself): meshes, colliders, rigid bodies and a plain physics
// step (gravity, drag, a fall stopped by the ground under the ball), with only the members called.
using System;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode
    {
        Force,
        Impulse
    }

    public class Rigidbody : Component
    {
        private const float Radius = 0.5f;
        private bool kinematic, grounded;
        public float mass = 1f, drag, angularDrag, maxAngularVelocity = 7f;
        public Vector3 velocity;

        /// <summary>Setting it true stops the body.</summary>
        public bool isKinematic
        {
            get { return kinematic; }
            set
            {
                kinematic = value;
                if (value) velocity = Vector3.zero;
            }
        }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            velocity += force / mass * (mode == ForceMode.Impulse ? 1f : Time.deltaTime);
        }

        /// <summary>Ignored: no spin is simulated.</summary>
        public void AddTorque(Vector3 t)
        {
        }

        internal void Step(float dt)
        {
            velocity += new Vector3(0, -9.81f, 0) * dt;
            velocity *= Mathf.Clamp01(1f - drag * dt);
            Vector3 old = transform.position;
            Vector3 next = old + velocity * dt;
            bool landed = false;
            Collider hit;
            float distance;
            if (velocity.y <= 0 && Physics.Cast(new Vector3(next.x, old.y, next.z), -Vector3.up, Radius + old.y - next.y, out hit, out distance))
            {
                next.y = old.y - distance + Radius;
                velocity.y = 0;
                landed = true;
                if (!grounded) SendMessage("OnCollisionEnter", new Collision { collider = hit });
            }
            grounded = landed;
            transform.position = next;
        }
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
    }

    public class Collider : Component
    {
    }

    public class MeshCollider : Collider
    {
        public Mesh sharedMesh;
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
    }

    public class MeshRenderer : Component
    {
    }

    public static class Physics
    {
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance)
        {
            Collider hit;
            float distance;
            return Cast(origin, direction, maxDistance, out hit, out distance);
        }

        /// <summary>The nearest triangle of an active MeshCollider along the ray (Moller-Trumbore).</summary>
        internal static bool Cast(Vector3 origin, Vector3 direction, float maxDistance, out Collider hit, out float distance)
        {
            Vector3 dir = direction.normalized;
            hit = null;
            distance = maxDistance;
            foreach (MeshCollider mc in Engine.Active<MeshCollider>().Where(c => c.sharedMesh != null))
            {
                Vector3[] v = mc.sharedMesh.vertices;
                int[] t = mc.sharedMesh.triangles;
                Vector3 o = origin - mc.transform.position;
                for (int i = 0; i + 2 < t.Length; i += 3)
                {
                    Vector3 a = v[t[i]], e1 = v[t[i + 1]] - a, e2 = v[t[i + 2]] - a;
                    Vector3 p = Vector3.Cross(dir, e2);
                    float det = Vector3.Dot(e1, p);
                    if (Math.Abs(det) < 1e-9f) continue;
                    Vector3 s = o - a;
                    float u = Vector3.Dot(s, p) / det;
                    if (u < 0 || u > 1) continue;
                    Vector3 q = Vector3.Cross(s, e1);
                    float w = Vector3.Dot(dir, q) / det;
                    if (w < 0 || u + w > 1) continue;
                    float d = Vector3.Dot(e2, q) / det;
                    if (d >= 0 && d <= distance)
                    {
                        distance = d;
                        hit = mc;
                    }
                }
            }
            return hit != null;
        }

        internal static void Step(float dt)
        {
            foreach (Rigidbody rb in Engine.Active<Rigidbody>())
                if (!rb.isKinematic) rb.Step(dt);
        }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public Vector3[] normals = new Vector3[0];
        public Vector2[] uv = new Vector2[0];
        public Vector4[] tangents = new Vector4[0];
        public int[] triangles = new int[0];

        public void Clear()
        {
            vertices = new Vector3[0];
            normals = new Vector3[0];
            uv = new Vector2[0];
            tangents = new Vector4[0];
            triangles = new int[0];
        }

        /// <summary>Area-weighted vertex normals: each triangle adds its cross product to its corners.</summary>
        public void RecalculateNormals()
        {
            var n = new Vector3[vertices.Length];
            for (int i = 0; i + 2 < triangles.Length; i += 3)
            {
                int a = triangles[i], b = triangles[i + 1], c = triangles[i + 2];
                Vector3 face = Vector3.Cross(vertices[b] - vertices[a], vertices[c] - vertices[a]);
                n[a] += face;
                n[b] += face;
                n[c] += face;
            }
            normals = n.Select(x => x.normalized).ToArray();
        }

        /// <summary>Nothing here culls or renders, so no bounds are kept.</summary>
        public void RecalculateBounds()
        {
        }
    }
}
