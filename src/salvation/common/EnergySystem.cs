/*
 * Tracks the player's energy, capped at MAX_ENERGY, and the seconds-since-1970 time when the next
 * point is due, mirroring both into GlobalManager's save data. Init credits points earned while
 * the game was away, UseEnergy spends one and starts the timer, and ReplenishEnergy adds points
 * and clamps at the cap. Each of these writes power and replenishTime and saves the file. A
 * NextReplenishTime of 0 means no refill is pending, and ReplenishEnergy sets it to 0 whenever
 * energy reaches the cap.
 */
using UnityEngine;
using System;
using com.selredor.utils;
namespace com.selredor.salvation.common
{
	/// <summary>
	/// 体力系统
	/// </summary>
	public class EnergySystem
	{
		private static EnergySystem _instance;
		private static readonly object lockHelper = new object ();	//线程锁

		/// <summary>
		/// 体力系统
		/// </summary>
		public int Energy;

		private const int MAX_ENERGY = 5;	// 最大体力值

		/// <summary>
		/// 下次体力补充时间
		/// </summary>
		private double _NextReplenishTime;

		/// <summary>
		/// 体力补充间隔时间(单位:秒)
		/// </summary>
		public int ReplenishInterval = 3600;
		
		/// <summary>
		/// 构造方法
		/// </summary>
		public EnergySystem ()
		{
		}

		/// <summary>
		/// 创建单例
		/// </summary>
		public static EnergySystem Instance ()
		{
			// Double-checked under lockHelper so that concurrent first calls share one object.
			if (_instance == null) {
				lock (lockHelper) {
					if (_instance == null) {
						_instance = new EnergySystem ();
					}
				}
			}
			return _instance;
		}

		/// <summary>
		/// 获取下次补充时间
		/// </summary>
		public double NextReplenishTime {
			get { return _NextReplenishTime; }
			set { _NextReplenishTime = value; }
		}

		/// <summary>
		/// 初始化
		/// </summary>
		/// <param name="energy">玩家存档的体力值</param>
		/// <param name="nextReplenishTime">玩家存档的下次体力补充时间</param>
		public void Init (int energy, double nextReplenishTime)
		{
			NextReplenishTime = nextReplenishTime;
			TimeSpan nowTimeSpan = DateTime.Now - new DateTime (1970, 1, 1, 0, 0, 0, 0);
			Debug.Log ("当前时间:" + TimeUtil.TimeSpanForSecondToString (nowTimeSpan.TotalSeconds) + ",下次补充时间:" + TimeUtil.TimeSpanForSecondToString (nextReplenishTime));

			Energy = energy;
			if (Energy == MAX_ENERGY) {	// 体力等于最大值,结束方法
				return;
			}

			// Seconds until the saved due time; zero or negative means the due time has already
			// passed.
			int time = (int)(NextReplenishTime - nowTimeSpan.TotalSeconds);
			Debug.Log ("距离下一次补充体力还需要" + time + "秒");
			if (time <= 0) {
				// With interval 3600 and a due time 4000 seconds ago, time is -4000, so 4000/3600
				// + 1 = 2 points are granted.
				int _replenishValue = -time / ReplenishInterval + 1;
				Debug.Log ("超过间隔时间，需要补充" + _replenishValue + "点体力");
				//纠正下次体力补充时间
				nextReplenishTime = nowTimeSpan.TotalSeconds - -time % ReplenishInterval + ReplenishInterval;
				ReplenishEnergy (nextReplenishTime, _replenishValue);
			}
		}

		/// <summary>
		/// 补充体力
		/// </summary>
		/// <param name="replenishValue">补充的体力值</param>
		/// <param name="nextReplenishTime">更新下次体力补充时间</param>
		public void ReplenishEnergy (double nextReplenishTime, int replenishValue = 1)
		{
			Debug.Log ("补充体力前：" + Energy);
			Energy += replenishValue;
			Debug.Log ("补充" + replenishValue + "点体力后：" + Energy);
			// Clamping lets Init grant more points than the gap to full; once at the cap, the
			// timer is cleared to 0.
			if (Energy >= MAX_ENERGY) {
				Energy = MAX_ENERGY;
				NextReplenishTime = 0;
			} else {
				NextReplenishTime = nextReplenishTime;
			}

			GlobalManager.Instance ().SaveData ["power"] = Energy;
			if (NextReplenishTime == 0) {
				GlobalManager.Instance ().SaveData ["replenishTime"] = 0;
			} else {
				GlobalManager.Instance ().SaveData ["replenishTime"] = (int)NextReplenishTime;
			}
			SaveFileUtil.Instance ().Save (GlobalManager.Instance ().SaveData);

		}

		/// <summary>
		/// 使用体力
		/// </summary>
		public bool UseEnergy ()
		{
			if (Energy == 0) {
				return false;
			}
			Debug.Log ("扣除一点体力");
			Energy--;

			// Only an idle timer is started; a pending due time is kept, so the partial interval
			// already waited is not lost.
			if (NextReplenishTime == 0) {// 下次体力补充时间为0时,设置下次体力补充时间
				NextReplenishTime = TimeUtil.GetTimeSpanForSecond (System.DateTime.Now) + ReplenishInterval;
			}

			//更新存档数据
			GlobalManager.Instance ().SaveData ["power"] = Energy;
			GlobalManager.Instance ().SaveData ["replenishTime"] = (int)NextReplenishTime;
			SaveFileUtil.Instance ().Save (GlobalManager.Instance ().SaveData);
			
			//重新读取一次存档文件
			GlobalManager.Instance ().SaveData = SaveFileUtil.Instance ().LoadSaveFile ();
			return true;
		}

		/// <summary>
		/// 缩短补充时间
		/// </summary>
		public void CutDownReplenishTime ()
		{
			// Moves the due time 30 seconds earlier and saves; EnergyManager's next tick
			// recomputes its countdown from this value.
			NextReplenishTime -= 30;
			GlobalManager.Instance ().SaveData ["replenishTime"] = (int)NextReplenishTime;
			SaveFileUtil.Instance ().Save (GlobalManager.Instance ().SaveData);
		}

		/// <summary>
		/// 检测体力是否已满
		/// </summary>
		public bool IsEnergyFull ()
		{
			if (Energy == MAX_ENERGY) {
				return true;
			} else {
				return false;
			}
		}

		/// <summary>
		/// 检测体力是否为0
		/// </summary>
		/// <returns></returns>
		public bool IsEnergyEmpty ()
		{
			if (Energy == 0) {
				return true;
			} else {
				return false;
			}
		}
	}
}
