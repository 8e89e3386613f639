/*
 * Holds the game scene's sound effect sources and plays one per SOUND value through a static
 * instance set in Awake. Play does nothing when the saved sound setting is off, except that a Win
 * request still restores the music volume to 0.5. FallDown is throttled using the last requested
 * sound and a 0.3 s timer that Update counts down. Win also starts a coroutine that restores the
 * music volume after the clip's length.
 */
using UnityEngine;
using System.Collections;
using com.selredor.salvation.common;

namespace com.selredor.salvation.scene.gamescene
{
    public class SoundPlayer : MonoBehaviour
    {
        private static SoundPlayer _Instance;
        /// <summary>
        /// 落地声
        /// </summary>
        [Header("落地声")]
        public AudioSource FallDown;
        /// <summary>
        /// 捡道具声
        /// </summary>
        [Header("捡道具声")]
        public AudioSource Pick;
        /// <summary>
        /// 污水下降声
        /// </summary>
		[Header("污水下降声")]
        public AudioSource SewageFall;
        /// <summary>
        /// 暂停效果声
        /// </summary>
		[Header("暂停道具效果声")]
        public AudioSource PauseEffect;
        /// <summary>
        /// 海棉效果声
        /// </summary>
		[Header("海棉出现效果声")]
        public AudioSource SpongeShow;
        /// <summary>
        /// 吹风机效果声
        /// </summary>
		[Header("吹风机启动效果声")]
        public AudioSource Wave;
        /// <summary>
        /// 到达终点效果声
        /// </summary>
		[Header("到达终点效果声")]
        public AudioSource Win;
        /// <summary>
        /// 失重效果声
        /// </summary>
        [Header("失重效果声")]
        public AudioSource LostGravity;
        /// <summary>
        /// 显示目标物品效果声
        /// </summary>
        [Header("显示目标物品")]
        public AudioSource GetTarget;
        /// <summary>
        /// 水珠人死亡效果声
        /// </summary>
        [Header("水珠人死亡")]
        public AudioSource Dead;
        /// <summary>
        /// 未收集完物品到达终点效果声
        /// </summary>
        [Header("未获取目标物品")]
        public AudioSource DontGetTarget;
        /// <summary>
        /// 落石效果声
        /// </summary>
        [Header("落石")]
        public AudioSource DropBox;
        /// <summary>
        /// 飞鸟效果声
        /// </summary>
        [Header("飞鸟")]
        public AudioSource Bird;

        private SOUND _CurrentSound;
        /// <summary>
        /// Seconds left before another FallDown may play; Update counts it down while it is
        /// positive.
        /// </summary>
        private float _DelayTime;
        public static SoundPlayer Instance()
        {
            return _Instance;
        }
        private void Awake()
        {
            _Instance = this;
        }
        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {
            if (_DelayTime > 0)
            {
                _DelayTime -= Time.deltaTime;
            }
        }

        public void Play(SOUND sound)
        {
            // The saved "sound" entry must be a JSON boolean for this cast to succeed.
            if (!(bool)GlobalManager.Instance().SaveData["sound"])
            {
                //音效关闭时不播放到达终点声，直接恢复音乐音量
                if (sound == SOUND.Win) MusicPlayer.Instance.ChangeVolume(0.5f);
                return;
            }
            switch (sound)
            {
                case SOUND.FallDown:
                    // Plays if the last requested sound differs or 0.3 s have passed. E.g. two
                    // landings 0.1 s apart give one sound, but a Pick in between lets the second
                    // one through.
                    if (_CurrentSound != sound || _DelayTime <= 0)
                    {
                        FallDown.Play();
                        _DelayTime = 0.3f;
                    }
                    break;
                case SOUND.Pick:
                    Pick.Play();
                    break;
                case SOUND.SewageFall:
                    SewageFall.Play();
                    break;
                case SOUND.PauseEffect:
                    PauseEffect.Play();
                    break;
                case SOUND.SpongeShow:
                    SpongeShow.Play();
                    break;
                case SOUND.Wave:
                    Wave.Play();
                    break;
                case SOUND.Win:
                    Win.Play();
                    // The music volume goes back to 0.5 only after the full win clip has played.
                    StartCoroutine(Callback(Win.clip.length));
                    break;
                case SOUND.LostGravity:
                    LostGravity.Play();
                    break;
                case SOUND.GetTarget:
                    GetTarget.Play();
                    break;
                case SOUND.Dead:
                    Dead.Play();
                    break;
                case SOUND.DontGetTarget:
                    DontGetTarget.Play();
                    break;
                case SOUND.DropBox:
                    DropBox.Play();
                    break;
                case SOUND.Bird:
                    Bird.Play();
                    break;
            }
            // Recorded even when FallDown was suppressed, which is what the throttle compares
            // against.
            _CurrentSound = sound;
        }
        private IEnumerator Callback(float time)
        {
            // WaitForSeconds uses scaled time, so a time scale of 0 delays the volume restore.
            yield return new WaitForSeconds(time);
            Debug.Log("音效播放完了");
            MusicPlayer.Instance.ChangeVolume(0.5f);
        }

        /// <summary>
        /// 音效种类
        /// </summary>
        public enum SOUND
        {
            /// <summary>
            /// Values start at 1, so the initial _CurrentSound (0) matches no member and the first
            /// FallDown always plays.
            /// </summary>
            FallDown = 1,
            Pick = 2,
            SewageFall = 3,
            PauseEffect = 4,
            SpongeShow = 5,
            Wave = 6,
            Win = 7,
            LostGravity = 8,
            GetTarget = 9,
            Dead = 10,
            DontGetTarget = 11,
            DropBox = 12,
            Bird = 13,
        }
    }

}
