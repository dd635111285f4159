// Stand-in for Unity: physics queries over the colliders' world boxes, and the bodies, wheels and joints, which only hold what scripts set. No simulation.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Every query here tests a collider's enclosing world box, so a turned box collider counts as
    /// hit anywhere in that larger box, where Unity tests the true shape.
    /// </summary>
    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
        /// <summary>
        /// Gives the collider's own transform, while Unity gives the transform of the attached
        /// Rigidbody when there is one.
        /// </summary>
        public Transform transform => collider ? collider.transform : null;
    }

    /// <summary>
    /// Holds no contacts or other data, unlike Unity's Collision.
    /// </summary>
    public class Collision { }

    static class Kolizje
    {
        // The size of the axis-aligned box around a box of this size turned by obrot.
        internal static Vector3 Obrocony(Vector3 rozmiar, Quaternion obrot)
        {
            Vector3 x = obrot * new Vector3(rozmiar.x, 0, 0), y = obrot * new Vector3(0, rozmiar.y, 0), z = obrot * new Vector3(0, 0, rozmiar.z);
            return new Vector3(Math.Abs(x.x) + Math.Abs(y.x) + Math.Abs(z.x), Math.Abs(x.y) + Math.Abs(y.y) + Math.Abs(z.y), Math.Abs(x.z) + Math.Abs(y.z) + Math.Abs(z.z));
        }

        internal static IEnumerable<Collider> Sceny(int maska) => Silnik.Obiekty().Where(g => g.activeInHierarchy && (maska & (1 << g.layer)) != 0)
            .SelectMany(g => g.komponenty.OfType<Collider>()).Where(c => c.enabled && !c.zniszczony && !(c is WheelCollider)).ToList();
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        public const int DefaultRaycastLayers = -5;

        public static bool Raycast(Vector3 poczatek, Vector3 kierunek, out RaycastHit trafienie, float zasieg, int maska)
        {
            trafienie = new RaycastHit();
            Ray ray = new Ray(poczatek, kierunek);
            foreach (Collider c in Kolizje.Sceny(maska))
                if (c.bounds.IntersectRay(ray, out float d) && d <= zasieg && (!trafienie.collider || d < trafienie.distance))
                    trafienie = new RaycastHit { collider = c, distance = d };
            return trafienie.collider;
        }

        public static RaycastHit[] BoxCastAll(Vector3 srodek, Vector3 polowa, Vector3 kierunek, Quaternion obrot, float zasieg)
        {
            Vector3 pudlo = Kolizje.Obrocony(polowa, obrot);
            Ray ray = new Ray(srodek, kierunek);
            List<RaycastHit> wynik = new List<RaycastHit>();
            foreach (Collider c in Kolizje.Sceny(DefaultRaycastLayers))
            {
                Bounds b = c.bounds;
                b.extents += pudlo;
                if (b.IntersectRay(ray, out float d) && d <= zasieg) wynik.Add(new RaycastHit { collider = c, distance = d });
            }
            return wynik.ToArray();
        }

        public static Collider[] OverlapBox(Vector3 srodek, Vector3 polowa, Quaternion obrot)
        {
            Bounds pudlo = new Bounds(srodek, Kolizje.Obrocony(polowa, obrot) * 2);
            return Kolizje.Sceny(DefaultRaycastLayers).Where(c => c.bounds.Intersects(pudlo)).ToArray();
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);

        protected Bounds Pudlo(Vector3 srodek, Vector3 rozmiar)
        {
            Vector3 s = transform.lossyScale;
            Vector3 r = Vector3.Scale(rozmiar, new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
            return new Bounds(transform.position + transform.rotation * Vector3.Scale(s, srodek), Kolizje.Obrocony(r, transform.rotation));
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        public override Bounds bounds => Pudlo(center, size);
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public override Bounds bounds => Pudlo(center, Vector3.one * radius * 2);
    }

    public struct JointSpring
    {
        public float spring, damper, targetPosition;
    }

    public struct WheelFrictionCurve
    {
        public float extremumSlip, extremumValue, asymptoteSlip, asymptoteValue, stiffness;
    }

    public class WheelCollider : Collider
    {
        public float mass = 20, radius = 0.5f, suspensionDistance = 0.3f, wheelDampingRate = 0.25f;
        /// <summary>
        /// rpm is never updated here, and motorTorque and steerAngle move nothing; Unity's wheel
        /// computes rpm and applies both.
        /// </summary>
        public float motorTorque, steerAngle, rpm;
        public JointSpring suspensionSpring;
        public WheelFrictionCurve forwardFriction, sidewaysFriction;

        /// <summary>A solid collider of another object lies under the wheel within its radius plus the suspension.</summary>
        public bool isGrounded
        {
            get
            {
                Transform auto = transform;
                while (auto.parent) auto = auto.parent;
                Ray ray = new Ray(transform.position, -transform.up);
                // Computed on each read from one downward ray, whereas Unity reports the contact
                // found in the last physics step.
                return Kolizje.Sceny(Physics.DefaultRaycastLayers).Any(c => !c.isTrigger && !Nalezy(c.transform, auto)
                    && c.bounds.IntersectRay(ray, out float d) && d <= radius + suspensionDistance);
            }
        }

        static bool Nalezy(Transform t, Transform korzen)
        {
            for (; t; t = t.parent) if (t == korzen) return true;
            return false;
        }
    }

    public class Rigidbody : Component
    {
        public float mass = 1;
        public Vector3 centerOfMass, velocity, angularVelocity;
    }

    public class Joint : Component
    {
        public Rigidbody connectedBody;
    }

    public class FixedJoint : Joint { }

    public enum ConfigurableJointMotion { Locked, Limited, Free }

    public class ConfigurableJoint : Joint
    {
        public ConfigurableJointMotion xMotion = ConfigurableJointMotion.Free, yMotion = ConfigurableJointMotion.Free, zMotion = ConfigurableJointMotion.Free;
        public ConfigurableJointMotion angularXMotion = ConfigurableJointMotion.Free, angularYMotion = ConfigurableJointMotion.Free, angularZMotion = ConfigurableJointMotion.Free;
    }
}
