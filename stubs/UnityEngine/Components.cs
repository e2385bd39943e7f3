// Stand-in for the Unity engine: assets (Material, Sprite, textures, clips) and components that keep what is set
// on them (renderers, Camera, AudioSource, Animator). Nothing is drawn or heard.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        public Color color = Color.white;
        public Material() { }
        public Material(Material source) { name = source.name; color = source.color; }
    }

    public class Sprite : Object { }
    public class Texture : Object { }
    public class RenderTexture : Texture { }
    public class AudioClip : Object { }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material[] materialList = { new Material { name = "Default-Material" } };
        /// <summary>
        /// Returns the stored material itself, unlike Unity, which gives this renderer its own copy
        /// of the material the first time it is read.
        /// </summary>
        public Material material { get => materialList[0]; set => materialList = new[] { value }; }
        public Material[] materials { get => (Material[])materialList.Clone(); set => materialList = (Material[])value.Clone(); }
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        readonly List<Vector3> points = new List<Vector3> { Vector3.zero, Vector3.zero };
        public int positionCount { get => points.Count; set { while (points.Count < value) points.Add(Vector3.zero); while (points.Count > value) points.RemoveAt(points.Count - 1); } }
        public void SetPosition(int index, Vector3 position) { positionCount = System.Math.Max(positionCount, index + 1); points[index] = position; }
    }

    public class Camera : Behaviour
    {
        public RenderTexture targetTexture;
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1f;
        /// <summary>
        /// The body is empty, so nothing plays, unlike Unity, which plays the clip.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
    }

    public class Animator : Behaviour
    {
        /// <summary>The state a scene's controller plays when it opens (set by the host).</summary>
        public string defaultState;
        /// <summary>The last state played or started by a parameter.</summary>
        public string state;
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        public void Play(string stateName) { state = stateName; Engine.AnimationStarted(this, stateName); }
        public void SetBool(string name, bool value)
        {
            bool was = parameters.TryGetValue(name, out object v) && v is bool b && b;
            parameters[name] = value;
            // Plays a state named after the parameter when the parameter turns true, unlike Unity,
            // where the controller's transitions decide what plays.
            if (value && !was) Play(name);
        }
    }

    public class Collider : Component { public bool enabled = true, isTrigger; }
    public class BoxCollider : Collider { public Vector3 center, size = Vector3.one; }
    public class Rigidbody : Component { }
}
