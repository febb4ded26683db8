/*
 * Base for UI states used through IState. InitState may load a sound package, then loads and
 * spawns the UI prefab on the panel layer. It then loads every path from GetPreloadResources into
 * a cache keyed by path, and only then invokes the callback. The loading coroutines run on
 * MainCanvas's shared host, because this class is not a component and cannot start them itself.
 * EndState destroys the spawned UI.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace UserInterface.System
{
    public abstract class UiState : IState
    {
        protected GameObject SpawnedUi { get; private set; }

        private Dictionary<string, UnityEngine.Object> _stateResources;

        public abstract string SceneToLoad { get; }
        protected abstract string UiToLoad { get; }

        protected abstract string SoundPackageToLoad { get; }

        protected virtual string[] GetPreloadResources()
        {
            return new string[0];
        }

        public T GetControl<T>() where T : UiControl
        {
            // Returns null until the UI has finished spawning.
            return (SpawnedUi == null) ? null : SpawnedUi.GetComponent<T>();
        }

        public virtual void InitState(Action callback)
        {
            // A null or empty name skips the sound step; either way the order is UI, then
            // resources, then callback.
            if (string.IsNullOrEmpty(SoundPackageToLoad))
            {
                //Load the GUI without sound
                SpawnUi(UiToLoad, () => { PreloadResources(callback); });
            }
            else
            {
                //Load the sound package, then load GUI
                SoundPackageLoader.Instance.LoadPackage(SoundPackageToLoad, () =>
                {
                    SpawnUi(UiToLoad, () => { PreloadResources(callback); });
                });
            }
        }

        public virtual void BeginState()
        {
            //IS BEGUN
        }

        public virtual void EndState()
        {
            DestroyUi();
        }

        public virtual void Escape()
        {
            //NO ESCAPE
        }

        public UnityEngine.Object GetResource(string resource)
        {
            if (_stateResources == null)
            {
                return null;
            }

            // Paths whose assets failed to load were never added, so they also return null.
            if (!_stateResources.ContainsKey(resource))
            {
                return null;
            }

            return _stateResources[resource];
        }

        /// <summary>
        /// Issues every request before waiting, so the loads overlap; the cache is recreated on
        /// each call, dropping earlier entries.
        /// </summary>
        private void PreloadResources(Action callback)
        {
            //Create a new container for resources
            _stateResources = new Dictionary<string, UnityEngine.Object>();

            string[] resources = GetPreloadResources();
            ResourceRequest[] operations = new ResourceRequest[resources.Length];

            //Create resource request of all resource paths
            for (int i = 0; i < resources.Length; i++)
            {
                operations[i] = LoadResource(resources[i]);
            }

            IEnumerator waitRoutine = WaitForLoad(operations, resources, callback);
            MainCanvas.Instance.AsyncOperator.StartCoroutine(waitRoutine);
        }

        private ResourceRequest LoadResource(string resource)
        {
            return Resources.LoadAsync(resource);
        }

        private IEnumerator WaitForLoad(ResourceRequest[] operations, string[] names, Action callback)
        {
            bool finished = false;

            // Polls once per frame until every request is done; with no paths nothing is yielded
            // and the callback runs before StartCoroutine returns.
            while (!finished)
            {
                bool cont = true;
                for (int i = 0; i < operations.Length; i++)
                {
                    if (!operations[i].isDone)
                    {
                        cont = false;
                        break;
                    }
                }

                if (cont)
                {
                    finished = true;
                }
                else
                {
                    yield return null;
                }
            }

            if (_stateResources == null)
            {
                _stateResources = new Dictionary<string, UnityEngine.Object>();
            }

            for (int i = 0; i < operations.Length; i++)
            {
                if (operations[i].asset == null)
                {
                    continue;
                }

                // Dictionary.Add throws on a repeated key, so GetPreloadResources must not list a
                // path twice.
                _stateResources.Add(names[i], operations[i].asset);
            }
            
            if (callback != null)
            {
                callback();
            }
        }


        
        //Ui Loading
        private void SpawnUi(string resourceName, Action callback)
        {
            // Removes any earlier UI first, so re-initializing does not keep the old copy.
            DestroyUi();

            //Start async load of resource
            ResourceRequest operation = Resources.LoadAsync<GameObject>(resourceName);

            //Wait for load to complete
            IEnumerator waitRoutine = SpawnControl(operation, callback);
            MainCanvas.Instance.AsyncOperator.StartCoroutine(waitRoutine);
        }

        private IEnumerator SpawnControl(ResourceRequest load, Action callback)
        {
            //Wait for loading to complete
            while (!load.isDone)
            {
                yield return null;
            }

            //Spawn new control ui
            GameObject loaded = load.asset as GameObject;
            // SpawnedUi is assigned only after loading finishes, so GetControl returns null until
            // then.
            SpawnedUi = MainCanvas.AddGameObject(loaded, UiDepth.Panel);

            if (callback != null)
            {
                callback();
            }
        }

        private void DestroyUi()
        {
            if (SpawnedUi != null)
            {
                UnityEngine.Object.Destroy(SpawnedUi);
            }
        }
    }
}
