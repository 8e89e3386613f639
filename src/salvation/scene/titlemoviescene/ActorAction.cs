/*
 * Runs one step of a cutscene: every listed actor is told to show or hide, and once all of them
 * have reported back, a countdown of ChangeActionTime seconds runs before the caller's callback
 * fires. Excute starts the step, ActionComplete counts the replies and Update drives the
 * countdown.
 */
using UnityEngine;
using System.Collections.Generic;

namespace com.selredor.salvation.scene.titlemoviescene {
	public class ActorAction : MonoBehaviour {

		public enum ACTION{ Show = 1, Hide = 2 };

		public delegate void ActionCompleteDelegate();

		private ActionCompleteDelegate _Callback;

		[Header("演员动作")]
		public ACTION Action;
		[Header("演员")]
		public List<Transform> Actors;
		[Header("转入下一动作的时间：")]
		public float ChangeActionTime;

		private bool _IsCurrentActionComplete;

		private int _CompleteCount;

		// Use this for initialization
		void Start () {
		}
		
		// Update is called once per frame
		void Update () {

			if (_IsCurrentActionComplete) {
				ChangeActionTime -= Time.deltaTime;
			}

			// Clearing the flag before the call means the callback fires only once. For example,
			// with ChangeActionTime 1.5 it fires about 1.5 s after the last actor finished.
			if (_IsCurrentActionComplete && ChangeActionTime <= 0) {
				_IsCurrentActionComplete = false;
				_Callback ();
			}
		}

		public void Excute(ActionCompleteDelegate callback)
		{
			_IsCurrentActionComplete = false;
			_CompleteCount = 0;

			_Callback = callback;

			foreach (Transform actor in Actors) {
				if (Action == ACTION.Show) {
					actor.GetComponent<Action> ().Show (ActionComplete );
				} else {
					actor.GetComponent<Action> ().Hide (ActionComplete);
				}
			}
		}

		public void ActionComplete()
		{
			_CompleteCount++;

			// Only the reply that brings the count up to Actors.Count starts the countdown.
			if (_CompleteCount == Actors.Count) {
				_IsCurrentActionComplete = true;
			}
		}
	}
}
