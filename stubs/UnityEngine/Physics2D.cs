// Stand-in for Unity's 2D physics and the orthographic Camera: Rigidbody2D, BoxCollider2D,
// Physics2D with its raycasts, RaycastHit2D. Gravity, impulses and torque only; no contacts.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
    public enum ForceMode2D {
        Force,
        Impulse
    }

    public class Rigidbody2D : Component {
        public float mass = 1;
        public float gravityScale = 1;
        public Vector2 velocity;
        public float angularVelocity;

        public void AddForce(Vector2 force, ForceMode2D mode) {
            velocity = velocity + force * (((mode == ForceMode2D.Impulse) ? 1 : Time.fixedDeltaTime) / mass);
        }

        public void AddTorque(float torque, ForceMode2D mode) {
            angularVelocity += torque * ((mode == ForceMode2D.Impulse) ? 1 : Time.fixedDeltaTime) / mass;
        }
    }

    public class Collider2D : Component {
    }

    /// <summary>A box of the given size around the object's position.</summary>
    public class BoxCollider2D : Collider2D {
        public Vector2 size = new Vector2(1, 1);
    }

    public struct RaycastHit2D {
        public Collider2D collider;

        public static implicit operator bool(RaycastHit2D hit) {
            return hit.collider != null;
        }
    }

    public static class Physics2D {
        public static Vector2 gravity = new Vector2(0, -9.81f);

        internal static void Step(List<GameObject> objects) {
            foreach (Rigidbody2D body in objects.Select(obj => obj.GetComponent<Rigidbody2D>()).Where(body => body != null)) {
                body.velocity = body.velocity + gravity * (body.gravityScale * Time.fixedDeltaTime);
                body.transform.position = (Vector2)body.transform.position + body.velocity * Time.fixedDeltaTime;
            }
        }

        /// <summary>The colliders under the point where the ray starts; the camera looks straight down
        /// the z axis, so the direction does not move it.</summary>
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance) {
            return Engine.SceneObjects().Select(obj => obj.GetComponent<BoxCollider2D>()).Where(box => (box != null)
                && (System.Math.Abs(box.transform.position.x - origin.x) <= box.size.x / 2)
                && (System.Math.Abs(box.transform.position.y - origin.y) <= box.size.y / 2))
                .Select(box => new RaycastHit2D() { collider = box }).ToArray();
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance) {
            return RaycastAll(origin, direction, distance).FirstOrDefault();
        }
    }

    /// <summary>An orthographic camera: orthographicSize is half the height it sees, in world units.</summary>
    public class Camera : Component {
        public float orthographicSize = 5;

        public Ray ScreenPointToRay(Vector3 pixel) {
            float unitsPerPixel = 2 * orthographicSize / Screen.height;
            return new Ray() {
                origin = new Vector3(transform.position.x + (pixel.x - Screen.width / 2f) * unitsPerPixel, transform.position.y + (pixel.y - Screen.height / 2f) * unitsPerPixel, transform.position.z),
                direction = new Vector3(0, 0, 1)
            };
        }

        public Vector3 WorldToScreenPoint(Vector3 position) {
            float pixelsPerUnit = Screen.height / (2 * orthographicSize);
            return new Vector3(Screen.width / 2f + (position.x - transform.position.x) * pixelsPerUnit, Screen.height / 2f + (position.y - transform.position.y) * pixelsPerUnit, position.z - transform.position.z);
        }
    }
}
