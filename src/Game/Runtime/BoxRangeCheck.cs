/*
 * Tracks which entities are currently inside a trigger collider, keyed by entity Id: entering adds
 * the Id once, leaving removes it, and callers read a snapshot array of the current set.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityGameFramework.Runtime;

namespace Game.Runtime
{
    public class BoxRangeCheck : MonoBehaviour
    {
        /// <summary>
        /// Ids of entities inside the trigger; the Contains checks keep each Id in the list at most
        /// once.
        /// </summary>
        public List<int> enterEntityList = new List<int>();

        // Start is called before the first frame update
        void Start()
        {

        }

        private void OnTriggerEnter(Collider other)
        {
            EntityLogic entity = other.gameObject.GetComponent<EntityLogic>();
            if (entity != null)
            {
                if (!enterEntityList.Contains(entity.Entity.Id))
                {
                    enterEntityList.Add(entity.Entity.Id);
                }
            }
        }

        private void OnTriggerExit(Collider other)
        {
            EntityLogic entity = other.gameObject.GetComponent<EntityLogic>();
            if (entity != null)
            {
                if (enterEntityList.Contains(entity.Entity.Id))
                {
                    enterEntityList.Remove(entity.Entity.Id);
                }
            }
        }

        /// <summary>
        /// Returns a copy, so callers can iterate it while trigger events keep changing the list.
        /// </summary>
        public int[] GetEnterEntityList()
        {
            return enterEntityList.ToArray();
        }
    }

}
