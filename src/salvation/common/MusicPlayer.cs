/*
 * Keeps one persistent background music player that switches between three AudioSources (the UI,
 * game scene and chapter one title film tracks) and tracks which one is current. Play stops the
 * current track before starting another and skips when muted or when the same track is already
 * current. ChangeVolume affects only the current track.
 */
using UnityEngine;

namespace com.selredor.salvation.common
{
	public class MusicPlayer : MonoBehaviour
	{
		/// <summary>
		/// Not serialized, so the Inspector cannot set it; GameInit sets it from the saved music
		/// switch.
		/// </summary>
		[System.NonSerialized]
		public bool IsStopMusic;	

		private MUSIC _CurrentMusic;

		[Header("UI界面背景音乐")]
		public AudioSource UIMusic;
		[Header("章节一片头动画背景音乐")]
		public AudioSource Chapter_1_TitleFilmMusic;
		[Header("游戏场景背景音乐")]
		public AudioSource GameSceneMusic;


		public enum MUSIC
		{
			Null = 0,
			UIMusic = 1,
			GameSceneMusic = 2,
			Chapter_1_TitleFilmMusic = 3
		}

		private static MusicPlayer _Instance;

		public static MusicPlayer Instance {
			get {
				if (_Instance == null) {
					// Uses the player already in the scene, or else builds a bare GameObject with
					// one; that fallback has no AudioSources assigned, so its Play calls start
					// nothing.
					_Instance = FindObjectOfType (typeof(MusicPlayer)) as MusicPlayer;
					if (_Instance == null) {
						GameObject container = new GameObject ();
						_Instance = container.AddComponent (typeof(MusicPlayer)) as MusicPlayer;
					}
				}
				return _Instance;
			}
		}


		public void Awake ()
		{
			// The first player becomes the instance and survives scene loads; any player in a
			// later-loaded scene destroys itself.
			DontDestroyOnLoad (gameObject);
			if (_Instance == null) {
				_CurrentMusic = MUSIC.Null;
				_Instance = this;
			} else {
				Destroy (gameObject);
			}
		}

		// Use this for initialization
		void Start ()
		{
		
		}
	
		// Update is called once per frame
		void Update ()
		{
	
		}

		public void Play (MUSIC music)
		{
			Debug.Log ("播放音乐:" + music);
			// Muting returns before _CurrentMusic changes, so whatever is already playing keeps
			// playing.
			if (IsStopMusic) {	//静音
				return;
			}
			if (_CurrentMusic == music) {	//如果正在播放相同音乐,则跳过
				return;
			}
			Stop ();
			_CurrentMusic = music;
			switch (music) {
			case MUSIC.UIMusic:
				if (UIMusic != null) {
					UIMusic.Play ();
				}
				break;
			case MUSIC.GameSceneMusic:
				if (GameSceneMusic != null) {
					Debug.Log ("播放游戏场景音乐，音量"+GameSceneMusic.volume);
					GameSceneMusic.Play ();
				}
				break;
			
			case MUSIC.Chapter_1_TitleFilmMusic:
				if (Chapter_1_TitleFilmMusic != null) {
					Debug.Log ("播放章节1片头音乐");
					Chapter_1_TitleFilmMusic.Play ();
				}
				break;
			default:
				break;
			}
		}

		public void Stop ()
		{
			switch (_CurrentMusic) {
			case MUSIC.UIMusic:
				if (UIMusic != null) {
					UIMusic.Stop ();
				}
				break;
			case MUSIC.GameSceneMusic:
				if (GameSceneMusic != null) {
					GameSceneMusic.Stop ();
				}
				break;
			case MUSIC.Chapter_1_TitleFilmMusic:
				if (Chapter_1_TitleFilmMusic != null) {
					Chapter_1_TitleFilmMusic.Stop ();
				}
				break;
			default:
				break;
			}
			
			_CurrentMusic = MUSIC.Null;
		}
		
		public void ChangeVolume (float volume)
		{
			switch (_CurrentMusic) {
			case MUSIC.UIMusic:
				if (UIMusic != null) {
					UIMusic.volume = volume;
				}
				break;
			case MUSIC.GameSceneMusic:
				if (GameSceneMusic != null) {
					GameSceneMusic.volume = volume;
				}
				break;
			
			case MUSIC.Chapter_1_TitleFilmMusic:
				if (Chapter_1_TitleFilmMusic != null) {
					Chapter_1_TitleFilmMusic.volume = volume;
				}
				break;
			default:
				break;
			}
		}
	}
}
