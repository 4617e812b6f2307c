/*
 * Keeps reusable GameObjects per item name, built from prefabs loaded from Resources under
 * prefabPath, and sends every static wrapper to one shared instance. A get reuses a returned
 * object when the head of that name's queue is inactive. Otherwise it instantiates a new one, then
 * parents and activates it. Callers deactivate objects and pass them to Abandon, which queues
 * them, and warm-up pre-creates inactive, queued objects.
 */
using System.Collections;
using System.Collections.Generic;
using System;

using UnityEngine;
namespace Alpha {
	public class GOPool : ScriptableObject {
		
		const string poolSettingsAssetName = "GOPoolSetting";
		const string poolSettingsPath = "Resources";
		const string poolSettingsAssetExtension = ".asset";

		[SerializeField] string prefabPath = String.Empty;
		/// <summary>
		/// molds and pools gain a key together in CreateMold; pools lists every instance ever made
		/// for a name, whether handed out or queued.
		/// </summary>
		Dictionary<string, GameObject> molds = new Dictionary<string, GameObject>();
		Dictionary<string, List<GameObject>> pools = new Dictionary<string, List<GameObject>>();
		/// <summary>
		/// Queues of returned objects per name, created on the first Abandon for that name.
		/// </summary>
		Dictionary<string, Queue<GameObject> > trash = new Dictionary<string, Queue<GameObject>>();

		/// <summary>
		/// Shared default parent, made on first need and kept across scene loads.
		/// </summary>
		static Transform root;
		static GOPool instance;

		public static GOPool Instance {
			get {
				if(instance == null){
					// A settings asset in Resources supplies prefabPath; without one, a blank
					// instance is created and prefabPath stays empty.
					instance = Resources.Load(poolSettingsAssetName) as GOPool;
					if(instance == null){
						instance = ScriptableObject.CreateInstance<GOPool>();
						}
						
					}
					return instance;
				}
		}

		public static IEnumerator CoWarmUp(string itemName, int count) {
			return Instance._CoWarmUp(itemName, count);
		}

		public static void WarmUp(string itemName, int count) {
			Instance._WarmUp(itemName, count);
		}

		public static T GetItem<T>(string itemName, Transform parent=null) where T : Component {
			return Instance._GetItem<T>(itemName, parent);
		}

		public static void Abandon(GameObject go) {
			Instance._Abandon(go);
		}

		public static GameObject GetItem(string itemName, Transform parent=null){
			return Instance._GetItem(itemName, parent);
		}


		int GetCountToMake(string itemName, int count) {
			int itemsToMake = 0;
			if(molds.ContainsKey(itemName)){
				// Counts all existing instances, queued or not: asking for 5 when 3 exist makes 2,
				// and asking for fewer than exist gives a negative count, so the loops make none.
				itemsToMake = count - pools[itemName].Count;
			} else {
				itemsToMake = count;
			}
			return itemsToMake;
		}

		IEnumerator _CoWarmUp(string itemName, int count) {	
			int makeCount = GetCountToMake(itemName, count);
			for(int i=0; i<makeCount; i++){
				GameObject item = CreateItem(itemName);
				item.SetActive(false);
				_Abandon(item);
				
				// Yields once per created object, spreading instantiation across frames.
				yield return null;
			}
		}

		void _WarmUp(string itemName, int count) {
			int makeCount = GetCountToMake(itemName, count);
			for(int i=0; i<makeCount; i++){
				GameObject item = CreateItem(itemName);
				item.SetActive(false);
				_Abandon(item);
			}
		}

		T _GetItem<T>(string itemName, Transform parent) where T : Component{
			GameObject go = _GetItem(itemName, parent);
			return go.GetComponent<T>();
		}

		GameObject _GetItem(string itemName, Transform parent) {	
			GameObject item = null;

			if(!molds.ContainsKey(itemName)){
				CreateMold(itemName);
			}

			if(trash.ContainsKey(itemName)) {
				Queue<GameObject> q = trash[itemName];
				if(q.Count>0) {
					// Only the head of the queue is checked; if it is still active, nothing is
					// dequeued and a new instance is made below.
					for(int i=0; i<q.Count; i++) {
						if(!q.Peek().activeSelf){
							item = q.Dequeue();
							break;
						}
					}
				}
			}
					
			if(item==null){
				item = CreateItem(itemName);
			}

			if(parent==null) {
				if(root==null){
					GameObject go = new GameObject("_GOPoolRoot");
					root = go.GetComponent<Transform>();
					DontDestroyOnLoad(go);
				}
				item.transform.SetParent(root);
			} 
			else {
				item.transform.SetParent(parent);
			}
			item.SetActive(true);
			return item;
		}

		void CreateMold(string itemName) {
			GameObject mold = Resources.Load(prefabPath+"/"+itemName, typeof(GameObject)) as GameObject;
			molds.Add(itemName, mold);
			pools.Add(itemName, new List<GameObject>());

		}

		GameObject CreateItem(string itemName) {
			if(!molds.ContainsKey(itemName)){
				CreateMold(itemName);
			}

			GameObject item = GameObject.Instantiate(molds[itemName]) as GameObject;
			pools[itemName].Add(item);
			return item;
		}

		/// <summary>
		/// Objects this pool did not make are ignored; returning the same object twice queues it
		/// twice.
		/// </summary>
		public void _Abandon(GameObject go) {
			foreach(string key in pools.Keys) {
				if(pools[key].Contains(go)){
					if(!trash.ContainsKey(key)){
						trash.Add(key, new Queue<GameObject>());
					}
					trash[key].Enqueue (go);
					return;
				}
			}

		}
	}
}
