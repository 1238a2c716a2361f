using System;
using UnityEngine;
using System.Collections;

namespace UnityStandardAssets.Utility
{
    /// <summary>
    /// Schedules every entry once, in Awake, with each delay counted from that moment.
    /// </summary>
    public class TimedObjectActivator : MonoBehaviour
    {
        public enum Action
        {
            Activate,
            Deactivate,
            Destroy,
            ReloadLevel,
            Call,
        }


        [Serializable]
        public class Entry
        {
            public GameObject target; // the game object to target
            public Action action; // the action to perform on the target
            public float delay; // the delay before performing the action
        }


        [Serializable]
        public class Entries
        {
            public Entry[] entries; // the entries that define the actions to perform
        }


        public Entries entries = new Entries(); // the entries for this object
        

        // Use this for initialization
        private void Awake()
        {
            // for each entry, perform the specified action
            foreach (Entry entry in entries.entries)
            {
                switch (entry.action)
                {
                    case Action.Activate:
                        StartCoroutine(Activate(entry));
                        break;
                    
                    case Action.Deactivate:
                        StartCoroutine(Deactivate(entry));
                        break;
                    
                    // Destroy with a delay is scheduled by the engine rather than by a coroutine,
                    // so it still happens if this component's object is disabled or destroyed
                    // first.
                    case Action.Destroy:
                        Destroy(entry.target, entry.delay);
                        break;

                    case Action.ReloadLevel:
                        StartCoroutine(ReloadLevel(entry));
                        break;

                }
            }
        }


        /// <summary>
        /// Coroutines stop when this object is deactivated or destroyed, so an action whose delay
        /// has not yet elapsed is then skipped.
        /// </summary>
        private IEnumerator Activate(Entry entry)
        {
            yield return new WaitForSeconds(entry.delay);
            entry.target.SetActive(true);
        }


        private IEnumerator Deactivate(Entry entry)
        {
            yield return new WaitForSeconds(entry.delay);
            entry.target.SetActive(false);
        }

        /// <summary>
        /// Reloads the scene that is currently loaded, chosen by build index.
        /// </summary>
        private IEnumerator ReloadLevel(Entry entry)
        {
            yield return new WaitForSeconds(entry.delay);
            Application.LoadLevel(Application.loadedLevel);
        }
    }
}
