/*
 * Holds one chapter's id, name and ordered level list as filled by LevelManager.LoadLevels; the
 * list starts empty rather than null, so levels can be added directly.
 */
using System.Collections.Generic;

namespace com.selredor.salvation.common.vo
{
	/// <summary>
	/// 章节VO
	/// </summary>
	public class ChapterVO
	{
		private string _ID;
		private string _Name;
		private List<LevelVO> _Level = new List<LevelVO> ();

		public ChapterVO ()
		{
		}

		/// <summary>
		/// 章节ID
		/// </summary>
		public string ID {
			get { return _ID;}
			set { _ID = value;}
		}

		/// <summary>
		///  章节名称
		/// </summary>
		public string Name {
			get { return _Name;}
			set { _Name = value;}
		}

		/// <summary>
		/// 关卡集合
		/// </summary>
		public List<LevelVO> Level {
			get { return _Level;}
			set { _Level = value;}
		}
	}
}
