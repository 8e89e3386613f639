/*
 * Plays the chapter's title music and starts the Director. When the Director finishes, it marks
 * the current chapter's film as seen in the save data, writes the save file and loads the
 * level-select scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using com.selredor.salvation.common;
using com.selredor.utils;

namespace com.selredor.salvation.scene.titlemoviescene {
	public class Manager : MonoBehaviour {

		private static Manager _Instance;

		public Transform Director;

		public static Manager Instance()
		{
			return _Instance;	
		}

		void Awake()
		{
			// Set in Awake so the instance already exists when the Director later reaches Next
			// through Instance.
			_Instance = this;
		}

		// Use this for initialization
		void Start () {
			MusicPlayer.Instance.Play (MusicPlayer.MUSIC.Chapter_1_TitleFilmMusic);

			Director.GetComponent<Director> ().Excute ();


		}
		
		// Update is called once per frame
		void Update () {
			
		}

		public void Next()
		{
			// save data
			for (int i = 0; i < GlobalManager.Instance ().SaveData ["unlock"].Count; i++) {
				// Every unlock entry whose name matches CurrentChapterID is flagged. The save is
				// written once, after the loop.
				if (GlobalManager.Instance ().SaveData ["unlock"] [i] ["name"].Equals (GlobalManager.Instance ().CurrentChapterID)) {
					GlobalManager.Instance ().SaveData ["unlock"] [i] ["isShowFilm"] = true;
				}
			}
			SaveFileUtil.Instance ().Save (GlobalManager.Instance ().SaveData);

			SceneManager.LoadSceneAsync ("Level Select");
		}

	}
}
