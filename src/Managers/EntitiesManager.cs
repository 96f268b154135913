/*
 * Keeps a list of game objects so they can be shown or hidden together. Add and Remove maintain
 * the list, and Enable and Disable set each listed object active or inactive.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Managers
{
    public sealed class EntitiesManager
    {
        public EntitiesManager()
        {
            Entities = new List<GameObject>();
        }

        public void Add(GameObject gameObject)
        {
            Entities.Add(gameObject);
        }

        public void Remove(GameObject gameObject)
        {
            // If an object was added twice, only its first entry is removed.
            Entities.Remove(gameObject);
        }

        public void Enable()
        {
            foreach (var item in Entities)
            {
                item.SetActive(true);
            }
        }

        public void Disable()
        {
            foreach (var item in Entities)
            {
                item.SetActive(false);
            }
        }

        private List<GameObject> Entities { get; set; }
    }
}
