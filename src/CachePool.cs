/*
 * Recycles copies of one prefab under this object. PushPool parks an object as a child at the
 * local origin and stores it. PopPool removes and returns a randomly chosen stored object, or
 * makes a new copy when none is stored.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DRATEREX.Town.Pets
{
    public class CachePool : MonoBehaviour
    {
        [SerializeField]
        private GameObject prefab;

        private List<GameObject> prefabPoolList = new List<GameObject>(10);
        /// <summary>
        /// Counts the copies made so far, and each new copy is named with the count before the
        /// increment: the first is named "0", the next "1".
        /// </summary>
        private int createdCount = 0;

        public void PushPool(GameObject obj)
        {
            obj.transform.SetParent(transform);
            obj.transform.localPosition = Vector3.zero;
            prefabPoolList.Add(obj);
        }

        public T PopPool<T>() where T : Component
        {
            GameObject obj = PopPool();
            // GetComponent gives null when the popped object has no component of type T.
            return obj.GetComponent<T>();
        }

        public GameObject PopPool()
        {
            GameObject obj;

            if (prefabPoolList.Count <= 0)
            {
                obj = Instantiate(prefab, transform);
                obj.name = (createdCount++).ToString();
            }
            else
            {
                int index = Random.Range(0, prefabPoolList.Count);
                obj = prefabPoolList[index];
                prefabPoolList.RemoveAt(index);
            }

            return obj;

        }
    }
}
