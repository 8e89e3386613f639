using UnityEngine;

namespace com.selredor.salvation.scene.chapterselectscene
{
	public class UpdatePosition : MonoBehaviour {
		/// <summary>
		/// UI的根节点
		/// </summary>
		public Canvas canvas;
		
		/// <summary>
		/// 目标点
		/// </summary>
		public Transform Target;
		
		// Use this for initialization
		void Start () {
			this.GetComponent<RectTransform> ().anchoredPosition = TransformWorldToUIPosition (this.Target.position);
		}
		
		// Update is called once per frame
		void Update () {
		
		}
		
		/// <summary>
		/// 转换世界坐标到UI坐标
		/// </summary>
		/// <returns>UI坐标</returns>
		/// <param name="worldPosition">世界坐标</param>
		private Vector2 TransformWorldToUIPosition(Vector2 worldPosition) {
			//获取屏幕坐标
			Vector2 screenPosition = Camera.main.WorldToScreenPoint (worldPosition);
			
			Vector2 outVector;
			
			//把屏幕坐标转换为UI坐标
			RectTransformUtility.ScreenPointToLocalPointInRectangle (canvas.transform as RectTransform, screenPosition, canvas.worldCamera, out outVector);
			
			return outVector;
		}
	}
}
