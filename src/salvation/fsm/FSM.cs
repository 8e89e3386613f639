/*
 * Drives the WaterdropMan's behaviour as a set of named states, several of which can be active at
 * once. States are registered with AddState, and Init makes an initial one active. PutState and
 * RemoveState activate or deactivate other states, calling that state's Enter or Exit. Each call
 * to Act copies the active names into the WaterdropMan's CurrentState list and runs every active
 * state's Excute.
 */
using System.Collections.Generic;
using UnityEngine;

namespace com.selredor.salvation.fsm
{
	public class FSM
	{

		private Dictionary<string,IState> mStateDict ;		// 存储状态机中所有的状态
		/// <summary>
		/// Active states keyed by name; being a dictionary, it does not fix the order of Excute
		/// calls in Act by activation order.
		/// </summary>
		private Dictionary<string,IState> _CurrentStates;	//信息当前正在执行的状态
		public IState FinalState;	// 临时记录一个状态值
		private scene.gamescene.WaterdropMan _WaterdropMan;		//水珠人控制脚本

		public FSM(scene.gamescene.WaterdropMan waterdropMan){
			mStateDict = new Dictionary<string,IState>();
			_CurrentStates = new Dictionary<string, IState> ();
			_WaterdropMan = waterdropMan;
		}
		
		/// <summary>
		/// 向状态机中添加状态
		/// </summary>
		/// <param name="name">状态名 作为key</param>
		/// <param name="state">状态数据 作为value</param>
		public void AddState(string name,IState state)
		{
			// A duplicate name is ignored silently, keeping the first state.
			if(!mStateDict.ContainsKey(name))
				mStateDict.Add(name,state);
		}
		
		/// <summary>
		/// 删除指定状态（不能删除当前状态）
		/// </summary>
		/// <param name="name">状态名 作为key</param>
		public void DeleteState(string name)
		{
			if(!mStateDict.ContainsKey(name))
			{
				Debug.LogError("FSM ERROR:FSM do not have the state \"" + name + "\",FSM delete state fail.");
				return;
			}
			
			if(_CurrentStates.ContainsKey(name))
			{
				Debug.LogError("FSM ERROR:Can not delete current state,FSM delete state fail.");
				return;
			}
			
			mStateDict.Remove(name);
			_CurrentStates.Remove(name);
		}
		
		/// <summary>
		///初始化当前状态 - 状态机只有初始化后才能正常工
		/// </summary>
		/// <param name="defaultStateName">作为当前状态的状态名</param>
		public void Init(string defaultStateName)
		{
			if(!mStateDict.ContainsKey(defaultStateName))
			{
				Debug.LogError("FSM ERROR:FSM do not have the defaultState \"" + defaultStateName + "\",FSM initialize fail.");
				return;
			}
			// Activates without calling Enter, unlike PutState; calling Init again with an already
			// active name throws from Dictionary.Add.
			_CurrentStates.Add(defaultStateName,mStateDict[defaultStateName]);
		}
		
		/// <summary>
		/// 状态转换 - 状态转换是经过判断后调用的,所以名为改变状态，不执行过渡动作
		/// </summary>
		/// <param name="targetStateName">目标状态名</param>
		public void ChangeState(string targetStateName)
		{
			if(!mStateDict.ContainsKey(targetStateName))
			{
				Debug.Log("FSM ERROR:FSM do not have the target state \"" + targetStateName + "\",FSM change fail.");
				return;
			}
		}
		
		/// <summary>
		/// 压入一个状态
		/// </summary>
		/// <param name="stateName">要压入的状态名</param>
		public void PutState(string stateName){
			if (!_CurrentStates.ContainsKey (stateName)) {
				// An unregistered name throws KeyNotFoundException; Enter runs only on the change
				// from inactive to active.
				_CurrentStates.Add (stateName, mStateDict [stateName]);
				mStateDict[stateName].Enter();	//压入状态
			}
		}
		
		/// <summary>
		/// 移除一个状态
		/// </summary>
		/// <param name="stateName">要移除的状态</param>
		public void RemoveState(string stateName){
			if (_CurrentStates.ContainsKey (stateName)) {
				_CurrentStates.Remove(stateName);
				mStateDict[stateName].Exit();	//移除状态
				if(stateName == "Dead"){
					Debug.Log ("移除死亡状态");
				}
			}
		}

		/// <summary>
		/// 清空所有正在执行的状态
		/// </summary>
		public void ClearCurrentStates(){
			// Drops all active states without calling their Exit.
			_CurrentStates.Clear ();
		}
		
		/// <summary>
		/// 判断是否包含指定状态
		/// </summary>
		/// <param name="stateName">要判断的状态明</param>
		public bool ContainsState(string stateName){
			if(_CurrentStates.ContainsKey (stateName)){
				return true;
			}
			return false;
		}

		/// <summary>
		/// 获取当前执行了多少个状态
		/// </summary>
		public int GetCurrentStateCount(){
			return _CurrentStates.Count;
		}

		/// <summary>
		/// 状态机启动开关 - 状态机工作方式为：寻找状态并执行
		/// </summary>
		public void Act(){
			_WaterdropMan.CurrentState.Clear ();
			// States must not call PutState, RemoveState or ClearCurrentStates during Excute,
			// because changing the dictionary while it is enumerated throws
			// InvalidOperationException.
			foreach (KeyValuePair<string,IState> item in _CurrentStates) {
				_WaterdropMan.CurrentState.Add (item.Key);
				item.Value.Excute();
			}
		}
	}
}
