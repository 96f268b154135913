// Stand-in for the game engine's cameras, textures, animator, particles and renderers: they keep their values and draw nothing, as there is no renderer.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        public RenderTexture targetTexture { get; set; }

        public static Camera main
        {
            // Takes the first enabled camera under the roots with no tag check, unlike Unity,
            // which returns the first enabled camera tagged MainCamera.
            get { return allCameras.FirstOrDefault(); }
        }

        public static Camera[] allCameras
        {
            get { return Engine.Roots.SelectMany(o => o.GetComponentsInChildren<Camera>()).Where(c => c.enabled).ToArray(); }
        }

        private float PixelsPerUnit
        {
            get { return Screen.height / (2 * orthographicSize); }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            var centre = new Vector3(Screen.width / 2f, Screen.height / 2f);
            var world = transform.position + (position - centre) / PixelsPerUnit;
            // The result keeps the given z, where Unity's orthographic camera returns its own z
            // plus it.
            world.z = position.z;
            return world;
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            return new Vector3(Screen.width / 2f, Screen.height / 2f) + (position - transform.position) * PixelsPerUnit;
        }

        public void Render()
        {
        }
    }

    public class RenderTexture : Object
    {
        public RenderTexture(int width, int height, int depth)
        {
        }

        public static RenderTexture active { get; set; }
    }

    public enum TextureFormat
    {
        RGB24,
        ARGB32
    }

    public class Texture2D : Object
    {
        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
        }

        public void ReadPixels(Rect source, int destX, int destY)
        {
        }

        public void Apply()
        {
        }
    }

    public enum TextAnchor
    {
        UpperLeft,
        UpperCenter,
        UpperRight,
        LowerCenter
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<string, float> _values = new Dictionary<string, float>();

        public void SetBool(string name, bool value)
        {
            _values[name] = value ? 1 : 0;
        }

        public void SetFloat(string name, float value)
        {
            _values[name] = value;
        }

        // A trigger reads as a set bool.
        public void SetTrigger(string name)
        {
            _values[name] = 1;
        }

        public bool GetBool(string name)
        {
            return GetFloat(name) != 0;
        }

        public float GetFloat(string name)
        {
            return _values.TryGetValue(name, out var value) ? value : 0;
        }
    }

    public class Renderer : Component
    {
        public string sortingLayerName { get; set; } = "Default";

        public int sortingOrder { get; set; }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }
    }
}
