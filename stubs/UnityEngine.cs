// Stand-in for the Unity engine, which can't be had here: only what the scripts call, and the
// little that lets a program play the engine's part (adding a component wakes and starts it).
using System;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour
    {
    }

    public class GameObject
    {
        public string name;

        public GameObject(string name)
        {
            this.name = name;
        }

        /// <summary>
        /// Creates the component and sends it Awake and then Start, as the engine does.
        /// </summary>
        public T AddComponent<T>() where T : MonoBehaviour, new()
        {
            var component = new T();
            SendMessage(component, "Awake");
            SendMessage(component, "Start");
            return component;
        }

        private static void SendMessage(MonoBehaviour component, string methodName)
        {
            var method = component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(component, null);
        }
    }

    public static class Application
    {
        public static string persistentDataPath => Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create);
        public static string temporaryCachePath => Path.GetTempPath();
    }
}
