// Stand-in for Unity: the built-in components src uses (Camera, Animator, audio, colliders, renderers);
// they keep the values set on them. Leaves out rendering, animation playback, sound and physics.
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        /// Unity's default vertical field of view, for ScreenToWorldPoint on a perspective camera.
        internal float fieldOfView = 60f;

        public bool orthographic { get; set; }

        public float orthographicSize { get; set; } = 5f;

        /// The first enabled camera of an active object tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (GameObject go in GameObject.scene)
                {
                    if (go.tag != "MainCamera" || !go.activeInHierarchy)
                    {
                        continue;
                    }
                    foreach (Component c in go.components)
                    {
                        Camera cam = c as Camera;
                        if (cam != null && !cam.destroyed && cam.enabled)
                        {
                            return cam;
                        }
                    }
                }
                return null;
            }
        }

        /// Screen pixels (Screen.width x Screen.height, origin bottom left) and z = distance in front
        /// of the camera, to world space.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float h = Screen.height / 2f;
            float w = Screen.width / 2f;
            float halfHeight = orthographic ? orthographicSize : position.z * (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2f);
            Vector3 local = new Vector3((position.x - w) / h * halfHeight, (position.y - h) / h * halfHeight, position.z);
            Transform t = transform;
            return t.position + t.rotation * local;
        }
    }

    /// Keeps the controller, speed and the last state asked for; plays nothing.
    public class Animator : Behaviour
    {
        /// The last state given to Play (a name, or a hash as text).
        internal string state;

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        public float speed { get; set; } = 1f;

        public void Play(string stateName)
        {
            state = stateName;
        }

        public void Play(int stateNameHash)
        {
            state = stateNameHash.ToString();
        }
    }

    public enum AudioRolloffMode
    {
        Logarithmic,
        Linear,
        Custom
    }

    /// Keeps its settings; Play/Stop only switch isPlaying.
    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }

        public bool loop { get; set; }

        public bool playOnAwake { get; set; } = true;

        public float minDistance { get; set; } = 1f;

        public float maxDistance { get; set; } = 500f;

        public AudioRolloffMode rolloffMode { get; set; }

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public class AudioListener : Behaviour
    {
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; }
    }

    public class Collider2D : Behaviour
    {
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 center { get; set; }

        public Vector2 size { get; set; } = new Vector2(1f, 1f);
    }

    public class Renderer : Component
    {
        Material m_material;

        /// A blank material is made on first use.
        public Material material
        {
            get
            {
                if (m_material == null)
                {
                    m_material = new Material();
                }
                return m_material;
            }
        }

        public int sortingOrder { get; set; }
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }

    public class ParticleSystemRenderer : Renderer
    {
        public float lengthScale { get; set; } = 2f;
    }
}
