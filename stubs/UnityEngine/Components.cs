// Engine stand-in for Unity's assets and components: AudioClip and Sprite (named blank
// placeholders), AudioSource (logs what it plays), Rigidbody, Animator, the colliders (boxes for
// the stand-in's trigger test), CharacterController and SkinnedMeshRenderer.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        public float volume { get; set; } = 1f;

        public void PlayOneShot(AudioClip clip) => Console.WriteLine("sound " + clip?.name);
    }

    /// <summary>Moves by velocity each frame; no forces, no gravity.</summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public bool useGravity { get; set; } = true;
    }

    /// <summary>
    /// Plays named states. A state may carry events: a script method of this object called by
    /// name a set time after the state starts, as Unity's animation events do.
    /// </summary>
    public class Animator : Behaviour
    {
        internal readonly Dictionary<string, List<(float delay, string method)>> events = new Dictionary<string, List<(float, string)>>();

        public void AddEvent(string state, float delay, string method)
        {
            if (!events.ContainsKey(state))
                events[state] = new List<(float, string)>();
            events[state].Add((delay, method));
        }

        public void Play(string stateName) => SceneManager.PlayState(this, stateName);

        public void SetTrigger(string name) { }
    }

    public abstract class Collider : Behaviour
    {
        internal abstract (Vector3 center, Vector3 extents) Box();

        internal bool Overlaps(Collider other)
        {
            var (a, ae) = Box();
            var (b, be) = other.Box();
            return Math.Abs(a.x - b.x) < ae.x + be.x && Math.Abs(a.y - b.y) < ae.y + be.y && Math.Abs(a.z - b.z) < ae.z + be.z;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = new Vector3(1, 1, 1);

        internal override (Vector3, Vector3) Box() => (transform.position + center, size * 0.5f);
    }

    /// <summary>Upright: the box spans centre ± height/2 in y and ± radius in x and z.</summary>
    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }
        public float height { get; set; } = 2f;
        public float radius { get; set; } = 0.5f;

        internal override (Vector3, Vector3) Box() => (transform.position + center, new Vector3(radius, height / 2, radius));
    }

    /// <summary>A unit box around the object.</summary>
    public class MeshCollider : Collider
    {
        internal override (Vector3, Vector3) Box() => (transform.position, new Vector3(0.5f, 0.5f, 0.5f));
    }

    public class CharacterController : Component { }

    public class SkinnedMeshRenderer : Behaviour { }
}
