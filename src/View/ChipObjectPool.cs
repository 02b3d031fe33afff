/*
 * Keeps a pool of chip GameObjects taken at Start from the children of ChipObjectParent, split
 * into two sets. ChipObjects holds idle chips and ChipSpawed holds chips handed out. Pop moves
 * chips from the idle set to the handed-out set. Push and PushBackAllObject put chips back under
 * ChipObjectParent at its local origin and return them to the idle set.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
namespace View{
	public class ChipObjectPool : ViewScript {
		public static ChipObjectPool Instance;
		public Transform ChipObjectParent;
		public HashSet<GameObject> ChipObjects = new HashSet<GameObject>();
        public HashSet<GameObject> ChipSpawed = new HashSet<GameObject>();
		// Use this for initialization
		void Awake () {
			Instance = this;
		}
		void Start () {
			for (int i=0;i< ChipObjectParent.childCount;i++) {
				ChipObjects.Add(ChipObjectParent.GetChild(i).gameObject);
			}
		}
        /// <summary>
        /// Synchronized locks on this instance for Pop, Push and PushBackAllObject. Either all
        /// requested chips are returned or none are: with 3 idle chips and amount 5, the result is
        /// an empty array and neither set changes. Chips leave ChipObjects only after enumeration
        /// ends, because changing a HashSet while enumerating it makes the enumerator throw.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
		public GameObject[] Pop(int amount){
			List<GameObject> temp = new List<GameObject>();
			if (ChipObjects.Count >= amount) {
				int count = 0;
				var iter = ChipObjects.GetEnumerator ();
				while (count < ChipObjects.Count && count<amount && iter.MoveNext()) {
					var obj = iter.Current;
                    ChipSpawed.Add(obj);
					temp.Add (obj);
					count++;
				}
				for (int i=0;i<temp.Count;i++) {
					ChipObjects.Remove (temp [i]);
				}
			}
			return temp.ToArray ();
		}

        [MethodImpl(MethodImplOptions.Synchronized)]
        public void Push(GameObject go)
        {
            if (ChipSpawed.Contains(go))
            {
                ChipSpawed.Remove(go);
            }
            go.transform.parent = ChipObjectParent;
			go.transform.localPosition = Vector3.zero;
            if (!ChipObjects.Contains(go))
            {
                ChipObjects.Add(go);
            }
        }

		public void Push(GameObject[] go) {
		}
        [MethodImpl(MethodImplOptions.Synchronized)]
        public void PushBackAllObject()
        {
            var iter = ChipSpawed.GetEnumerator();
            while (iter.MoveNext()) {
                iter.Current.transform.parent = ChipObjectParent;
                iter.Current.transform.localPosition = Vector3.zero;
                if (!ChipObjects.Contains(iter.Current))
                {
                    ChipObjects.Add(iter.Current);
                }
            }
            // Cleared after the loop, since removing entries during enumeration would invalidate
            // the enumerator.
            ChipSpawed.Clear();
        }
		void OnDestroy(){
			Instance =null;
		}
		
	}
}
