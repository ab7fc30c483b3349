// Stand-in for Unity's 2D physics (Unity can't run here): plain bodies integrated each frame and
// circle colliders whose overlaps StandIn turns into trigger and collision messages. No bouncing
// or layers.
namespace UnityEngine
{
    public enum ForceMode2D { Force, Impulse }

    public class Rigidbody2D : Component
    {
        float massField = 1, dragField, angularDragField;
        Vector2 force;
        float torque;

        public bool useAutoMass { get; set; }
        /// <summary>A kinematic body ignores forces and only meets colliders on a non-kinematic body.</summary>
        public bool isKinematic { get; set; }
        public Vector2 velocity { get; set; }
        public float angularVelocity { get; set; }

        /// <summary>With useAutoMass, density times the scaled circle's area.</summary>
        public float mass
        {
            get
            {
                CircleCollider2D c = GetComponent<CircleCollider2D>();
                // Only the first CircleCollider2D counts toward automatic mass in this stub,
                // whereas Unity sums density times area over every attached collider.
                return useAutoMass && c != null ? c.density * System.MathF.PI * c.worldRadius * c.worldRadius : massField;
            }
            set { massField = value; }
        }

        public float drag { get { return dragField; } set { dragField = Mathf.Clamp(value, 0, float.MaxValue); } }
        public float angularDrag { get { return angularDragField; } set { angularDragField = Mathf.Clamp(value, 0, float.MaxValue); } }

        float inertia
        {
            get
            {
                CircleCollider2D c = GetComponent<CircleCollider2D>();
                return c == null ? mass : mass * c.worldRadius * c.worldRadius / 2;
            }
        }

        public void AddForce(Vector2 f, ForceMode2D mode = ForceMode2D.Force)
        {
            if (isKinematic) return;
            if (mode == ForceMode2D.Impulse) velocity += f / mass;
            else force += f;
        }

        /// <summary>Positive torque turns counter-clockwise; angular velocity is in degrees a second.</summary>
        public void AddTorque(float t, ForceMode2D mode = ForceMode2D.Force)
        {
            if (isKinematic) return;
            if (mode == ForceMode2D.Impulse) angularVelocity += t / inertia * Mathf.Rad2Deg;
            else torque += t;
        }

        public void AddForceAtPosition(Vector2 f, Vector2 position, ForceMode2D mode = ForceMode2D.Force)
        {
            AddForce(f, mode);
            Vector2 arm = position - (Vector2)transform.position;
            AddTorque(arm.x * f.y - arm.y * f.x, mode);
        }

        internal void Step(float dt)
        {
            // No gravity is added in this stub, whereas Unity also pulls each dynamic body down by
            // the physics gravity times its gravityScale.
            velocity = (velocity + force / mass * dt) * (1 / (1 + dt * drag));
            angularVelocity = (angularVelocity + torque / inertia * Mathf.Rad2Deg * dt) / (1 + dt * angularDrag);
            force = Vector2.zero;
            torque = 0;
            Vector3 p = transform.position;
            transform.position = new Vector3(p.x + velocity.x * dt, p.y + velocity.y * dt, p.z);
            if (angularVelocity != 0) transform.rotation = Quaternion.Euler(0, 0, angularVelocity * dt) * transform.rotation;
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public float density { get; set; } = 1;

        internal Rigidbody2D body { get { return GetComponent<Rigidbody2D>(); } }

        internal bool onDynamicBody { get { return body != null && !body.isKinematic; } }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;

        /// <summary>The radius scaled by the larger of the object's world x and y scale.</summary>
        internal float worldRadius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return radius * System.Math.Max(Mathf.Abs(s.x), Mathf.Abs(s.y));
            }
        }
    }

    public struct ContactPoint2D
    {
        public Vector2 point { get; internal set; }
    }

    public class Collision2D
    {
        internal Collision2D(GameObject other, Vector2 relativeVelocity, Vector2 point)
        {
            gameObject = other;
            this.relativeVelocity = relativeVelocity;
            contacts = new[] { new ContactPoint2D { point = point } };
        }

        public GameObject gameObject { get; private set; }
        public Vector2 relativeVelocity { get; private set; }
        public ContactPoint2D[] contacts { get; private set; }
    }
}
