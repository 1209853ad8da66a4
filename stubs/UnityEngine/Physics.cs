// Stand-in for the Unity engine (UnityEngine): colliders, rigidbodies and the two physics queries the
// scripts make. Nothing moves by itself; the host delivers contacts with SendMessage.
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) { return mask.value; }
    }

    public class Collider : Component
    {
        internal virtual float Radius { get { return 0.5f; } }

        /// <summary>The Rigidbody on this object or the nearest parent.</summary>
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                    if (t.GetComponent<Rigidbody>()) return t.GetComponent<Rigidbody>();
                return null;
            }
        }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        internal override float Radius { get { return radius; } }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;
        public bool useGravity = true;
        public float mass = 1;

        /// <summary>An impulse away from the explosion, fading to nothing at the radius.</summary>
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier, ForceMode mode)
        {
            // The mode is ignored, so the result is always an instant velocity change divided by
            // mass. isKinematic is not checked either, unlike Unity.
            Vector3 away = transform.position - explosionPosition;
            float falloff = 1 - away.magnitude / explosionRadius;
            if (falloff <= 0) return;
            Vector3 dir = (away.normalized + Vector3.up * upwardsModifier).normalized;
            velocity += dir * (explosionForce * falloff / mass);
        }

        /// <summary>An impulse in the body's own frame.</summary>
        public void AddRelativeForce(Vector3 force, ForceMode mode)
        {
            // Here too, the mode and isKinematic make no difference.
            velocity += transform.rotation * force / mass;
        }
    }

    public class Collision
    {
        public readonly GameObject gameObject;
        public Collision(GameObject other) { gameObject = other; }
        public Transform transform { get { return gameObject.transform; } }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Vector3 normal;
        public float distance;
        public Collider collider;

        /// <summary>The transform of the collider's Rigidbody where it has one.</summary>
        public Transform transform
        {
            get { return collider == null ? null : collider.attachedRigidbody ? collider.attachedRigidbody.transform : collider.transform; }
        }
    }

    /// <summary>Every active collider counts as a sphere round its position.</summary>
    public static class Physics
    {
        static Collider[] Colliders()
        {
            return Host.SceneObjects().SelectMany(o => o.components.OfType<Collider>()).Where(c => !c.destroyed).ToArray();
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            return Colliders().Where(c => Vector3.Distance(c.transform.position, position) <= radius + c.Radius).ToArray();
        }

        /// <summary>
        /// layerMask is ignored, so every collider can be hit. Unity tests only colliders on the
        /// layers in the mask.
        /// </summary>
        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            Vector3 d = direction.normalized;
            bool found = false;
            foreach (Collider c in Colliders())
            {
                Vector3 toC = c.transform.position - origin;
                float along = Vector3.Dot(toC, d), reach = radius + c.Radius;
                float side2 = toC.sqrMagnitude - along * along;
                if (side2 > reach * reach) continue;
                float t = along - (float)System.Math.Sqrt(reach * reach - side2);
                if (t < 0 || t > maxDistance || (found && t >= hitInfo.distance)) continue;
                Vector3 normal = (origin + d * t - c.transform.position).normalized;
                hitInfo = new RaycastHit { point = c.transform.position + normal * c.Radius, normal = normal, distance = t, collider = c };
                found = true;
            }
            return found;
        }
    }
}
