// Stand-in for the Unity engine (not Unity's code): maths types, 2D physics, camera, sprites, animator,
// sound (printed, one line a sound started), assets, UI and TextMeshPro.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero => new(0, 0);
        public static Vector2 right => new(1, 0);
        public static Vector2 left => new(-1, 0);
        public static implicit operator Vector2(Vector3 v) => new(v.x, v.y);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);
        /// <summary>
        /// This prints only x and y to two places; Unity's Vector3 prints all three components.
        /// </summary>
        public override string ToString() => $"({x:0.00}, {y:0.00})";
    }

    public struct Quaternion
    {
        public static Quaternion identity => default;
    }

    public record struct Color(float r, float g, float b, float a)
    {
        public static Color blue => new(0, 0, 1, 1);
        public static Color white => new(1, 1, 1, 1);
        /// <summary>
        /// This prints no alpha, unlike Unity's RGBA form.
        /// </summary>
        public override string ToString() => $"rgb({r}, {g}, {b})";
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new() { value = value };
    }

    public class Collider2D : Behaviour { }

    /// <summary>A box of size centred on its transform.</summary>
    public class BoxCollider2D : Collider2D
    {
        /// <summary>
        /// No offset, rotation or scale is applied to the box, unlike Unity's BoxCollider2D.
        /// </summary>
        public Vector2 size = new(1, 1);
        internal bool Overlaps(BoxCollider2D other)
        {
            Vector3 a = transform.position, b = other.transform.position;
            return Math.Abs(a.x - b.x) < (size.x + other.size.x) / 2 && Math.Abs(a.y - b.y) < (size.y + other.size.y) / 2;
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public static class Physics2D
    {
        /// <summary>The nearest active collider on the mask that the ray starts in or enters; a zero direction tests the point.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            var hit = new RaycastHit2D();
            float best = float.MaxValue;
            foreach (var c in Engine.Colliders())
            {
                if ((layerMask & 1 << c.gameObject.layer) == 0) continue;
                var centre = c.transform.position;
                float near = 0, far = distance;
                if (Slab(origin.x, direction.x, centre.x, c.size.x, ref near, ref far)
                    && Slab(origin.y, direction.y, centre.y, c.size.y, ref near, ref far) && near < best)
                {
                    best = near;
                    hit.collider = c;
                }
            }
            return hit;
        }
        private static bool Slab(float origin, float direction, float centre, float size, ref float near, ref float far)
        {
            float low = centre - size / 2, high = centre + size / 2;
            if (direction == 0) return origin >= low && origin <= high;
            float t1 = (low - origin) / direction, t2 = (high - origin) / direction;
            near = Math.Max(near, Math.Min(t1, t2));
            far = Math.Min(far, Math.Max(t1, t2));
            return near <= far;
        }
    }

    /// <summary>One screen unit is one world unit; screen (0,0) is the camera's centre.</summary>
    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                foreach (var g in Engine.objects)
                    if (g.activeInHierarchy && g.GetComponent<Camera>() is { enabled: true } camera) return camera;
                return null;
            }
        }
        public Vector3 ScreenToWorldPoint(Vector3 position) => position + transform.position;
    }

    public class Sprite : Object { }
    public class Texture2D : Object { }
    public class AudioClip : Object { }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    /// <summary>Clips are assets, so the scene names which trigger sends which animation event.</summary>
    public class Animator : Behaviour
    {
        public Dictionary<string, string> events = new();
        [NonSerialized] public HashSet<string> states = new();
        /// <summary>
        /// The event message goes out at once and the trigger stays in states; Unity consumes a
        /// trigger when a transition uses it and fires events as the clip plays.
        /// </summary>
        public void SetTrigger(string name)
        {
            states.Add(name);
            if (events.TryGetValue(name, out var message)) Engine.SendAll(gameObject, message);
        }
        public void SetBool(string name, bool value)
        {
            if (value) states.Add(name);
            else states.Remove(name);
        }
        public bool GetBool(string name) => states.Contains(name);
        public void Play(string stateName) => states.Add(stateName);
    }

    /// <summary>The speaker: prints a line for each sound started.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        private bool playing, paused;
        public bool isPlaying => playing && !paused;
        public void Play()
        {
            playing = true;
            paused = false;
            Sound(clip);
        }
        public void Pause() => paused = true;
        public void UnPause() => paused = false;
        public void Stop() => playing = false;
        public void PlayOneShot(AudioClip clip) => Sound(clip);
        private static void Sound(AudioClip clip) => Console.WriteLine("sound: " + clip?.name);
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private UnityAction calls;
        public void AddListener(UnityAction call) => calls += call;
        public void Invoke() => calls?.Invoke();
    }
}

namespace UnityEngine.UI
{
    public class Button : Behaviour
    {
        public UnityEvent onClick = new();
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }

    public class Slider : Behaviour
    {
        /// <summary>
        /// value is not clamped to maxValue, and there is no minValue or onValueChanged, unlike
        /// Unity's Slider.
        /// </summary>
        public float maxValue, value;
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Behaviour
    {
        public string text;
    }
}
