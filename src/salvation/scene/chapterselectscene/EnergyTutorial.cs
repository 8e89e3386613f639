/*
 * Moves a three-step energy tutorial forward one step per click, hiding the current step's object
 * and showing the next. The click after step three hides the whole tutorial and saves
 * isShowTutorial as true.
 */
using com.selredor.salvation.common;
using com.selredor.utils;
using UnityEngine;

namespace com.selredor.salvation.scene.chapterselectscene
{
	public class EnergyTutorial : MonoBehaviour {
		[Header("第一步:")]
		public Transform Step_1;
		
		[Header("第二步:")]
		public Transform Step_2;

		[Header("第三步:")]
		public Transform Step_3;
		
		/// <summary>
		/// Any value other than 1 or 2 makes the next click close the tutorial.
		/// </summary>
		private int _CurrentStep = 1;

		// Use this for initialization
		void Start () {
		
		}
		
		// Update is called once per frame
		void Update () {
		
		}
		
		/// <summary>
		/// 鼠标被单击
		/// </summary>
		public void OnClick() {
			if(_CurrentStep == 1) {
				//设置第一步对话框隐藏
				Step_1.gameObject.SetActive(false);
				
				//设置第二步对话框显示
				Step_2.gameObject.SetActive(true);
				
				_CurrentStep = 2;
			} else if(_CurrentStep == 2) {
				Step_2.gameObject.SetActive(false);
				Step_3.gameObject.SetActive(true);
				_CurrentStep = 3;
			} else {
				//设置对话框隐藏
				base.gameObject.SetActive(false);
				
				//存储数据
				GlobalManager.Instance().SaveData["isShowTutorial"] = true;
				SaveFileUtil.Instance().Save (GlobalManager.Instance().SaveData);
			}
		}
	}
}
