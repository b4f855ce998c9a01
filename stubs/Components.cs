// Stand-in for the game engine's built-in components (UnityEngine.SpriteRenderer, Sprite,
// Rigidbody2D, AudioSource, CanvasGroup, ParticleSystem and UnityEngine.UI). There is no renderer
// and no sound device here: sprites are blank placeholders and sounds play silently.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// A blank placeholder with a name.
    /// </summary>
    public class Sprite : Object { }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class AudioSource : Component
    {
        public void Play() { }
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
    }

    /// <summary>
    /// Each frame the velocity falls by 9.81 * gravityScale a second and moves the object.
    /// </summary>
    public class Rigidbody2D : Component
    {
        public float gravityScale = 1;
        public Vector2 velocity;

        internal void simulate()
        {
            velocity.y -= 9.81f * gravityScale * Time.deltaTime;
            transform.position += (Vector3)(velocity * Time.deltaTime);
        }
    }

    /// <summary>
    /// Play emits maxParticles particles evenly over one second from the emitter, spread evenly over
    /// 15 degrees either side of its forward axis, at 7 units a second, falling under
    /// 9.81 * gravityModifier and living 3 seconds. An object with a sprite outside the emitter's
    /// own hierarchy that holds a particle in its box is sent OnParticleCollision once a frame.
    /// </summary>
    public class ParticleSystem : Component
    {
        public int maxParticles = 1000;
        public float gravityModifier;
        readonly List<Particle> particles = new List<Particle>();
        double playTime;
        int emitted, toEmit;

        class Particle
        {
            public Vector3 position, velocity;
            public float age;
        }

        public int particleCount => particles.Count;

        public void Play()
        {
            playTime = frameLoop.now;
            emitted = 0;
            toEmit = maxParticles;
        }

        internal void simulate()
        {
            float dt = Time.deltaTime;
            foreach (Particle p in particles)
            {
                p.velocity.y -= 9.81f * gravityModifier * dt;
                p.position += p.velocity * dt;
                p.age += dt;
            }
            particles.RemoveAll(p => p.age >= 3);
            int due = (int)Math.Min(toEmit, toEmit * (frameLoop.now - playTime) + 1e-6);
            Vector3 forward = transform.rotation * Vector3.forward;
            double aim = Math.Atan2(forward.y, forward.x);
            for (int i = 0, batch = due - emitted; i < batch; i++)
            {
                double angle = aim + (-15 + 30 * (i + 0.5) / batch) * Math.PI / 180;
                Vector3 velocity = new Vector3((float)Math.Cos(angle), (float)Math.Sin(angle), 0) * 7;
                particles.Add(new Particle { position = transform.position, velocity = velocity });
            }
            emitted = Math.Max(emitted, due);
            if (particles.Count == 0) return;
            Transform root = transform.root;
            foreach (GameObject target in frameLoop.objects.ToList())
            {
                if (target.transform.root == root || target.GetComponent<SpriteRenderer>() == null) continue;
                Vector3 centre = target.transform.position, size = target.transform.localScale;
                if (particles.Any(p => Math.Abs(p.position.x - centre.x) <= Math.Abs(size.x) / 2 && Math.Abs(p.position.y - centre.y) <= Math.Abs(size.y) / 2))
                    frameLoop.send(target, "OnParticleCollision", gameObject);
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Component { }

    public class Text : Component
    {
        public string text = "";
    }

    /// <summary>
    /// Its value is kept in 0..1.
    /// </summary>
    public class Slider : Component
    {
        float current;
        public float value { get => current; set => current = Math.Clamp(value, 0, 1); }
    }
}
