/*
 * Lazily builds the UI root. The first Instance access constructs the singleton, which
 * instantiates the MainUiCanvas resource through Main, then places one DepthContainer copy per
 * UiDepth value under it, each offset further along z. Static Add and AddGameObject overloads
 * instantiate a prefab, or a resource found by name, under the level for a UiDepth. They reject
 * objects lacking a RectTransform or the requested component and apply the given name. Lookups by
 * name try the current UiState's resources before Resources.Load.
 */
using UnityEngine;
using System;

namespace UserInterface.System
{
	/// Handles depth layers and management
    internal class MainCanvas
	{
		/// <summary>
		/// Each level's local z gets this value once more than the previous level's: level 0 is at
		/// 0, level 1 at -200 and level 2 at -400.
		/// </summary>
		private const float _DEPTH_INCREMENT = -200f;
        private static MainCanvas _instance;
		private RectTransform _mainCanvas;
        private Transform _uiContainer;
		private GameObject _depthContainer;
		private Transform[] DepthLevels { get; set; }
		private UiAsyncOperator _asyncOperator;

        private MainCanvas()
        {
			CreateDepthLevels();
        }

        public static MainCanvas Instance
        {
            get
            {
                if (_instance != null)
                {
                    return _instance;
                }
                // The constructor builds the depth levels, and that touches Main, so this first
                // access spawns the whole canvas hierarchy.
                _instance = new MainCanvas();
                return _instance;
            }
        }

		/// The main canvas
        public RectTransform Main
        {
            get
            {
                if (_mainCanvas != null)
                {
                    return _mainCanvas;
                }
				// The cache is the RectTransform of the Canvas found inside the instance, so it is
				// set only once such a child is found.
				GameObject maincanvas = Resources.Load<GameObject>("MainUiCanvas");
				GameObject ui = UnityEngine.Object.Instantiate(maincanvas);
				if (ui == null) {
					Debug.LogError("MAIN CANVAS UNABLE TO SPAWN");
					return _mainCanvas;
				}
				ui.name = "UI";
				ui.transform.SetAsLastSibling();
				_uiContainer = ui.transform;
				// The escape catcher is parented under the UI root; Spawn ignores later calls.
				EscapeCatcher.Spawn(ui.transform);
				Canvas foundCanvas = ui.GetComponentInChildren<Canvas>();
				if (foundCanvas == null) {
					Debug.LogError ("No UI canvas found!");
					return null;
				}
                _mainCanvas = foundCanvas.GetComponent<RectTransform>();

                return _mainCanvas;
            }
        }
		/// The transform of ui container
		public Transform UiContainer
		{
			get {
				return _uiContainer;
			}
		}
		
		private GameObject DepthContainer
		{
			get {
				if (_depthContainer != null) {
					return _depthContainer;	
				}
				// The loaded prefab is cached, not an instance, so each depth level is a fresh
				// copy of it.
				_depthContainer = Resources.Load<GameObject>("DepthContainer");
				if (_depthContainer == null) {
					Debug.LogError("No depth container resource found!");	
				}
				return _depthContainer;
			}
		}

		/// The async operator object
		public UiAsyncOperator AsyncOperator
		{
			get {
				if (_asyncOperator != null) {
					return _asyncOperator;
				}
				// Created on first use under the main canvas as a component host for asynchronous
				// operations.
				var go = new GameObject("AsyncOperator");
				go.transform.SetParent(Main, false);
				go.transform.SetAsLastSibling();
				_asyncOperator = go.AddComponent<UiAsyncOperator>();
				return _asyncOperator;
			}
		}
		
		private void CreateDepthLevels()
		{
			float target = 0f;
			// Relies on UiDepth values running from 0 to count-1, because slot i is both named and
			// later indexed by casting between int and UiDepth.
			DepthLevels = new Transform[Enum.GetNames(typeof(UiDepth)).Length];
			for (int i = 0; i < DepthLevels.Length; i++) {
				GameObject depthObject = AddGameObject(DepthContainer, Main, ((UiDepth)i).ToString());
				// A failed spawn leaves the slot null and does not advance the z offset. Anything
				// then added at that depth yields null from the private AddGameObject.
				if (depthObject != null) {
					DepthLevels[i] = depthObject.transform;
					DepthLevels[i].localPosition += new Vector3(0f, 0f, target);
					target += _DEPTH_INCREMENT;
				}
			}
		}

		public static GameObject AddGameObject(GameObject toAdd, UiDepth depth, string toName = null)
		{
			// Passes true for lastSibling, so the new object becomes the last child and draws
			// above earlier siblings at that depth.
			return AddGameObject(toAdd, Instance.DepthLevels[(int)depth], toName, true);
		}

		public static T Add<T>(T toAdd, UiDepth depth, string toName = null) where T : MonoBehaviour
		{
			return Add<T>(toAdd, Instance.DepthLevels[(int)depth], toName, true);
		}

		/// Creates a gameobject as a child of the main ui canvas at a certain depth
		/// <param name="toAdd">the gameobject to add</param>
		/// <param name="depth">the depth it should be added at</param>
		/// <param name="toName">the name to be given to the spawned unit</param>
		public static GameObject AddGameObject(string toAdd, UiDepth depth, string toName = null)
		{
			GameObject search;
			// The active UiState's own resource wins. Resources.Load is used when the state has
			// nothing of the right type under that name, or when the state is not a UiState.
			if (StateMachine.State is UiState) {
				var state = StateMachine.State as UiState;
				var resource = state.GetResource(toAdd);
				if (resource is GameObject) {
					search =  resource as GameObject; 
				} else {
					search = Resources.Load<GameObject>(toAdd);
				}
			} else {
				search = Resources.Load<GameObject>(toAdd);
			}
			return AddGameObject(search, Instance.DepthLevels[(int)depth], toName);
		}

		/// Adds a component to a ui element at a certain depth
		/// <param name="toAdd">the MonoBehaviour to add</param>
		/// <param name="depth">the base depth of the ui element</param>
		/// <param name="toName">the name to be given to the spawned unit</param>
		public static T Add<T>(string toAdd, UiDepth depth, string toName = null) where T : MonoBehaviour
		{
			T search;
			if (StateMachine.State is UiState) {
				var state = StateMachine.State as UiState;
				var resource = state.GetResource(toAdd);
				if (resource is T) {
					search =  resource as T; 
				} else {
					search = Resources.Load<T>(toAdd);
				}
			} else {
				search = Resources.Load<T>(toAdd);
			}
			// Unlike the other overloads, this one keeps the default lastSibling of false, so the
			// object becomes the first child and draws beneath existing siblings at that depth.
			return Add<T>(search, Instance.DepthLevels[(int)depth], toName);
		}

		//adds a prefab as a ui element to an existing transform
		private static GameObject AddGameObject(GameObject toAdd, Transform useParent, string toName = null, bool lastSibling = true)
		{
			if (useParent == null) {
				return null;
			}
			if (toAdd == null) {
				return null;
			}
			// Instantiated without a parent and reparented with worldPositionStays false, so it
			// keeps its prefab-local layout.
			var newObject = UnityEngine.Object.Instantiate(toAdd);
			if (newObject == null) {
				return null;
			}
			var newTransform = newObject.GetComponent<RectTransform>();
			// A spawned prefab without a RectTransform is destroyed, not returned.
			if (newTransform == null) {
				Debug.LogError("Spawned ui did not have a rect transform! Removing.");
				UnityEngine.Object.Destroy(newObject);
				return null;
			}
			newTransform.SetParent(useParent, false);
			if (lastSibling) {
				newTransform.SetAsLastSibling();
			} else {
				newTransform.SetAsFirstSibling();
			}
			if (toName != null) {
				newObject.name = toName;
			}
			return newObject;
		}

		//adds a prefab with a MonoBehaviour to an existing transform
		public static T Add<T>(T toAdd, Transform useParent, string toName = null, bool lastSibling = false) where T : MonoBehaviour
		{
			var newObject = AddGameObject(toAdd.gameObject, useParent.transform, toName, lastSibling);
			if (newObject == null) {
				return null;
			}
			// A missing component destroys the spawned object, so callers get either a usable
			// component or null.
			T component = newObject.GetComponent<T>();
			if (component != null) {
				return component;
			}
			Debug.LogError("Spawned ui did not have requested component! Removing.");
			UnityEngine.Object.Destroy(newObject);
			return null;
		}

		/// <summary>
		/// Stretches a panel to fill its parent: unit scale, anchors at the corners, and zero size
		/// delta and offset.
		/// </summary>
		private static void UnbindPanelAnchor(RectTransform panel)
		{
			panel.transform.localScale = new Vector3(1f, 1f, 1f);
			panel.sizeDelta = new Vector2(0f, 0f);
			panel.anchorMin = new Vector2(0f, 0f);
			panel.anchorMax = new Vector2(1f, 1f);
			panel.anchoredPosition = new Vector2(0f, 0f);
		}
	}
}
