// Stand-in for the Unity engine: the physics, animation, sound, effect, UI and navigation
// components that the scripts use. Sounds, particles and spawns are printed as lines.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>An axis-aligned box of the given size, centred on its object.</summary>
    public class Collider : Behaviour
    {
        public bool isTrigger;
        public Vector3 size = new Vector3(1, 1, 1);
        public Bounds bounds => new Bounds(transform.position, size);
    }

    public class Collision
    {
        public GameObject gameObject;
    }

    public enum ForceMode { Impulse }

    /// <summary>No gravity and no collision response; a body that isn't kinematic moves with its velocity.</summary>
    public class Rigidbody : Component
    {
        public bool isKinematic;
        public Vector3 velocity;

        public void MovePosition(Vector3 position) => transform.position = position;

        /// <summary>An impulse on a body of mass 1.</summary>
        public void AddForce(Vector3 force, ForceMode mode) => velocity += force;
    }

    public static class Physics
    {
        /// <summary>Hits an enabled collider's box within maxDistance that the ray starts outside of.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance)
        {
            foreach (Bounds box in PlayerLoop.Live<Collider>().Where(c => c.enabled).Select(c => c.bounds).Where(b => !b.Contains(origin)))
            {
                // Along an axis the ray doesn't move on, the division gives infinities that keep or
                // rule out the box as the origin lies between its faces or not.
                float near = 0f, far = maxDistance;
                for (int i = 0; i < 3; i++)
                {
                    float t1 = (box.min[i] - origin[i]) / direction[i], t2 = (box.max[i] - origin[i]) / direction[i];
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (near <= far)
                {
                    return true;
                }
            }
            return false;
        }
    }

    public class Animator : Behaviour
    {
        /// <summary>The parameters set so far; a trigger reads true.</summary>
        public readonly Dictionary<string, object> values = new Dictionary<string, object>();
        /// <summary>The state last played.</summary>
        public string state;
        public float speed = 1f;

        public void SetBool(string name, bool value) => values[name] = value;
        public void SetFloat(string name, float value) => values[name] = value;
        public void SetTrigger(string name) => values[name] = true;
        public void Play(string stateName) => state = stateName;
    }

    public class AudioClip : Object
    {
        public float length;
    }

    /// <summary>Plays by printing the clip's name; it is playing for the clip's length.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        float end;

        public bool isPlaying => Time.time < end;
        public void Play() => PlayOneShot(clip);

        public void PlayOneShot(AudioClip clip)
        {
            end = Time.time + clip.length;
            PlayerLoop.Say(gameObject.name + " plays " + clip.name);
        }
    }

    /// <summary>Plays until it is stopped.</summary>
    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play()
        {
            if (!isPlaying)
            {
                PlayerLoop.Say(gameObject.name + " plays its particles");
            }
            isPlaying = true;
        }

        public void Stop() => isPlaying = false;
    }

    public class TrailRenderer : Behaviour
    {
        public float time;
    }

    public class LineRenderer : Behaviour
    {
        /// <summary>Two points to begin with.</summary>
        public Vector3[] points = new Vector3[2];

        public void SetVertexCount(int count) => Array.Resize(ref points, count);
        public void SetPosition(int index, Vector3 position) => points[index] = position;
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }
}

namespace UnityEngine.AI
{
    /// <summary>While it isn't stopped, walks its object straight to the destination at its speed.</summary>
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float acceleration = 8f;
        public bool isStopped;
        bool hasPath;

        public Vector3 destination { get; private set; }

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            return hasPath = true;
        }

        internal void Move()
        {
            Vector3 gap = destination - transform.position;
            if (hasPath && !isStopped && enabled)
            {
                transform.position += gap.magnitude <= speed * Time.deltaTime ? gap : gap.normalized * speed * Time.deltaTime;
            }
        }
    }
}
