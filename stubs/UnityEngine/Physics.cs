// Stand-in for the Unity engine's physics and cameras (UnityEngine, 4.x API), with only the members
// that the game's scripts call: rigidbodies of mass 1 with no gravity, box colliders, rays tested
// against those boxes, and cameras that cast rays straight ahead.
using System;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        internal Vector3 force;

        /// <summary>
        /// The force changes the velocity by force × deltaTime in the next physics step.
        /// </summary>
        public void AddForce(Vector3 force)
        {
            this.force = this.force + force;
        }
    }

    public class Collider : Component
    {
        public bool isTrigger;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);

        /// <summary>
        /// Host: the box in world space, as the centre and size of the axis-aligned box around it.
        /// </summary>
        public void WorldBox(out Vector3 worldCenter, out Vector3 worldSize)
        {
            Quaternion turn = transform.rotation;
            worldCenter = transform.position + turn * center;
            Vector3 x = turn * new Vector3(size.x, 0, 0);
            Vector3 y = turn * new Vector3(0, size.y, 0);
            Vector3 z = turn * new Vector3(0, 0, size.z);
            worldSize = new Vector3(Math.Abs(x.x) + Math.Abs(y.x) + Math.Abs(z.x), Math.Abs(x.y) + Math.Abs(y.y) + Math.Abs(z.y), Math.Abs(x.z) + Math.Abs(y.z) + Math.Abs(z.z));
        }
    }

    public class Collision
    {
        public GameObject gameObject;
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
    }

    public static class Physics
    {
        /// <summary>
        /// Finds the nearest box collider of an active object that the ray enters within distance.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
        {
            hitInfo = new RaycastHit();
            float nearest = distance;
            bool found = false;
            foreach (BoxCollider box in Host.Components<BoxCollider>(true))
            {
                Vector3 center;
                Vector3 size;
                box.WorldBox(out center, out size);
                float enter = 0;
                float exit = nearest;
                if (Slab(ray.origin.x, ray.direction.x, center.x, size.x, ref enter, ref exit)
                    && Slab(ray.origin.y, ray.direction.y, center.y, size.y, ref enter, ref exit)
                    && Slab(ray.origin.z, ray.direction.z, center.z, size.z, ref enter, ref exit))
                {
                    nearest = enter;
                    found = true;
                }
            }
            if (found) hitInfo.point = ray.origin + ray.direction * nearest;
            return found;
        }

        private static bool Slab(float origin, float direction, float center, float size, ref float enter, ref float exit)
        {
            float low = center - size / 2;
            float high = center + size / 2;
            if (direction == 0) return origin >= low && origin <= high;
            float a = (low - origin) / direction;
            float b = (high - origin) / direction;
            enter = Math.Max(enter, Math.Min(a, b));
            exit = Math.Min(exit, Math.Max(a, b));
            return enter <= exit;
        }
    }

    public class Camera : Behaviour
    {
        public static Camera[] allCameras
        {
            get { return Host.Components<Camera>(true).ToArray(); }
        }

        /// <summary>
        /// A ray straight ahead through the camera's position, moved by the pointer's pixels from
        /// the screen's centre.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 offset = new Vector3(position.x - Screen.width / 2f, position.y - Screen.height / 2f, 0);
            return new Ray(transform.position + offset, Vector3.forward);
        }
    }
}
