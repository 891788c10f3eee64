// Stand-in for the engine's physics and camera: no forces are simulated; a ray along +z finds the
// nearest BoxCollider whose box (size around its object's position) the line passes through.
using System;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool isTrigger;
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
    }

    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePositionX = 2
    }

    public class Rigidbody : Component
    {
        public bool useGravity = true;
        public bool isKinematic;
        public RigidbodyConstraints constraints;

        // No forces are simulated.
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier) { }
    }

    public class Collision
    {
        public readonly GameObject gameObject;

        internal Collision(GameObject other) { gameObject = other; }
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Rigidbody rigidbody;
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

        // The engine's default mask leaves out the "Ignore Raycast" layer 2.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
        {
            return Raycast(ray, out hitInfo, distance, ~(1 << 2));
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
        {
            hitInfo = new RaycastHit();
            bool hit = false;
            foreach (GameObject g in Engine.Objects())
            {
                if (!g.activeInHierarchy || (layerMask & (1 << g.layer)) == 0) continue;
                BoxCollider box = g.GetComponent<BoxCollider>();
                if (box == null) continue;
                Vector3 c = g.transform.position;
                Vector3 half = box.size / 2f;
                if (Math.Abs(ray.origin.x - c.x) > half.x || Math.Abs(ray.origin.y - c.y) > half.y) continue;
                if (c.z + half.z < ray.origin.z) continue;
                float d = Math.Max(c.z - half.z - ray.origin.z, 0f);
                if (d > distance || (hit && d >= hitInfo.distance)) continue;
                hit = true;
                hitInfo.distance = d;
                hitInfo.point = new Vector3(ray.origin.x, ray.origin.y, ray.origin.z + d);
                hitInfo.rigidbody = attachedRigidbody(g);
            }
            return hit;
        }

        static Rigidbody attachedRigidbody(GameObject g)
        {
            for (Transform t = g.transform; t != null; t = t.parent)
            {
                Rigidbody body = t.gameObject.rigidbody;
                if (body != null) return body;
            }
            return null;
        }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;

        // The first enabled camera on an active object tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (GameObject g in Engine.Objects())
                {
                    Camera cam = g.GetComponent<Camera>();
                    if (cam != null && cam.enabled && g.activeInHierarchy && g.tag == "MainCamera") return cam;
                }
                return null;
            }
        }

        // A screen point (x, y) is the world point (x, y); the ray starts at the camera's depth.
        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray(new Vector3(position.x, position.y, transform.position.z), Vector3.forward);
        }
    }
}
