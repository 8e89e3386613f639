/*
 * Applies a localized string or sprite to the GameObject it sits on, once, as soon as
 * GlobalManager reports that startup has finished. Update polls each frame and sets IsFinished
 * after applying, so later frames do nothing; clearing IsFinished makes it apply again.
 */
using com.selredor.utils;
using UnityEngine;
using UnityEngine.UI;

namespace com.selredor.salvation.common
{
	public class Localization:MonoBehaviour{
		
		[Header("物体类型:")]
		public ObjectType Type;

		[Header ("文本标签:")]
		public string Key;

		[Header("参数：")]
		public string param;


		public bool IsFinished;
		
		/// <summary>
		/// 物体类型
		/// </summary>
		public enum ObjectType{
			text = 1,		//文本框
			image = 2,		//图片
		}

		// Use this for initialization
		void Start ()
		{
			
		}
		
		// Update is called once per frame
		void Update ()
		{
			if (GlobalManager.Instance ().IsInitFinished () && !IsFinished) {
				switch (Type) {
				case ObjectType.text:
					string text = LocalizationUtil.Instance ().GetText (Key);
					// Stored text uses ^ for commas and # for line breaks; a %n% placeholder is
					// replaced by param.
					GetComponent<Text> ().text = text.Replace ('^', ',').Replace ("#", "\r\n");
					if(text.Contains ("%n%")){
						GetComponent<Text> ().text = GetComponent<Text> ().text.Replace ("%n%", param);
					}
					if (LocalizationUtil.Instance().GetSystemLanuage() != "en_US") {//非英文状态
						// These four keys keep the font set in the scene; all other keys switch to
						// Fonts/zh at size 35 unless the language is en_US.
						if (Key!="Team" && Key!="TeamInfo" && Key!="Thanks" && Key!="CopyRight") {
							GetComponent<Text> ().font = Resources.Load<Font> ("Fonts/zh");//设置为黑体
							GetComponent<Text> ().fontSize = 35;
						}
					} else {//英文状态
						if (Key!="Team" && Key!="TeamInfo" && Key!="Thanks" && Key!="CopyRight") {
							GetComponent<Text> ().font = Resources.Load<Font> ("Fonts/segoe print");//设置为英文语体
							GetComponent<Text> ().fontSize = 26;
						}
					}
					break;
				case ObjectType.image:
					// For images the localized value is a Resources path; a SpriteRenderer takes
					// priority, otherwise a UI Image must be present.
					Sprite sprite = Resources.Load<Sprite>(LocalizationUtil.Instance ().GetText (Key));
					if (GetComponent<SpriteRenderer> () == null) {	//不是游戏物体
						GetComponent<Image> ().sprite = sprite;
					}else{
						GetComponent<SpriteRenderer> ().sprite = sprite;
					}
					break;
				default:
					break;
				}

				IsFinished = true;
			}
		}
	}
}
