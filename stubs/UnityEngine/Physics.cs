// A plain stand-in for Unity's engine: vectors, maths and a small 2D physics of boxes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) => (this.x, this.y) = (x, y);

        public static Vector2 zero => new Vector2(0, 0);
        public static Vector2 down => new Vector2(0, -1);

        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);

        public static Vector3 zero => new Vector3(0, 0, 0);
        public Vector3 normalized => Magnitude > 1e-5f ? new Vector3(x / Magnitude, y / Magnitude, z / Magnitude) : zero;
        float Magnitude => (float)Math.Sqrt(x * x + y * y + z * z);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

        public static Vector3 SmoothDamp(Vector3 current, Vector3 target, ref Vector3 currentVelocity, float smoothTime) =>
            new Vector3(Damp(current.x, target.x, ref currentVelocity.x, smoothTime),
                Damp(current.y, target.y, ref currentVelocity.y, smoothTime),
                Damp(current.z, target.z, ref currentVelocity.z, smoothTime));

        // a critically damped spring that closes most of the gap in smoothTime
        static float Damp(float current, float target, ref float velocity, float smoothTime)
        {
            float dt = Time.deltaTime;
            if (dt == 0) return current;
            float omega = 2 / smoothTime, x = omega * dt, decay = 1 / (1 + x + 0.48f * x * x + 0.235f * x * x * x);
            float change = current - target, pull = (velocity + omega * change) * dt;
            velocity = (velocity - omega * pull) * decay;
            return target + (change + pull) * decay;
        }
    }

    public static class Mathf
    {
        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
        public static float Sign(float f) => f >= 0 ? 1 : -1;
        public static float Clamp01(float value) => Math.Clamp(value, 0, 1);
        public static int FloorToInt(float f) => (int)Math.Floor(f);
        public static float Pow(float f, float p) => (float)Math.Pow(f, p);
        public static float Log10(float f) => (float)Math.Log10(f);
    }

    public struct Bounds
    {
        public Vector3 center, size;

        internal Bounds(Transform transform, Vector2 size)
        {
            center = transform.position;
            this.size = new Vector3(size.x * Math.Abs(transform.localScale.x), size.y * Math.Abs(transform.localScale.y), 0);
        }
    }

    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int mask) => new LayerMask { value = mask };
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public enum RigidbodyConstraints2D { FreezeRotation = 4 }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;
        public bool simulated = true;
        public RigidbodyConstraints2D constraints;
        internal List<BoxCollider2D> inside = new List<BoxCollider2D>();
    }

    public class Collider2D : Behaviour { }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        public bool isTrigger;
        public Bounds bounds => new Bounds(transform, size);
    }

    public static class Physics2D
    {
        /// <summary>
        /// The angle is ignored, and one box is swept over the whole distance. The hit is the first
        /// matching collider in list order, whereas Unity returns the nearest one along the cast.
        /// </summary>
        public static RaycastHit2D BoxCast(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance, int layerMask)
        {
            var d = new Vector3(direction.x, direction.y, 0).normalized;
            var swept = new Bounds
            {
                center = new Vector3(origin.x + d.x * distance / 2, origin.y + d.y * distance / 2, 0),
                size = new Vector3(size.x + Math.Abs(d.x) * distance, size.y + Math.Abs(d.y) * distance, 0),
            };
            return new RaycastHit2D { collider = Colliders().FirstOrDefault(c => (layerMask & 1 << c.gameObject.layer) != 0 && Overlap(swept, c.bounds)) };
        }

        /// <summary>
        /// Steps with Time.deltaTime rather than Unity's fixed timestep, and applies gravity of
        /// 9.81 straight down, scaled by gravityScale.
        /// </summary>
        internal static void Step()
        {
            foreach (var body in Engine.Components<Rigidbody2D>().Where(b => b.simulated))
            {
                var box = body.GetComponent<BoxCollider2D>();
                body.velocity.y -= 9.81f * body.gravityScale * Time.deltaTime;
                Move(box, ref body.transform.position.x, ref body.velocity.x, v => v.x);
                Move(box, ref body.transform.position.y, ref body.velocity.y, v => v.y);
                var now = Colliders().Where(c => c.isTrigger && c.gameObject != body.gameObject && Overlap(box.bounds, c.bounds)).ToList();
                foreach (var trigger in now.Except(body.inside)) Touch("OnTriggerEnter2D", box, trigger);
                foreach (var trigger in body.inside.Except(now)) Touch("OnTriggerExit2D", box, trigger);
                body.inside = now;
            }
        }

        static IEnumerable<BoxCollider2D> Colliders() => Engine.Components<BoxCollider2D>();

        // touching edges do not overlap; the margin absorbs rounding after a push-out
        static bool Overlap(Bounds a, Bounds b) =>
            Math.Abs(a.center.x - b.center.x) < (a.size.x + b.size.x) / 2 - 1e-4f &&
            Math.Abs(a.center.y - b.center.y) < (a.size.y + b.size.y) / 2 - 1e-4f;

        /// <summary>
        /// Resolves each axis alone by placing the box flush against any solid it overlaps and
        /// zeroing that axis's velocity. There is no bounce, friction or physics material, unlike
        /// Unity's solver.
        /// </summary>
        static void Move(BoxCollider2D box, ref float position, ref float velocity, Func<Vector3, float> axis)
        {
            float step = velocity * Time.deltaTime;
            if (step == 0) return;
            position += step;
            foreach (var solid in Colliders().Where(c => !c.isTrigger && c.gameObject != box.gameObject).ToArray())
            {
                if (!Overlap(box.bounds, solid.bounds)) continue;
                position = axis(solid.bounds.center) - Math.Sign(step) * (axis(solid.bounds.size) + axis(box.bounds.size)) / 2;
                velocity = 0;
            }
        }

        static void Touch(string message, Collider2D body, Collider2D trigger)
        {
            Engine.Send(body.gameObject, message, trigger);
            Engine.Send(trigger.gameObject, message, body);
        }
    }
}
