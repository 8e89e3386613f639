/*
 * Title scene controller and static singleton. Start clears the screen to black, fades in, starts
 * global game initialization and plays UI music. Once initialization reports finished, Update
 * shows the continue text, and any touch starts the fade-out. When the fade completes, Chapter
 * Select loads.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using com.selredor.utils;
using com.selredor.salvation.common;

namespace com.selredor.salvation.scene.titlescene
{
    /// <summary>
    /// 管理类
    /// </summary>
    public class Manager : MonoBehaviour
    {
        /// <summary>
        /// 当前实例
        /// </summary>
        private static Manager _Instance;

        /// 继续字样
        public Transform GoOnText;


        /// <summary>
        /// 获得实例
        /// </summary>
        public static Manager Instance()
        {
            return _Instance;
        }


        void Awake()
        {
            // Instance() returns the manager from the latest Awake. PressGoOn reaches FadeOut
            // through it.
            _Instance = this;
        }

        
        void Start()
        {
            // Clears the color buffer to black but leaves depth untouched.
            GL.Clear(false, true, Color.black);
            FadeIn();
            GlobalManager.Instance().GameInit();
            MusicPlayer.Instance.Play(MusicPlayer.MUSIC.UIMusic);
        }

        void Update()
        {
            // Touches before initialization finishes are ignored. FadeOut is called again on every
            // frame that has a touch.
            if (GlobalManager.Instance().IsInitFinished())
            {
                GoOnText.gameObject.SetActive(true);
                if (Input.touchCount != 0)
                {
                    FadeOut();
                }
            }

                
        }

        /// <summary>
        /// 淡入动画
        /// </summary>
        private void FadeIn()
        {
            iTween.CameraFadeAdd();
            Hashtable _Param = new Hashtable();
            _Param.Add("amount", 0.5f);
            _Param.Add("time", 1f);
            _Param.Add("easeType", iTween.EaseType.easeInQuad);
            // Fades the camera in from a half-strength overlay over 1 second.
            iTween.CameraFadeFrom(_Param);
        }
        /// <summary>
        /// 淡出动画
        /// </summary>
        public void FadeOut()
        {
            iTween.CameraFadeAdd();
            Hashtable _Param = new Hashtable();
            _Param.Add("amount", 0.5f);
            // When the 0.8-second fade ends, iTween calls GoToNextScene by name on this object.
            _Param.Add("oncomplete", "GoToNextScene");
            _Param.Add("oncompletetarget", gameObject);
            _Param.Add("time", 0.8f);
            _Param.Add("easeType", iTween.EaseType.easeInQuad);
            iTween.CameraFadeTo(_Param);
        }
        /// <summary>
        /// 去到下一个场景
        /// </summary>
        private void GoToNextScene()
        {
            // The title screen always leads to Chapter Select.
            SceneManager.LoadSceneAsync("Chapter Select");
        }

    }

}
