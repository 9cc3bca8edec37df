/*
 * Queues additive scene loads and unloads and runs them one at a time from a single MonoBehaviour.
 * The static LoadScene and UnloadScene calls first check whether the scene is currently loaded,
 * then append an order to the shared instance's list. Each frame, Update starts the front order.
 * That order's coroutine sets completed when the async operation finishes, and the order is then
 * removed. An awake instance must exist before either static call, since both go through instance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace pan
{
    public class PanSceneManager : MonoBehaviour
    {
        public static PanSceneManager instance;
        List<SM_Order> smOrders = new List<SM_Order>();

        /// <summary>
        /// Unity's bool conversion on a UnityEngine.Object is true only while the object exists and
        /// has not been destroyed, so a second manager disables itself and the first one stays as
        /// instance.
        /// </summary>
        void Awake()
        {
            if (instance == true)
            {
                enabled = false;
                return;
            }
            instance = this;
        }

        public static void LoadScene(string sceneNameToLoad)
        {
            if (SceneIsLoaded(sceneNameToLoad))
                return;
            instance.AddOrder(new SM_Order(sceneNameToLoad, true));
        }

        /// <summary>
        /// Drops queued orders for the same scene before appending, so the latest load or unload
        /// request for a scene wins. The loop stops at index 1, so the front order is kept even
        /// when it names the same scene.
        /// </summary>
        void AddOrder(SM_Order newOrder)
        {
            for (var i = smOrders.Count - 1; i >= 1; i--)
            {
                var o = smOrders[i];
                if (o.ConflictsWith(newOrder))
                    smOrders.RemoveAt(i);
            }


            instance.smOrders.Add(newOrder);
        }

        static bool SceneIsLoaded(string sceneNameToLoad)
        {
            var scenes = GetScenesList();

            // Bounded by sceneCount, which is also the length of the array GetScenesList built.
            for (var i = 0; i < SceneManager.sceneCount; i++)
            {
                if (scenes[i].name == sceneNameToLoad && scenes[i].isLoaded)
                    return true;
            }
            return false;
        }

        public static void UnloadScene(string sceneNameToUnload)
        {
            if (!SceneIsLoaded(sceneNameToUnload))
                return;

            instance.AddOrder(new SM_Order(sceneNameToUnload, false));
        }

        public static Scene[] GetScenesList()
        {
            var scenesList = new Scene[SceneManager.sceneCount];
            for (var i = 0; i < SceneManager.sceneCount; i++)
                scenesList[i] = SceneManager.GetSceneAt(i);

            return scenesList;
        }     

        /// <summary>
        /// Only the front order advances. Its first Update starts the coroutine and later calls do
        /// nothing. It is removed by the first Update that sees completed set.
        /// </summary>
        void Update()
        {
            if (smOrders.Count > 0)
            {
                smOrders[0].Update();
                if (smOrders[0].completed)
                    smOrders.RemoveAt(0);
            }
        }

    }

    class SM_Order {
        public string sceneName;
        public bool orderToLoad = true;
        public bool started;
        public bool completed;

        public SM_Order(string sceneNameToLoad, bool orderToLoad)
        {
            this.sceneName = sceneNameToLoad;
            this.orderToLoad = orderToLoad;
        }

        internal void Update()
        {
            if (!started)
            {
                Start();
                return;
            }
        }

        internal void Start()
        {   
            if (orderToLoad)
            {
                PanSceneManager.instance.StartCoroutine(LoadLevel(sceneName));
            }
            else
            {
                PanSceneManager.instance.StartCoroutine(UnloadLevel(sceneName));
            }
            started = true;
        }

        IEnumerator LoadLevel(string levelName)
        {
            // Additive mode keeps the scenes already open. Yielding the AsyncOperation makes the
            // coroutine wait until the load finishes before completed is set.
            var op =  SceneManager.LoadSceneAsync(levelName, LoadSceneMode.Additive);
            yield return op;
            completed = true;
        }


        IEnumerator UnloadLevel(string levelName)
        {
            var op = SceneManager.UnloadSceneAsync(levelName);
            yield return op;
            completed = true;
        }

        /// <summary>
        /// Orders conflict on scene name alone, whether each one loads or unloads.
        /// </summary>
        internal bool ConflictsWith(SM_Order newOrder)
        {
           return this.sceneName == newOrder.sceneName;
        }
    }
}
