/*
 * Holds one level's id and scene attributes as read from the level XML by LevelManager.LoadLevels.
 */
using System;

namespace com.selredor.salvation.common.vo
{
	/// <summary>
	/// 关卡VO
	/// </summary>
	public class LevelVO
	{
		private String _ID;			//关卡ID
		private String _Scene;		//关卡对应的场景

		public LevelVO ()
		{
		}

		/// <summary>
		/// 关卡ID
		/// </summary>
		public String ID {
			get{ return _ID; }
			set{ _ID = value; }
		}

		/// <summary>
		/// 关卡对应场景
		/// </summary>
		public String Scene {
			get{ return _Scene; }
			set{ _Scene = value; }
		}
	}
}
