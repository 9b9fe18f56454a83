/*
 * Extension shortcuts for instancing a prefab under a parent, reparenting with local layout kept,
 * and removing a container's children.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Helpers
{
    public static class GameObjectExtensions
    {
        public static GameObject Instanciate(this GameObject prefab, GameObject parent)
        {
            return GUIHelper.Instanciate(prefab, parent);
        }

        public static void ClearChilds(this GameObject container)
        {
            foreach (Transform child in container.transform)
            {
                // Deactivating hides the child in this frame; Destroy with a 0.1 second delay
                // removes it afterwards.
                child.gameObject.SetActive(false);
                GameObject.Destroy(child.gameObject, 0.1f);
            }
        }

        public static void ClearChildsAfter(this GameObject container, int index)
        {
            List<GameObject> childs = new List<GameObject>();
            // Keeps children up to and including index: index 1 with 5 children destroys children
            // 2, 3 and 4.
            index++;
            int cCount = container.transform.childCount;
            for (int i = index; i < cCount; i++)
            {
                childs.Add(container.transform.GetChild(i).gameObject);
            }
            foreach (GameObject child in childs)
            {
                GameObject.Destroy(child);
            }
        }

        public static void SetParent(this GameObject child, GameObject parent)
        {
            child.transform.SetParent(parent.transform, false);
        }
    }
}
