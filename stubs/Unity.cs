// Stand-in for the Unity engine and Unity.Netcode; AddComponent runs the component's Awake.
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour
    {
    }

    public class GameObject
    {
        readonly List<MonoBehaviour> components = new();
        public readonly List<GameObject> children = new();
        public bool activeSelf = true;

        public T AddComponent<T>() where T : MonoBehaviour, new()
        {
            T component = new();
            components.Add(component);
            // Awake runs here even when activeSelf is false, unlike Unity, which waits until the
            // object is activated.
            typeof(T).GetMethod("Awake", BindingFlags.Instance | BindingFlags.NonPublic)?.Invoke(component, null);
            return component;
        }

        public T GetComponentInChildren<T>(bool includeInactive) => activeSelf || includeInactive
            ? components.OfType<T>().Concat(children.Select(c => c.GetComponentInChildren<T>(includeInactive))).FirstOrDefault(c => c != null)
            : default;
    }
}

namespace Unity.Netcode
{
    public class NetworkManager
    {
        public static NetworkManager Singleton;
        public bool IsServer;
    }
}
