// Stand-in for the Unity engine's player loop (host side; not part of the UnityEngine API): it holds
// the loaded scene and runs one frame the way the engine does, in this order: Start on each behaviour
// not yet started, then FixedUpdate and a physics step unless time stands still, then Update, the
// Invokes that are due and the destroys. An inactive object, or a child of one, gets no calls.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        public class Pending
        {
            public float at;
            public MonoBehaviour behaviour;
            public string method;
        }

        /// <summary>
        /// The objects of the loaded scene; prefabs are kept out of it.
        /// </summary>
        public static List<GameObject> objects = new List<GameObject>();

        /// <summary>
        /// The scaled seconds that the scene has run.
        /// </summary>
        public static float time;

        internal static List<Pending> invokes = new List<Pending>();
        internal static List<Object> destroys = new List<Object>();
        private static HashSet<KeyValuePair<Collider, Collider>> touching = new HashSet<KeyValuePair<Collider, Collider>>();

        /// <summary>
        /// Empties the scene, as loading a level does.
        /// </summary>
        public static void Clear()
        {
            objects.Clear();
            invokes.Clear();
            destroys.Clear();
            touching.Clear();
            time = 0;
        }

        /// <summary>
        /// Takes the object and its children out of the scene, to serve as a prefab for Instantiate.
        /// </summary>
        public static GameObject Prefab(GameObject prefab)
        {
            objects.Remove(prefab);
            foreach (Transform child in prefab.transform) Prefab(child.gameObject);
            return prefab;
        }

        public static void Frame()
        {
            List<MonoBehaviour> behaviours = Components<MonoBehaviour>(false);
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (behaviour.started || !Live(behaviour)) continue;
                behaviour.started = true;
                Call(behaviour, "Start", null);
            }
            if (Time.timeScale != 0)
            {
                foreach (MonoBehaviour behaviour in behaviours)
                {
                    if (behaviour.started && Live(behaviour)) Call(behaviour, "FixedUpdate", null);
                }
                PhysicsStep();
            }
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (behaviour.started && Live(behaviour)) Call(behaviour, "Update", null);
            }
            time += Time.deltaTime;
            foreach (Pending due in invokes.FindAll(p => p.at <= time))
            {
                invokes.Remove(due);
                if (Live(due.behaviour)) Call(due.behaviour, due.method, null);
            }
            foreach (Object gone in destroys) Remove(gone as GameObject);
            destroys.Clear();
            Input.EndFrame();
        }

        /// <summary>
        /// The components of that type in the scene, of active objects only when asked.
        /// </summary>
        internal static List<T> Components<T>(bool activeOnly) where T : Component
        {
            List<T> found = new List<T>();
            foreach (GameObject o in objects)
            {
                if (!activeOnly || o.activeInHierarchy) found.AddRange(o.components.FindAll(c => c is T).ConvertAll(c => (T)c));
            }
            return found;
        }

        /// <summary>
        /// Calls the method on each script of the object that has it; false when none has.
        /// </summary>
        internal static bool Send(GameObject target, string method, object value)
        {
            bool found = false;
            foreach (Component component in target.components.ToArray())
            {
                found |= Call(component, method, value);
            }
            return found;
        }

        private static bool Call(Component component, string method, object value)
        {
            MethodInfo info = component.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (info == null) return false;
            object[] arguments = info.GetParameters().Length == 0 ? null : new object[] { value };
            info.Invoke(component, BindingFlags.DoNotWrapExceptions, null, arguments, null);
            return true;
        }

        private static bool Live(Component component)
        {
            return component && component.gameObject.activeInHierarchy;
        }

        /// <summary>
        /// Moves each rigidbody by its velocity, then tells both sides of each box that it has just
        /// come to overlap: OnTriggerEnter when either box is a trigger, else OnCollisionEnter.
        /// </summary>
        private static void PhysicsStep()
        {
            foreach (GameObject o in objects.ToArray())
            {
                Rigidbody body = o.rigidbody;
                if (body == null || !o.activeInHierarchy) continue;
                body.velocity = body.velocity + body.force * Time.deltaTime;
                body.force = Vector3.zero;
                o.transform.position = o.transform.position + body.velocity * Time.deltaTime;
            }
            List<BoxCollider> boxes = Components<BoxCollider>(true);
            foreach (BoxCollider moving in boxes)
            {
                if (moving.rigidbody == null) continue;
                foreach (BoxCollider other in boxes)
                {
                    KeyValuePair<Collider, Collider> pair = new KeyValuePair<Collider, Collider>(moving, other);
                    if (other.gameObject == moving.gameObject || touching.Contains(new KeyValuePair<Collider, Collider>(other, moving))) continue;
                    if (!Overlap(moving, other))
                    {
                        touching.Remove(pair);
                    }
                    else if (touching.Add(pair))
                    {
                        bool trigger = moving.isTrigger || other.isTrigger;
                        Send(moving.gameObject, trigger ? "OnTriggerEnter" : "OnCollisionEnter", trigger ? (object)other : new Collision { gameObject = other.gameObject });
                        Send(other.gameObject, trigger ? "OnTriggerEnter" : "OnCollisionEnter", trigger ? (object)moving : new Collision { gameObject = moving.gameObject });
                    }
                }
            }
        }

        private static bool Overlap(BoxCollider a, BoxCollider b)
        {
            Vector3 centerA;
            Vector3 sizeA;
            Vector3 centerB;
            Vector3 sizeB;
            a.WorldBox(out centerA, out sizeA);
            b.WorldBox(out centerB, out sizeB);
            return Math.Abs(centerA.x - centerB.x) * 2 < sizeA.x + sizeB.x
                && Math.Abs(centerA.y - centerB.y) * 2 < sizeA.y + sizeB.y
                && Math.Abs(centerA.z - centerB.z) * 2 < sizeA.z + sizeB.z;
        }

        private static void Remove(GameObject gone)
        {
            if (gone == null) return;
            foreach (Transform child in gone.transform) Remove(child.gameObject);
            gone.destroyed = true;
            foreach (Component component in gone.components) component.destroyed = true;
            objects.Remove(gone);
            if (gone.transform.parent != null) gone.transform.parent.children.Remove(gone.transform);
        }
    }
}
