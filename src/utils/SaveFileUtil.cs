/*
 * Keeps the game's JSON save in SaveData.json under Application.persistentDataPath. Init writes a
 * default save when the file is missing. LoadSaveFile reads and parses the file, then passes it
 * through UpdateSaveData, which adds fields absent from older saves and writes the result back.
 * Save stamps updateTime and overwrites the file.
 */
using UnityEngine;
using System;
using System.IO;
using LitJson;


namespace com.selredor.utils {
	public class SaveFileUtil {

		private static SaveFileUtil _instance;
		
		public SaveFileUtil()
		{
			
		}
		
		public static SaveFileUtil Instance()
		{
			if (_instance == null) {
				lock (lockHelper) {
					if (_instance == null) {
						_instance = new SaveFileUtil ();
					}
				}
			}
			return _instance;
		}
		
		public void Init()
		{
			// The default save has music and sound on, power "5" and one unlocked chapter "1" with
			// sub-level "1_1" whose film is not yet seen.
			FileInfo saveFile = new FileInfo (Application.persistentDataPath + "/SaveData.json");
		
			if (!saveFile.Exists) {
				StreamWriter streamWriter = saveFile.CreateText();
			string baseJson =  "{\"uuid\":\"\",\"music\":true,\"sound\":true,\"power\":\"5\",\"replenishTime\":0,\"unlock\":" +
					"[{\"name\":\"1\",\"sub\":[\"1_1\"],\"isShowFilm\":false,\"targetCount\":10,\"getTarget\":[]}]," +
					"\"Review\":false,\"updateTime\":0," +
					"\"date\":\"\",\"reliveCount\":10,\"addEnergyCount\":10}";
				streamWriter.WriteLine(baseJson);
				streamWriter.Close();
				streamWriter.Dispose();
			}

		}
		
		public JsonData LoadSaveFile()
		{
			StreamReader streamReader = null;
			try {
				Debug.Log(Application.persistentDataPath + "/SaveData.json");
				streamReader = File.OpenText (Application.persistentDataPath + "/SaveData.json");
			} catch (Exception exception) {
				return null;
			}
			
			string jsonString = string.Empty;
			
			string line;
			// Lines are joined with no separator, which JSON does not need between tokens.
			while ((line = streamReader.ReadLine()) != null)
			{
				jsonString += line;
			}
		
			streamReader.Close ();
			streamReader.Dispose ();
		
			JsonData jsonData = JsonMapper.ToObject (jsonString);

			jsonData = UpdateSaveData(jsonData);

			return jsonData;
		}
		
		public void Save(JsonData data)
		{
			Debug.Log ("保存存档");

			// Stored as local milliseconds since the epoch, as a double.
			data ["updateTime"] = TimeUtil.GetTimeSpanForMillisecond (System.DateTime.Now);


			FileInfo saveFile = new FileInfo (Application.persistentDataPath + "/SaveData.json");
			// CreateText truncates any existing file, so each Save replaces the whole save.
			StreamWriter streamWriter = saveFile.CreateText();

			string jsonString = JsonMapper.ToJson (data);
			streamWriter.WriteLine(jsonString);
			streamWriter.Close();
			streamWriter.Dispose();
			
		}

		public JsonData UpdateSaveData(JsonData saveData)
		{
			// Each check adds a missing field with its default, so older saves reach the current
			// shape. On an up-to-date save, only updateTime changes when it is written back.
			if (! saveData.ContainsKey ("Review")) {
				Debug.Log ("更新存档文件，增加Review字段");
				saveData ["Review"] = false;
			}

			// In the end both isShowTutorial and tutorialLevels are gone, because the next block
			// removes the array just added.
			if (saveData.ContainsKey ("isShowTutorial")) {
				saveData.Remove ("isShowTutorial");

				JsonData jsonData = new JsonData ();
				jsonData.SetJsonType (JsonType.Array);
				saveData ["tutorialLevels"] = jsonData;
			}

			if (saveData.ContainsKey ("tutorialLevels")) {
				saveData.Remove ("tutorialLevels");
			}


			if (! saveData.ContainsKey ("updateTime")) {
				Debug.Log ("更新存档文件，增加更新时间字段");
				saveData ["updateTime"] = 0;
			}

			if (!saveData.ContainsKey ("date")) {
				Debug.Log ("更新存档文件，增加当前日期字段");
				saveData ["date"] = System.DateTime.Now.ToString ("yyyy-MM-dd");
			}

			if (! saveData.ContainsKey ("reliveCount")) {
				Debug.Log ("更新存档文件，增加复活次数字段");
				saveData ["reliveCount"] = 10;
			}

			if (! saveData.ContainsKey ("addEnergyCount")) {
				Debug.Log ("更新存档文件，增加补充体力次数字段");
				saveData ["addEnergyCount"] = 10;
			}

			// Saving here means every LoadSaveFile also rewrites the file and refreshes
			// updateTime.
			Save (saveData);

			return saveData;
		}

		private static readonly object lockHelper = new object();
	}
}
