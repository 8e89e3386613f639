/*
 * Holds game-wide state: the current chapter and level ids, the loaded save data and a per-run
 * flag for the chapter's target item. It also runs the startup sequence. GameInit loads
 * localization, the level list and the save file, and creates a short user id when the stored one
 * is empty. It then restores the music switch and energy, resets the daily ad counters on a new
 * date, and starts analytics and the ad platform. IsInitFinished turns true only once the ad
 * platform reports back, and Localization and EnergyManager poll it before reading shared data.
 */
using System;
using LitJson;
using UnityEngine;
using com.selredor.utils;
using com.selredor.salvation.utils;

namespace com.selredor.salvation.common
{
	/// <summary>
	/// 全局管理器
	/// </summary>
	public class GlobalManager{
		private static GlobalManager _instance;
		private static readonly object lockHelper = new object ();	//线程锁
		private bool _IsInit;						// 是否初始化完成
		private string _CurrentChapterID;			// 记录当前章节ID
		private string _CurrentLevelID;				// 记录当前关卡ID
		private bool _IsGetTargetObj;				// 本局游戏是否获得了对应章节的目标物品

		private JsonData _SaveData;

		/// <summary>
		/// Stored as a string, so the daily reliveCount and addEnergyCount values written on a new
		/// day are strings in the save.
		/// </summary>
		public const string VIEW_AD_MAX_COUNT = "10"; //玩家每天看广告次数上限

		/// <summary>
		/// 全局管理器
		/// </summary>
		public GlobalManager (){

		}

		/// <summary>
		/// 当前章节ID
		/// </summary>
		public string CurrentChapterID {
			get{	return _CurrentChapterID;	}
			set{	_CurrentChapterID = value;	}
		}

		/// <summary>
		/// 当前关卡ID
		/// </summary>
		public string CurrentLevelID {
			get{	return _CurrentLevelID;		}
			set{	_CurrentLevelID = value;	}
		}

		/// <summary>
		/// 游戏数据存档
		/// </summary>
		public JsonData SaveData{
			get{	return _SaveData;	}
			set{	_SaveData = value;	}
		}
		
		/// <summary>
		/// 本局游戏是否获得了对应章节的目标物品
		/// </summary>
		public bool IsGetTargetObj {
			get{	return _IsGetTargetObj;		}
			set{	_IsGetTargetObj = value;	}
		}

		/// <summary>
		/// 创建管理器对象
		/// </summary>
		public static GlobalManager Instance ()
		{
			if (_instance == null) {
				lock (lockHelper) {
					if (_instance == null) {
						_instance = new GlobalManager ();
					}
				}
			}
			return _instance;
		}

		/// <summary>
		/// 游戏初始化
		/// </summary>
		public void GameInit ()
		{
			if (_IsInit) {
				return;
			}

			// After this, Unity's default logger drops Debug.Log output, including the energy
			// traces elsewhere.
			Debug.logger.logEnabled = false;		//设置不打印日志

			//游戏启动时,根据手机类型切换语言(中文)
			LocalizationUtil.Instance ().Init (Application.systemLanguage);
			LocalizationUtil.Instance ().LoadLocalization ();
			
			//游戏启动时,读取关卡列表
			LevelManager.Instance ().LoadLevels ();
			
			SaveFileUtil.Instance ().Init ();

			//游戏启动时,读取保存到本地的数据
			_SaveData = SaveFileUtil.Instance ().LoadSaveFile ();
			string uuid = _SaveData ["uuid"].ToString ();
			if (uuid == string.Empty) {	//生成UUID
				string guid = Guid.NewGuid ().ToString ();
				string md5 = StringUtil.Md5 (guid);
				// Takes the hex characters at indexes 5, 10, 15, 20 and 25 of the MD5 of a new
				// GUID, giving a five-character id that is saved at once.
				uuid = md5.Substring (5, 1) + md5.Substring (10, 1) + md5.Substring (15, 1) + md5.Substring (20, 1) + md5.Substring (25, 1);
				_SaveData ["uuid"] = uuid;
				SaveFileUtil.Instance ().Save (_SaveData);
			}

			//纠正当前间隔时间已经恢复了多少点体力
			int power = int.Parse (_SaveData ["power"].ToString ());
			double replenishTime = double.Parse (_SaveData ["replenishTime"].ToString ());

			if ((bool)_SaveData ["music"] == true) {
				MusicPlayer.Instance.IsStopMusic = false;
			} else {
				MusicPlayer.Instance.IsStopMusic = true;
			}

			// Runs after _SaveData is loaded because EnergySystem.Init may call ReplenishEnergy,
			// which writes into this SaveData and saves the file.
			EnergySystem.Instance ().Init (power, replenishTime);

			//判断游戏启动时是不是新的一天
			string date = _SaveData ["date"].ToString ();
			string currentDate = System.DateTime.Now.ToString ("yyyy-MM-dd");
			// Compares yyyy-MM-dd strings from the local clock; any change, forward or back,
			// refills both ad counters.
			if (!date.Equals (currentDate)) {
				_SaveData ["date"] = currentDate;
				_SaveData ["reliveCount"] = VIEW_AD_MAX_COUNT;
				_SaveData ["addEnergyCount"] = VIEW_AD_MAX_COUNT;
				SaveFileUtil.Instance ().Save (_SaveData);
			}

			//友盟分析初始化
			Debug.Log("酷安渠道");
			Umeng.Analytics.StartWithAppKeyAndChannelId ("YOUR_UMENG_APP_KEY","KuAn");
			Umeng.Analytics.SetLogEnabled (false);

			//广告平台初始化
			ADUtil.AdPlatformInitFinishedCallback = () => {
				_IsInit = true;
			};
			ADUtil.Instance ().Init (false);
		}

		/// <summary>
		/// 是否已经完成初始化
		/// </summary>
		public bool IsInitFinished ()
		{
			return _IsInit;
		}
	}
}
