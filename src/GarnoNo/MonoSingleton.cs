using UnityEngine;

namespace GarnoNo
{
    /// <summary>
    /// The live instance in the scene; found again once the cached one is destroyed by a scene reload.
    /// </summary>
    public class MonoSingleton<T> : RGMonoBehaviour where T : MonoSingleton<T>
    {
        private static T instance;

        public static T Instance
        {
            get
            {
                if (instance == null)
                    instance = FindObjectOfType<T>();
                return instance;
            }
        }
    }
}
