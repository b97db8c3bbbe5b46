// Stand-in for the engine's looks and sound (UnityEngine): nothing is drawn; particles and sounds print what plays.
using System;

namespace UnityEngine
{
    /// <summary>Draws an object with its materials.</summary>
    public class Renderer : Component
    {
        private Material[] _materials = new Material[1];

        /// A copy: a change shows only when the array is assigned back.
        public Material[] materials { get => (Material[])_materials.Clone(); set => _materials = (Material[])value.Clone(); }

        public Material sharedMaterial { get => _materials[0]; set => _materials[0] = value; }

        public Material material { get => sharedMaterial; set => sharedMaterial = value; }

        public Bounds bounds => new Bounds { center = transform.position };
    }

    /// <summary>A named colour to draw with.</summary>
    public class Material : Object
    {
        public Color color;
    }

    /// <summary>A particle effect.</summary>
    public class ParticleSystem : Component
    {
        public Color startColor;

        public void Play() => Console.WriteLine(name + " plays in " + startColor);
    }

    /// <summary>A sound source.</summary>
    public class AudioSource : Behaviour
    {
        public bool mute;

        public void PlayOneShot(AudioClip clip)
        {
            if (!mute)
            {
                Console.WriteLine(name + " plays " + clip.name);
            }
        }
    }

    /// <summary>A sound.</summary>
    public class AudioClip : Object
    {
    }
}
