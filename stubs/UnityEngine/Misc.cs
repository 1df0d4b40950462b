// Stand-in for UnityEngine's audio, rendering placeholders, gizmos and Android bridge (Unity is an engine and isn't rebuilt here).
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;

        // Unity warns and plays nothing for a missing clip or a disabled source.
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            if (clip == null || !isActiveAndEnabled) return;
            Engine.Say("sound: " + clip.name + " on " + gameObject.name);
        }
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1f;
    }

    public class Texture : Object { }
    public class Texture2D : Texture { }
    public class Sprite : Object { }

    public class Material : Object
    {
        public Color color = Color.white;
        public Texture mainTexture;

        public Material(string name) { this.name = name; }

        public Material(Material source)
        {
            name = source.name;
            color = source.color;
            mainTexture = source.mainTexture;
        }
    }

    public class Renderer : Component
    {
        Material shared;
        bool own;

        // The first read gives the renderer its own copy, used from then on.
        public Material material
        {
            get
            {
                if (!own && shared != null)
                {
                    shared = new Material(shared) { name = shared.name + " (Instance)" };
                    own = true;
                }
                return shared;
            }
        }

        public Material sharedMaterial { get { return shared; } set { shared = value; own = false; } }
    }

    public class MeshRenderer : Renderer { }

    public class EllipsoidParticleEmitter : Component
    {
        public float maxEnergy = 3f;
    }

    public static class Gizmos
    {
        public static Color color = Color.white;
        public static void DrawCube(Vector3 center, Vector3 size) { }
    }

    public class AndroidJavaObject
    {
        readonly string className;
        string action, type, title;
        readonly List<string> extras = new List<string>();
        AndroidJavaObject intent;

        public AndroidJavaObject(string className, params object[] args) { this.className = className; }

        public T Call<T>(string methodName, params object[] args)
        {
            if (methodName == "setAction") action = (string)args[0];
            else if (methodName == "setType") type = (string)args[0];
            else if (methodName == "putExtra") extras.Add(args[0] + "=" + args[1]);
            else return default(T);
            return (T)(object)this;
        }

        public void Call(string methodName, params object[] args)
        {
            if (methodName != "startActivity") return;
            AndroidJavaObject a = (AndroidJavaObject)args[0];
            string via = a.intent != null ? "chooser \"" + a.title + "\" for " : "";
            if (a.intent != null) a = a.intent;
            Engine.Say("startActivity from " + className + ": " + via + "intent action " + a.action + ", type " + a.type
                + ", extras " + string.Join(", ", a.extras));
        }

        public T GetStatic<T>(string fieldName)
        {
            if (typeof(T) == typeof(string)) return (T)(object)(className + "." + fieldName);
            return (T)(object)new AndroidJavaObject(className + "." + fieldName);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            if (methodName != "createChooser") return default(T);
            return (T)(object)new AndroidJavaObject(className) { intent = (AndroidJavaObject)args[0], title = (string)args[1] };
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
