/*
 * Marks a chapter button as unlocked by hiding Lock and showing the normal image. This happens
 * when the save's unlock list has an entry whose name matches ChaperID. The check runs once, in
 * Start.
 */
using System;
using com.selredor.salvation.common;
using LitJson;
using UnityEngine;

namespace com.selredor.salvation.scene.chapterselectscene
{
	public class Chapter : MonoBehaviour {
		/// <summary>
		/// 存档点对应的章节编号
		/// </summary>
		public string ChaperID;

		public Transform ButtonImageNormal;
		public Transform ButtonImagePress;
		public Transform Lock;
		
		/// <summary>
		/// 开始
		/// </summary>
		private void Start () {
			for (int i = 0; i < GlobalManager.Instance ().SaveData["unlock"].Count; i++) {
				// The stored name must equal ChaperID as a JSON string, for example "2".
				if(GlobalManager.Instance ().SaveData["unlock"][i]["name"].Equals((JsonData)this.ChaperID)) {
					this.Lock.gameObject.SetActive(false);
					this.ButtonImageNormal.gameObject.SetActive(true);
					break;
				}
			}
		}
		
		/// <summary>
		///  更新
		/// </summary>
		private void Update () {
		
		}
	}
}
