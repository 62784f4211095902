using System.Collections.Generic;
using UnityEngine;

namespace GarnoNo
{
    /// <summary>
    /// Hands out inactive pooled objects, making new ones from the registered prefabs when none is free.
    /// </summary>
    public class ObjectPooler : MonoSingleton<ObjectPooler>
    {
        [SerializeField] private List<PoolableObject> prefabs = new List<PoolableObject>();

        private readonly List<PoolableObject> pooledObjects = new List<PoolableObject>();

        public T GetPooledObject<T>(string tag = "") where T : PoolableObject
        {
            pooledObjects.RemoveAll(o => o == null);
            T obj = (T)pooledObjects.Find(o => o is T && !o.gameObject.activeSelf && (tag == "" || o.CompareTag(tag)));

            if (obj == null)
            {
                T prefab = (T)prefabs.Find(p => p is T && (tag == "" || p.CompareTag(tag)));
                obj = Instantiate(prefab, transform);
                obj.name = prefab.name;
                pooledObjects.Add(obj);
            }

            obj.gameObject.SetActive(true);
            obj.Init();
            return obj;
        }
    }

    public abstract class PoolableObject : RGMonoBehaviour
    {
        public abstract void Init();

        public abstract void CleanUp();

        /// <summary>
        /// Cleans up and deactivates, which frees the object for the next GetPooledObject.
        /// </summary>
        public void Deactivate()
        {
            CleanUp();
            gameObject.SetActive(false);
        }
    }
}
