/*
 * Keeps one shared set of inactive GameObjects that callers borrow by tag instead of instantiating
 * and destroying them. Awake publishes the instance. Start prebuilds each PoolItem's amount of
 * copies under its parent and then sets beginFetching. Get activates the first inactive copy with
 * the tag, or grows the pool from an expandable prefab with that tag. Return only deactivates the
 * object, which makes it available to Get again.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GameplayMechanicsPack
{
    [System.Serializable]
    public class PoolItem
    {
        public string name;
        public GameObject prefab;
        public Transform parent;
        public int amount;
        public bool expandable;

        public PoolItem(string name, GameObject prefab, Transform parent, int amount, bool expandable)
        {
            this.name = name;
            this.prefab = prefab;
            this.parent = parent;
            this.amount = amount;
            this.expandable = expandable;
        }
    }

    public class Pool : MonoBehaviour
    {
        /// <summary>
        /// Whichever Pool runs Awake last becomes the shared instance.
        /// </summary>
        public static Pool instance;

        [HideInInspector]
        public List<PoolItem> items;
        [HideInInspector]
        public List<GameObject> pooledItems;
        [HideInInspector]
        public bool beginFetching;

        private void Awake()
        {
            instance = this;
        }

        private void Start()
        {
            pooledItems = new List<GameObject>();

            // For example, items with amounts 3 and 2 yield 5 inactive objects.
            foreach (var poolItem in items)
            {
                for (int i = 0; i < poolItem.amount; i++)
                {
                    GameObject instance = Instantiate(poolItem.prefab, poolItem.parent);
                    instance.SetActive(false);
                    pooledItems.Add(instance);
                }
            }

            beginFetching = true;
        }

        public GameObject Get(string tag)
        {
            for (int i = 0; i < pooledItems.Count; i++)
            {
                // A linear scan; copies carry their prefab's tag, which is what is matched here.
                if (!pooledItems[i].activeInHierarchy && pooledItems[i].CompareTag(tag))
                {
                    pooledItems[i].SetActive(true);
                    return pooledItems[i];
                }
            }

            foreach (var item in items)
            {
                if (item.prefab.CompareTag(tag) && item.expandable)
                {
                    // Grown copies get no parent, unlike prebuilt ones, but they stay in
                    // pooledItems and are reused later.
                    GameObject instance = Instantiate(item.prefab);
                    instance.SetActive(true);
                    pooledItems.Add(instance);
                    return instance;
                }
            }

            return null;
        }

        public void Return(GameObject item)
        {
            item.SetActive(false);
        }

    }
}
