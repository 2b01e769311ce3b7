// Stand-in for the Unity engine: box colliders, the character controller, raycasts, triggers and navigation.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        internal bool live { get { return enabled && gameObject.activeInHierarchy; } }

        // A world-axis box; rotation and scale are ignored.
        internal virtual void Bounds(out Vector3 min, out Vector3 max)
        {
            min = max = transform.position;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);

        internal override void Bounds(out Vector3 min, out Vector3 max)
        {
            min = transform.position + center - size / 2;
            max = min + size;
        }
    }

    // A type only: there is no 2D physics.
    public class Collider2D : Component { }

    public class CharacterController : Collider
    {
        const float tolerance = 1e-4f;
        public float radius = 0.3f;
        public float height = 2;
        public float stepOffset = 0.3f;
        internal List<Collider> touching = new List<Collider>();

        internal override void Bounds(out Vector3 min, out Vector3 max)
        {
            Vector3 p = transform.position;
            min = new Vector3(p.x - radius, p.y, p.z - radius);
            max = new Vector3(p.x + radius, p.y + height, p.z + radius);
        }

        /// <summary>
        /// This is computed from the boxes under the feet on each read, where Unity reports whether
        /// the last Move touched the ground.
        /// </summary>
        public bool isGrounded { get { Vector3 p = transform.position; return p.y - Floor(p) < tolerance; } }

        public void Move(Vector3 motion)
        {
            Vector3 p = transform.position;
            p = Slide(p, new Vector3(motion.x, 0, 0));
            p = Slide(p, new Vector3(0, 0, motion.z));
            // Floor starts at 0, so a controller never falls below y = 0 here, even with no
            // collider under it. Unity has no such built-in ground.
            p.y = motion.y < 0 ? Math.Max(p.y + motion.y, Floor(p)) : p.y + motion.y;
            transform.position = p;
        }

        // Blocked by a box whose top is more than stepOffset above the feet; a lower top lifts them onto it.
        Vector3 Slide(Vector3 from, Vector3 motion)
        {
            Vector3 to = from + motion;
            float feet = to.y;
            foreach (Vector3[] box in Solids(to))
            {
                if (box[1].y <= to.y + tolerance || box[0].y >= to.y + height) continue;
                if (box[1].y - to.y > stepOffset + tolerance) return from;
                feet = Math.Max(feet, box[1].y);
            }
            to.y = feet;
            return to;
        }

        // The highest box top at or below the feet, or the ground.
        float Floor(Vector3 p)
        {
            float floor = 0;
            foreach (Vector3[] box in Solids(p))
                if (box[1].y <= p.y + tolerance) floor = Math.Max(floor, box[1].y);
            return floor;
        }

        // The boxes, as { min, max }, of the solid colliders under the controller's footprint at p.
        IEnumerable<Vector3[]> Solids(Vector3 p)
        {
            foreach (Collider c in Physics.Colliders())
            {
                Vector3 min, max;
                c.Bounds(out min, out max);
                if (c != this && !c.isTrigger && min.x < p.x + radius && max.x > p.x - radius && min.z < p.z + radius && max.z > p.z - radius)
                    yield return new[] { min, max };
            }
        }
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;
    }

    public static class Physics
    {
        internal static IEnumerable<Collider> Colliders()
        {
            return Engine.objects.SelectMany(o => o.components.OfType<Collider>()).Where(c => c.live).ToList();
        }

        // The nearest enabled non-trigger collider on the ray.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            // Triggers are left out here, where Unity's Raycast hits them too by default.
            hitInfo = RaycastAll(ray, maxDistance).OrderBy(h => h.distance).FirstOrDefault();
            return hitInfo.collider != null;
        }

        // A collider that holds the ray's origin is not hit.
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = float.PositiveInfinity)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            foreach (Collider c in Colliders().Where(c => !c.isTrigger))
            {
                Vector3 min, max;
                c.Bounds(out min, out max);
                float near = 0, far = maxDistance;
                if (Slab(ray.origin.x, ray.direction.x, min.x, max.x, ref near, ref far)
                    && Slab(ray.origin.y, ray.direction.y, min.y, max.y, ref near, ref far)
                    && Slab(ray.origin.z, ray.direction.z, min.z, max.z, ref near, ref far)
                    && near > 0)
                    hits.Add(new RaycastHit { collider = c, point = ray.origin + ray.direction * near, distance = near });
            }
            return hits.ToArray();
        }

        static bool Slab(float origin, float direction, float min, float max, ref float near, ref float far)
        {
            if (Math.Abs(direction) < 1e-8f) return origin > min && origin < max;
            float t1 = (min - origin) / direction, t2 = (max - origin) / direction;
            near = Math.Max(near, Math.Min(t1, t2));
            far = Math.Min(far, Math.Max(t1, t2));
            return near <= far;
        }

        // Agents walk; then each controller gets the trigger messages of the boxes it enters, keeps and leaves.
        internal static void Step()
        {
            foreach (NavMeshAgent agent in Engine.objects.SelectMany(o => o.components.OfType<NavMeshAgent>()).ToList())
                if (agent.enabled && agent.gameObject.activeInHierarchy) agent.Walk();
            foreach (CharacterController controller in Colliders().OfType<CharacterController>())
            {
                Vector3 min, max;
                controller.Bounds(out min, out max);
                List<Collider> now = Colliders().Where(t => t.isTrigger && Overlaps(t, min, max)).ToList();
                foreach (Collider trigger in now.Where(t => t.live))
                    Message(controller, trigger, controller.touching.Contains(trigger) ? "OnTriggerStay" : "OnTriggerEnter");
                // A trigger that was disabled or went inactive drops out with no Exit.
                foreach (Collider trigger in controller.touching.Except(now).Where(t => t.live))
                    Message(controller, trigger, "OnTriggerExit");
                controller.touching = now;
            }
        }

        static bool Overlaps(Collider c, Vector3 min, Vector3 max)
        {
            Vector3 cmin, cmax;
            c.Bounds(out cmin, out cmax);
            return cmin.x < max.x && cmax.x > min.x && cmin.y < max.y && cmax.y > min.y && cmin.z < max.z && cmax.z > min.z;
        }

        static void Message(Collider controller, Collider trigger, string message)
        {
            Engine.SendToAll(controller.gameObject, message, trigger);
            Engine.SendToAll(trigger.gameObject, message, controller);
        }
    }

    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        Vector3? destination;

        public void SetDestination(Vector3 target) { destination = target; }

        // On the XZ plane; 0 before any destination.
        public float remainingDistance
        {
            get
            {
                if (destination == null) return 0;
                Vector3 to = destination.Value - transform.position;
                return new Vector3(to.x, 0, to.z).magnitude;
            }
        }

        // Straight towards the destination, facing the way it walks.
        internal void Walk()
        {
            if (destination == null || remainingDistance == 0) return;
            Vector3 p = transform.position;
            Vector3 to = new Vector3(destination.Value.x, p.y, destination.Value.z);
            // The agent moves at full speed from the first frame and turns at once, where Unity's
            // agent accelerates and turns at its angular speed. No path is searched around
            // obstacles.
            transform.position = Vector3.MoveTowards(p, to, speed * Time.deltaTime);
            transform.rotation = Quaternion.Euler(new Vector3(0, Mathf.Atan2(to.x - p.x, to.z - p.z) * Mathf.Rad2Deg, 0));
        }
    }
}
