// Stands in for the Unity engine: assets and plain components without a renderer (Texture, Texture2D, Sprite, AudioClip,
// AudioSource, Material, Renderer, SpriteRenderer, Camera).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Texture : Object
    {
        internal int m_Width = 100, m_Height = 100;
        public int width => m_Width;
        public int height => m_Height;
    }

    public class Texture2D : Texture
    {
        internal byte[] m_Data;
        internal Texture2D() { }
        public Texture2D(int width, int height) { m_Width = width; m_Height = height; }
        /// <summary>Keeps the bytes; a PNG's size is read from its header.</summary>
        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length == 0) return false;
            m_Data = data;
            // Only a PNG header changes the size, so JPEG or other data keeps the old size yet
            // still returns true; Unity decodes PNG and JPG, resizes the texture and returns false
            // for data it cannot decode.
            if (data.Length > 24 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
            {
                m_Width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
                m_Height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
            }
            return true;
        }
    }

    public sealed class Sprite : Object
    {
        internal Texture2D m_Texture;
        internal Rect m_Rect = new Rect(0, 0, 100, 100);
        public Texture2D texture => m_Texture;
        public Rect rect => m_Rect;
    }

    public sealed class AudioClip : Object
    {
        internal float m_Length = 1;
        public float length => m_Length;
    }

    public class Material : Object
    {
        [NonSerialized] internal Dictionary<string, float> m_Props = new Dictionary<string, float>();
        public Material(Material source) { m_Name = source?.m_Name ?? ""; if (source != null) m_Props = new Dictionary<string, float>(source.m_Props); }
        internal Material(string name = "") { m_Name = name; }
        public void SetInt(string name, int value) => m_Props[name] = value;
        public int GetInt(string name) => m_Props.TryGetValue(name, out var v) ? (int)v : 0;
    }

    public sealed class AudioSource : Behaviour
    {
        internal AudioClip m_Clip;
        internal bool m_Loop, m_PlayOnAwake = true, m_Playing;
        internal float m_Volume = 1, m_SpatialBlend, m_MaxDistance = 500;
        public AudioClip clip { get => m_Clip; set => m_Clip = value; }
        public bool loop { get => m_Loop; set => m_Loop = value; }
        public bool playOnAwake { get => m_PlayOnAwake; set => m_PlayOnAwake = value; }
        public float volume { get => m_Volume; set => m_Volume = Mathf.Clamp01(value); }
        public float spatialBlend { get => m_SpatialBlend; set => m_SpatialBlend = value; }
        public float maxDistance { get => m_MaxDistance; set => m_MaxDistance = value; }
        /// <summary>
        /// Play only sets a flag: no sound is made and the clip never ends on its own, and
        /// playOnAwake starts nothing, unlike Unity.
        /// </summary>
        public void Play() => m_Playing = true;
        public void Pause() => m_Playing = false;
        public void Stop() => m_Playing = false;
    }

    public class Renderer : Component
    {
        internal bool m_Enabled = true;
        internal Material m_Material;
        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
        public Material material { get => m_Material; set => m_Material = value; }
    }

    public sealed class SpriteRenderer : Renderer
    {
        internal Sprite m_Sprite;
        internal Color m_Color = Color.white;
        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
        public Color color { get => m_Color; set => m_Color = value; }
    }

    public sealed class Camera : Behaviour
    {
        internal float m_OrthographicSize = 5;
        public float orthographicSize { get => m_OrthographicSize; set => m_OrthographicSize = value; }
        /// <summary>The first enabled camera of the scene; a scene without one gets a kept "Main Camera" (every Unity scene has one).</summary>
        public static Camera main
        {
            get
            {
                // The camera's tag is not checked and a camera is made when none is found; Unity's
                // Camera.main gives the first enabled camera tagged MainCamera, or null.
                var c = Object.FindObjectsOfType<Camera>().FirstOrDefault(x => x.enabled);
                if (c != null) return c;
                var go = new GameObject("Main Camera");
                Object.DontDestroyOnLoad(go);
                return go.AddComponent<Camera>();
            }
        }
    }
}
