/*
 * Steps through Actions in list order, starting each one's ActorAction with ActionComplete as its
 * callback, so a step begins only after the previous one ends. After the last step, Manager.Next
 * runs.
 */
using UnityEngine;
using System.Collections.Generic;
using com.selredor.salvation.scene.titlemoviescene;

namespace com.selredor.salvation.scene.titlemoviescene {
	public class Director : MonoBehaviour {

		private int _ActionIndex;

		public List<Transform> Actions;

		// Use this for initialization
		void Start () {
			
		}
		
		// Update is called once per frame
		void Update () {
			
		}

		public void Excute()
		{
			this.Actions [_ActionIndex].GetComponent<ActorAction> ().Excute (ActionComplete);
		}

		public void ActionComplete()
		{			
			Debug.Log ("动作完成");

			this._ActionIndex++;

			// With three actions the index runs 0, 1, 2, and the third completion brings it to 3,
			// which calls Finished.
			if (this._ActionIndex < this.Actions.Count) {
				Excute ();
			} else {
				Finished ();
			}
		}

		public void Finished()
		{
			Manager.Instance ().Next ();	
		}

	}
}
