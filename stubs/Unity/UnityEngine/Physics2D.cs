// Stand-in for Unity's 2D physics (UnityEngine): a falling body and the trigger and collision messages as it passes colliders.
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        const float Gravity = 981f;
        const float HalfWidth = 45f;

        public float gravityScale = 1;
        public Vector2 velocity;

        public void AddForce(Vector2 force) { velocity = velocity + force * Time.deltaTime; }

        /// <summary>A body whose object is activated again comes back at rest, as it left the physics world.</summary>
        void OnEnable() { velocity = default; }

        /// <summary>Each body whose gravityScale is above 0 falls; passing the height of a collider within half a box's width sends the messages.</summary>
        internal static void Step(float deltaTime)
        {
            foreach (Rigidbody2D body in Engine.objects.ToArray().SelectMany(o => o.components.OfType<Rigidbody2D>()).ToArray())
            {
                if (body.gravityScale <= 0 || !body.gameObject.activeInHierarchy) continue;
                Vector3 from = body.transform.position;
                body.velocity.y -= Gravity * body.gravityScale * deltaTime;
                Vector3 to = from + (Vector3)(body.velocity * deltaTime);
                body.transform.position = to;
                foreach (Collider2D collider in Engine.objects.ToArray().SelectMany(o => o.components.OfType<Collider2D>()).ToArray())
                {
                    if (!collider.enabled || collider.destroyed || !collider.gameObject.activeInHierarchy || collider.gameObject == body.gameObject) continue;
                    Vector3 at = collider.transform.position;
                    if (from.y <= at.y || to.y > at.y || Mathf.Abs(to.x - at.x) > HalfWidth) continue;
                    if (collider.isTrigger)
                    {
                        body.gameObject.SendMessage("OnTriggerEnter2D", collider);
                    }
                    else
                    {
                        collider.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(body.gameObject));
                        body.gameObject.SendMessage("OnCollisionStay2D", new Collision2D(collider.gameObject));
                    }
                    if (body.gravityScale <= 0 || !body.gameObject.activeInHierarchy) break;
                }
            }
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class Collision2D
    {
        public GameObject gameObject { get; }
        public Transform transform { get { return gameObject.transform; } }
        public Collision2D(GameObject other) { gameObject = other; }
    }
}
