// Stand-in for the Unity engine's physics simulation (UnityEngine namespace): the host says which objects touch;
// the engine then sends the collision and trigger messages to both. Not the real engine.
namespace UnityEngine
{
    public static partial class Host
    {
        /// <summary>A and b start touching: OnCollisionEnter to both, each with a Collision describing the other.
        /// normal is contacts[0].normal as a sees it (pointing from b towards a, as Unity gives it); b gets -normal.
        /// relativeVelocity likewise (b gets its negation). point defaults to the middle of the two positions.</summary>
        public static void Contact(GameObject a, GameObject b, Vector3 normal, Vector3 relativeVelocity, Vector3? point = null)
        {
            SendContact("OnCollisionEnter", a, b, normal, relativeVelocity, point);
        }
        /// <summary>As Contact, for a touch that goes on: OnCollisionStay to both.</summary>
        public static void ContactStay(GameObject a, GameObject b, Vector3 normal, Vector3 relativeVelocity, Vector3? point = null)
        {
            SendContact("OnCollisionStay", a, b, normal, relativeVelocity, point);
        }
        /// <summary>As Contact, for a touch that ends: OnCollisionExit to both.</summary>
        /// <summary>A and b overlap, one being a trigger: OnTriggerEnter(the other's collider) to both.</summary>
        public static void Trigger(GameObject a, GameObject b) { SendTrigger("OnTriggerEnter", a, b); }

        static void SendContact(string message, GameObject a, GameObject b, Vector3 normal, Vector3 relativeVelocity, Vector3? point)
        {
            Vector3 p = point ?? (a.transform.position + b.transform.position) * 0.5f;
            Collision forA = Describe(b, a, normal, relativeVelocity, p), forB = Describe(a, b, -normal, -relativeVelocity, p);
            a.SendMessage(message, forA, SendMessageOptions.DontRequireReceiver);
            b.SendMessage(message, forB, SendMessageOptions.DontRequireReceiver);
        }
        static Collision Describe(GameObject other, GameObject self, Vector3 normal, Vector3 relativeVelocity, Vector3 point)
        {
            Collider otherCollider = other.collider;
            return new Collision
            {
                gameObject = other, collider = otherCollider,
                rigidbody = otherCollider != null ? otherCollider.attachedRigidbody : other.rigidbody,
                relativeVelocity = relativeVelocity,
                contacts = new[] { new ContactPoint { point = point, normal = normal, thisCollider = self.collider, otherCollider = otherCollider } }
            };
        }
        static void SendTrigger(string message, GameObject a, GameObject b)
        {
            Collider ca = a.collider, cb = b.collider;
            a.SendMessage(message, cb, SendMessageOptions.DontRequireReceiver);
            b.SendMessage(message, ca, SendMessageOptions.DontRequireReceiver);
        }
    }
}
