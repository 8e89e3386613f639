/*
 * Maps keyboard keys onto the CharacterControl flags: A for left, S for right and J for jump. When
 * both directions are pressed, the most recent press wins, judged by the seconds-since-1970 stamps
 * stored on the controller.
 */
using System;
using UnityEngine;
using com.selredor.salvation.scene.gamescene;

namespace com.selredor.salvation.input
{
	public class KeyInput : MonoBehaviour
	{
		private CharacterControl _Controller;
		
		// Use this for initialization
		void Start ()
		{
			// Expects the Manager's WaterMan object to exist and carry a CharacterControl when
			// this starts.
			_Controller = Manager.Instance ().WaterMan.GetComponent<CharacterControl>();
		}
		
		// Update is called once per frame
		void Update ()
		{
			GetKeyInput ();
		}

		/// <summary>
		/// 获取键盘输入
		/// </summary>
		private void GetKeyInput(){
			
			//获取输入时间戳
			TimeSpan nowTimeSpan = DateTime.Now - new DateTime (1970, 1, 1, 0, 0, 0, 0);
			
			//向左按键
			if (Input.GetKeyDown (KeyCode.A)) {
				Debug.Log("按下左键");
				_Controller.IsLeftBtnPress = true;
				_Controller.LeftBtnPressTime = nowTimeSpan.TotalSeconds;
				//根据时间戳判断应该走哪个方向
				if(_Controller.IsRightBtnPress && _Controller.LeftBtnPressTime >= _Controller.RightBtnPressTime){
					_Controller.IsRightBtnPress = false;
				}
			}
			
			if (Input.GetKeyUp (KeyCode.A)) {
				_Controller.IsLeftBtnPress = false;
				// Releasing zeroes the stamp so a stale time cannot win a later comparison.
				_Controller.LeftBtnPressTime = 0;
			}
			
			//向右按键
			if (Input.GetKeyDown (KeyCode.S)) {
				Debug.Log("按下右键");
				_Controller.IsRightBtnPress = true;
				_Controller.RightBtnPressTime = nowTimeSpan.TotalSeconds;
				//根据时间戳判断应该走哪个方向
				if(_Controller.IsLeftBtnPress && _Controller.RightBtnPressTime >= _Controller.LeftBtnPressTime){
					_Controller.IsLeftBtnPress = false;
				}
			}
			
			if (Input.GetKeyUp (KeyCode.S)) {
				_Controller.IsRightBtnPress = false;
				_Controller.RightBtnPressTime = 0;
			}
			
			//跳跃按键
			if (Input.GetKeyDown (KeyCode.J)) {
				_Controller.IsJumpBtnPress = true;
			}
			
			if (Input.GetKeyUp (KeyCode.J)) {
				_Controller.IsJumpBtnPress = false;
			}
		}
	}
}
