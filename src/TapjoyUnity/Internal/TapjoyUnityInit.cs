/*
 * Connects the plugin's internal layer to the engine once per run. It installs the Android binding
 * and forwards scene activation, load and unload events as SceneCompat values. It also gives
 * UnityDependency delegates for counting scenes, reading the active or an indexed scene, and
 * serialising JSON.
 */
using TapjoyUnity.Internal.UnityCompat;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace TapjoyUnity.Internal
{
    public sealed class TapjoyUnityInit : MonoBehaviour
    {
        private static bool initialized = false;

        private void Awake()
        {
            // The flag is static, so any later instance in this or another scene skips the setup,
            // and the handlers are added only once.
            if (initialized)
            {
                return;
            }

            initialized = true;

            ApiBindingAndroid.Install();

            SceneManager.activeSceneChanged += delegate (Scene oldScene, Scene newScene)
            {
                UnityDependency.OnActiveSceneChanged(Wrap(oldScene), Wrap(newScene));
            };

            SceneManager.sceneLoaded += delegate (Scene scene, LoadSceneMode mode)
            {
                // The load mode enum is passed as its integer value.
                UnityDependency.OnSceneLoaded(Wrap(scene), (int)mode);
            };

            SceneManager.sceneUnloaded += delegate (Scene scene)
            {
                UnityDependency.OnSceneUnloaded(Wrap(scene));
            };

            UnityDependency.sceneCount = delegate ()
            {
                return SceneManager.sceneCount;
            };

            UnityDependency.GetActiveScene = delegate ()
            {
                return Wrap(SceneManager.GetActiveScene());
            };

            UnityDependency.GetSceneAt = delegate (int index)
            {
                return Wrap(SceneManager.GetSceneAt(index));
            };
            
            // Assigns the engine's JSON serialiser directly as a method group, with no wrapping
            // lambda.
            UnityDependency.ToJson = JsonUtility.ToJson;
        }

        /// <summary>
        ///     Converts a Unity scene to the equivalent intermediary one.
        /// </summary>
        private static SceneCompat Wrap(Scene scene)
        {
            return new SceneCompat(scene, scene.IsValid(), scene.buildIndex, scene.name, scene.path);
        }
    }
}
