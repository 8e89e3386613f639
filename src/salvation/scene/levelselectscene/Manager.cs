/*
 * Level-select scene controller, reachable as a static singleton set in Awake. Start plays UI
 * music and fades in. It titles the screen with the localized chapter name, shows one button per
 * level of the current chapter, and marks each as unlocked or locked from the saved "unlock" data.
 * Update closes the chapter target dialog on a touch, and Escape returns to chapter select.
 * FadeOut is the shared exit: callers set TargetScene first, and the end of the fade loads it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using com.selredor.salvation.common.vo;
using com.selredor.salvation.common;
using com.selredor.utils;
using LitJson;

namespace com.selredor.salvation.scene.levelselectscene
{
    /// <summary>
    /// 管理类
    /// </summary>
    public class Manager : MonoBehaviour
    {
        /// 标题栏
        [Header("标题栏:")]
        public Text Title;

        /// 关卡按钮
        [Header("关卡按钮:")]
        public List<Transform> LevelButtons;

        /// 下一个场景的名称
        [System.NonSerialized]
        public string TargetScene;

        /// 任务目标
        [Header("任务目标：")]
        public Transform ChapterTarget;

        /// UI画布
        [Header("UI画布:")]
        public Transform UICanvas;


        /// 目标对话框是否被显示
        private bool _TargetDialogIsShow;

        /// <summary>
        /// 当前实例
        /// </summary>
        private static Manager _Instance;


        /// <summary>
        /// 获取实例
        /// </summary>
        /// <returns></returns>
        public static Manager Instance()
        {
            // Returns the instance from the most recent Awake, and null before any has run.
            return _Instance;
        }


        void Awake()
        {
            _Instance = this;
        }


        void Start()
        {
            MusicPlayer.Instance.Play(MusicPlayer.MUSIC.UIMusic);
            FadeIn();
            ChapterVO _Chapter = LevelManager.Instance().GetChapterByChapterID(GlobalManager.Instance().CurrentChapterID);
            string _Str = LocalizationUtil.Instance().GetText(_Chapter.Name);
            // In the localized title, '^' becomes a comma and '#' becomes a line break.
            Title.text = _Str.Replace('^',',').Replace("#", "\r\n");
            // Every language other than en_US switches the title to the font loaded from Fonts/zh.
            if (LocalizationUtil.Instance().GetSystemLanuage() != "en_US")
            {
                Title.font = Resources.Load<Font>("Fonts/zh");
            }
            // The first Level.Count buttons are switched on, so LevelButtons needs at least as
            // many entries as the chapter has levels.
            for (int i = 0; i < _Chapter.Level.Count; i++)
            {
                LevelButtons[i].gameObject.SetActive(true);
            }
            for (int i = 0; i < LevelButtons.Count; i++)
            {
                // Inactive buttons are skipped, so button i is paired with level i of the chapter.
                if (!LevelButtons[i].gameObject.activeSelf)
                {
                    continue;
                }
                string _LevelID = _Chapter.Level[i].ID;
                JsonData _Unlock = GlobalManager.Instance().SaveData["unlock"];
                bool _IsUnLock = false;
                // The unlock data is an array of chapter entries, each with a "name" and a "sub"
                // list of level IDs. For example, a current chapter with sub ["1","2"] unlocks the
                // levels whose IDs are "1" and "2".
                foreach (JsonData _ChapterData in _Unlock)
                {
                    if (_ChapterData["name"].Equals(GlobalManager.Instance().CurrentChapterID))
                    {
                        JsonData _SubJsonData = _ChapterData["sub"];
                        foreach (JsonData _SubData in _SubJsonData)
                        {
                            if (_SubData.ToString().Equals(_LevelID))
                            {
                                _IsUnLock = true;
                                break;
                            }
                        }
                    }
                }
                // An unlocked level shows its clickable Btn, hides the lock and hands its ID and
                // scene to LevelBtn. A locked level hides Btn, leaving nothing to click, and shows
                // the lock.
                if (_IsUnLock)
                {
                    LevelButtons[i].FindChild("Btn").gameObject.SetActive(true);
                    LevelButtons[i].FindChild("Logo_Lock").gameObject.SetActive(false);
                    LevelButtons[i].GetComponent<LevelBtn>().LevelID = _LevelID;
                    LevelButtons[i].GetComponent<LevelBtn>().SceneName = _Chapter.Level[i].Scene;
                }
                else
                {
                    LevelButtons[i].FindChild("Btn").gameObject.SetActive(false);
                    LevelButtons[i].FindChild("Logo_Lock").gameObject.SetActive(true);
                }
            }
            
        }

        void Update()
        {
            // Closing takes two steps. The flag is armed only on a frame with no touch while the
            // dialog is visible, so the touch that opened it cannot close it. The next touch hides
            // the dialog and turns UI raycasting back on.
            if(Input.touchCount == 0 && ChapterTarget.gameObject.activeSelf)
            {
                _TargetDialogIsShow = true;
            }
            if(Input.touchCount > 0 && _TargetDialogIsShow)
            {
                Debug.Log("隐藏提示框");
                ChapterTarget.gameObject.SetActive(false);
                _TargetDialogIsShow = false;
                UICanvas.GetComponent<GraphicRaycaster>().enabled = true;
            }
            //返回
            if (Input.GetKeyUp(KeyCode.Escape))
            {
                // Escape skips any dialog state and fades straight back to chapter select.
                TargetScene = "Chapter Select";
                FadeOut();
            }

        }

        /// <summary>
        /// 显示目标
        /// </summary>
        public void ShowTarget()
        {
            // Raycasting is turned off so buttons under the open dialog ignore input until Update
            // closes it.
            UICanvas.GetComponent<GraphicRaycaster>().enabled = false;
            // Each chapter has its own panel under ChapterTarget, named "Chapter_" followed by the
            // chapter ID.
            Transform _ChapterTarget = ChapterTarget.FindChild("Chapter_" + GlobalManager.Instance().CurrentChapterID);
            for (int i = 0; i < GlobalManager.Instance().SaveData["unlock"].Count; i++)
            {
                if (GlobalManager.Instance().SaveData["unlock"][i]["name"].Equals(GlobalManager.Instance().CurrentChapterID))
                {
                    // Each entry of the chapter's "getTarget" list switches on the matching
                    // "Target/Care_" marker. Markers are only ever switched on here.
                    foreach (JsonData _Level in GlobalManager.Instance().SaveData["unlock"][i]["getTarget"])
                    {
                        _ChapterTarget.FindChild("Target/Care_" + _Level.ToString()).gameObject.SetActive(true);
                    }
                }
            }
            ChapterTarget.gameObject.SetActive(true);
            _ChapterTarget.gameObject.SetActive(true);
        }

        /// <summary>
        /// 淡入动画
        /// </summary>
        private void FadeIn()
        {
            // Fades the camera in from a half-strength overlay over 1 second.
            iTween.CameraFadeAdd();
            Hashtable _Param = new Hashtable();
            _Param.Add("amount", 0.5f);
            _Param.Add("time", 1f);
            _Param.Add("easeType", iTween.EaseType.easeInQuad);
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
            // At the end of the 0.8-second fade, iTween calls GoToNextScene by name on this
            // object. TargetScene must already be set.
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
            // Loads whatever TargetScene holds when the fade completes.
            SceneManager.LoadSceneAsync(TargetScene);
        }
    }
}
