/*
 * Reads the chapter and level list from the Levels text asset in Resources into a static
 * dictionary keyed by chapter id. It then answers lookups by chapter and gives the id of the level
 * that follows a given one. The XML has a Levels root holding chapter elements with id and name
 * attributes; each chapter holds level elements with id and scene attributes.
 */
using System.Collections.Generic;
using System.Xml;
using com.selredor.salvation.common.vo;
using UnityEngine;

namespace com.selredor.salvation.common
{
	/// <summary>
	/// 关卡管理器
	/// </summary>
	public class LevelManager
	{
		private static LevelManager _instance;
		private static readonly object lockHelper = new object ();	//线程锁

		/// <summary>
		/// Static, so the loaded table outlives any instance; a repeated chapter id makes Add throw
		/// ArgumentException.
		/// </summary>
		private static Dictionary<string, ChapterVO> _CHAPTER = new Dictionary<string, ChapterVO> ();

		/// <summary>
		/// 关卡管理器
		/// </summary>
		public LevelManager (){
		
		}

		/// <summary>
		/// 创建关卡管理器
		/// </summary>
		public static LevelManager Instance ()
		{
			if (_instance == null) {
				lock (lockHelper) {
					if (_instance == null) {
						_instance = new LevelManager ();
					}
				}
			}
			return _instance;
		}

		/// <summary>
		/// 加载关卡数据
		/// </summary>
		public void LoadLevels(){
			XmlDocument xmlDoc = new XmlDocument();
			// With no resolver, external entities or DTDs referenced by the asset are not fetched.
			xmlDoc.XmlResolver = null;
			xmlDoc.LoadXml(   (Resources.Load("Levels") as TextAsset).text   );//更新内存中的XML
			XmlNode rootNode = xmlDoc.SelectSingleNode("Levels");
			XmlNodeList chapters = rootNode.SelectNodes("chapter");
			foreach(XmlNode chapter in chapters){
				ChapterVO _chapter = new ChapterVO();
				_chapter.ID = ((XmlElement)chapter).GetAttribute("id");
				_chapter.Name = ((XmlElement)chapter).GetAttribute("name");
				XmlNodeList levels = chapter.SelectNodes("level");
				foreach(XmlElement level in levels){
					LevelVO _level = new LevelVO();
					_level.ID = level.GetAttribute("id");
					_level.Scene = level.GetAttribute("scene");
					_chapter.Level.Add(_level);
				}
				Debug.Log ("章节"+_chapter.ID+"有"+_chapter.Level.Count+"个关卡");
				_CHAPTER.Add (_chapter.ID, _chapter);
			}
		}

		/// <summary>
		/// 获取章节数据
		/// </summary>
		public ChapterVO GetChapterByChapterID(string id){
			if (_CHAPTER.ContainsKey (id)) {
				return _CHAPTER[id];
			}else {
				return null;
			}
		}

		/// <summary>
		/// 通过章节id获取关卡列表
		/// </summary>
		public List<LevelVO> GetLevelByChapter(string chapterID){
			// Unlike GetChapterByChapterID, an unknown id throws KeyNotFoundException here.
			return _CHAPTER [chapterID].Level;
		}

		/// <summary>
		/// 通过当前关卡ID获取下一关卡
		/// </summary>
		/// <returns>下一关卡ID</returns>
		public string GetNextLevel(string currentLevelId){
			Debug.Log ("当前关卡ID是"+currentLevelId);
			string nextLevelId;
			// Expects ids of the form chapter_number, with levels numbered 1 to Count. In a
			// chapter of 5 levels, 2_3 yields 2_4 and 2_5 yields null.
			string currentChapterId = currentLevelId.Split ('_') [0]; //当前章节ID
			string currentLevel = currentLevelId.Split ('_') [1]; //当前关卡
			int allLevelCount = _CHAPTER [currentChapterId].Level.Count; //当前章节中的所有关卡数
			if (int.Parse (currentLevel) == allLevelCount) { //当前是最后一关
				nextLevelId = null;
			} else {
				nextLevelId = currentChapterId + "_" + (int.Parse (currentLevel) + 1).ToString ();
			}
			return nextLevelId;
		}
	}
}
