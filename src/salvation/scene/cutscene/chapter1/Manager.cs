/*
 * Drives the screen shown after a level. On start it reads the current chapter's entry in the save
 * data, shows the fragment objects already collected, records this level's fragment if it was just
 * won, and unlocks the next chapter once every fragment is held. It then fades the camera in, and
 * Update waits for that fade's callback before playing the gain or fail sound and revealing a
 * newly won fragment after a delay. Finally it fades out and, through iTween's completion
 * callback, loads the next level or the same one again; level 1_5 first offers a review dialog.
 */
using com.selredor.salvation.common;
using com.selredor.salvation.common.vo;
using com.selredor.salvation.scene.gamescene;
using com.selredor.utils;
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace com.selredor.salvation.scene.cutscene.chapter1
{
    public class Manager: MonoBehaviour
    {
        /// <summary>
        /// Set in Awake to the latest instance; other scripts reach it through Instance(), so it is
        /// null until this object has woken.
        /// </summary>
        private static Manager _Instance;

        /// <summary>
        /// Matched by the part of each name after its first underscore, e.g. Care_3 matches level
        /// number 3, so every entry needs an underscore or the comparison throws.
        /// </summary>
        [Header("令牌碎片:")]
        public List<Transform> Cares;

        /// <summary>
        /// Counted down with deltaTime by Update only when a fragment was won this run; the
        /// fragment appears when it reaches zero.
        /// </summary>
        [Header("显示当前关卡碎片的延迟时间:")]
        public float ShowGetCareTimeDelay;

        [Header("评价对话框:")]
        public Transform ReviewDialog;

        /// <summary>
        /// Set by ReviewBtn when the player leaves the review dialog, so Update does not open the
        /// dialog again.
        /// </summary>
        [NonSerialized]
        public bool IsShowReview;

        /// <summary>
        /// Becomes true only through FadeInFinished, which iTween calls; until then Update does
        /// nothing.
        /// </summary>
        private bool _IsFadeInFinished;

        /// <summary>
        /// Fragment object for the level just played, chosen in Start only when its fragment was
        /// newly won; otherwise it stays null and nothing is revealed.
        /// </summary>
        private Transform _CurrentLevelTarget;

        /// <summary>
        /// Set once the gain branch of Update has done its work and starts the fade-out step; the
        /// fail branch never sets it.
        /// </summary>
        private bool _IsActionFinished;

        private bool _IsGetAllTargetObj;

        /// <summary>
        /// Limits the gain or fail sound to one play, since Update runs its branch every frame.
        /// </summary>
        private bool _IsPlaySound;

        /// <summary>
        /// The chapter's targetCount; it is compared with _CurrentGetAmount, the size of its
        /// getTarget list plus one if Start adds this level's fragment.
        /// </summary>
        private int _TargetCount;

        private int _CurrentGetAmount;

        /// <summary>
        /// Lets the fade and its scene load start only once, even though Update keeps calling
        /// FadeOut every frame after the action ends.
        /// </summary>
        private bool _IsBeginFadeOut;

        /// <summary>
        /// Shown by Update when the level was finished without its fragment.
        /// </summary>
        public Transform GetTargetFailBg;

        public Transform GetTargetFailCanvas;

        private void Awake()
        {
            _Instance = this;
        }

        public static Manager Instance()
        {
            return _Instance;
        }

        private void Start()
        {
            // Must run first: it fills the counts and _IsGetAllTargetObj from the chapter's save
            // entry, which every branch below relies on.
            CheckIsGetAllTarget();
            if (_IsGetAllTargetObj)
            {
                foreach (var item in Cares)
                {
                    item.gameObject.SetActive(true);
                }
            }
            else
            {
                // Shows each fragment whose number is already in the chapter's getTarget list;
                // e.g. getTarget ["1","3"] activates Care_1 and Care_3 and leaves the rest hidden.
                for (int i = 0; i < GlobalManager.Instance().SaveData["unlock"].Count; i++)
                {
                    if (GlobalManager.Instance().SaveData["unlock"][i]["name"].Equals(GlobalManager.Instance().CurrentChapterID))
                    {
                        foreach (var item in GlobalManager.Instance().SaveData["unlock"][i]["getTarget"])
                        {
                            foreach (var care in Cares)
                            {
                                if (care.name.Split('_')[1] == item.ToString())
                                {
                                    care.gameObject.SetActive(true);
                                    break;
                                }
                            }
                        }
                    }
                }
                // Second pass: checks whether this level's number, the part of CurrentLevelID
                // after the underscore ("1_4" gives "4"), is already recorded.
                bool isExist = false;
                for (int i = 0; i < GlobalManager.Instance().SaveData["unlock"].Count; i++)
                {
                    if (GlobalManager.Instance().SaveData["unlock"][i]["name"].Equals(GlobalManager.Instance().CurrentChapterID))
                    {
                        Debug.Log("查询是否已获得目标物品");
                        foreach (var item in GlobalManager.Instance().SaveData["unlock"][i]["getTarget"])
                        {
                            if (item.ToString() == GlobalManager.Instance().CurrentLevelID.Split('_')[1])
                            {
                                isExist = true;
                            }
                        }
                        if (!isExist)
                        {
                            // A newly won fragment is appended and the save written at once, and
                            // the counter is raised to match the new list size.
                            if (GlobalManager.Instance().IsGetTargetObj)
                            {
                                GlobalManager.Instance().SaveData["unlock"][i]["getTarget"].Add(GlobalManager.Instance().CurrentLevelID.Split('_')[1]);
                                SaveFileUtil.Instance().Save(GlobalManager.Instance().SaveData);
                                _CurrentGetAmount++;
                                break;
                            }
                        }
                    }
                }
                
                // Picks the fragment object to reveal, but does not activate it here, so Update
                // can show it after the fade-in and delay.
                if (!isExist && GlobalManager.Instance().IsGetTargetObj)
                {
                    foreach (var item in Cares)
                    {
                        if (item.name.Split('_')[1] == GlobalManager.Instance().CurrentLevelID.Split('_')[1])
                        {
                            _CurrentLevelTarget = item;
                        }
                    }
                }
            }
            // E.g. targetCount 5 with getTarget now holding 5 numbers unlocks the next chapter;
            // this also runs when all were already held, and UnlockNextChapter then finds the
            // chapter saved and changes nothing.
            if (_TargetCount == _CurrentGetAmount)
            {
                UnlockNextChapter();
            }


            // Started last, so the fade callback only arrives after the fragments and counts above
            // are set.
            FadeIn();
            
        }

        private void Update()
        {
            if (_IsFadeInFinished)
            {
                // All fragments already held: only the gain sound plays, then the screen moves on.
                if (_IsGetAllTargetObj)
                {
                    if (!_IsPlaySound)
                    {
                        Debug.Log("获得物体音效");
                        SoundPlayer.Instance().Play(SoundPlayer.SOUND.GetTarget);
                        _IsPlaySound = true;
                    }
                    _IsActionFinished = true;
                }
                else
                {
                    // Fragment won this run: wait out ShowGetCareTimeDelay, then play the sound
                    // once and reveal the fragment.
                    if (GlobalManager.Instance().IsGetTargetObj)
                    {
                        ShowGetCareTimeDelay -= UnityEngine.Time.deltaTime;
                        if (ShowGetCareTimeDelay <= 0)
                        {
                            if (!_IsPlaySound)
                            {
                                Debug.Log("获得物体音效");
                                SoundPlayer.Instance().Play(SoundPlayer.SOUND.GetTarget);
                                _IsPlaySound = true;
                            }
                            if (_CurrentLevelTarget != null)
                            {
                                _CurrentLevelTarget.gameObject.SetActive(true);
                            }
                            _IsActionFinished = true;
                        }
                    }
                    else
                    {
                        // Fragment not won: the fail UI stays up and _IsActionFinished stays
                        // false, so the scene only leaves through a button that calls FadeOut.
                        GetTargetFailBg.gameObject.SetActive(true);
                        GetTargetFailCanvas.gameObject.SetActive(true);

                        if (!_IsPlaySound)
                        {
                            SoundPlayer.Instance().Play(SoundPlayer.SOUND.DontGetTarget);
                            _IsPlaySound = true;
                        }
                    }
                    
                }
                if (_IsActionFinished)
                {
                    // Only level 1_5 offers the review; the save's Review value is compared in its
                    // text form with "False".
                    if (GlobalManager.Instance().CurrentLevelID.Equals("1_5"))
                    {
                        if (GlobalManager.Instance().SaveData["Review"].ToString() == "False")
                        {
                            // Opens the dialog once; IsShowReview, set by ReviewBtn, keeps it from
                            // reopening after the player leaves it.
                            if (!ReviewDialog.gameObject.activeSelf && !IsShowReview)
                            {
                                ReviewDialog.gameObject.SetActive(true);
                            }
                        }
                        else
                        {
                            // Review already handled: once the dialog is not showing, fade out to
                            // the next level.
                            if (!ReviewDialog.gameObject.activeSelf)
                            {
                                FadeOut(true, 0.8f);
                            }
                        }
                    }
                    else
                    {
                        FadeOut(true, 0.8f);
                        
                    }
                }
                
            }
            
            
        }

        private void OpenReviewDialog()
        {

        }

        /// <summary>
        /// Invoked by name by iTween when FadeOut(true, ...) completes, so the method name must
        /// match the oncomplete string.
        /// </summary>
        public void NextLevel()
        {
            string nextLevelID = LevelManager.Instance().GetNextLevel(GlobalManager.Instance().CurrentLevelID);
            Debug.Log("下一关是" + nextLevelID);
            // GetNextLevel returns null after the last level, which sends the player to chapter
            // selection with both IDs cleared.
            if (nextLevelID == null)
            {
                GlobalManager.Instance().CurrentChapterID = string.Empty;
                GlobalManager.Instance().CurrentLevelID = string.Empty;
                SceneManager.LoadScene("Chapter Select");
            }
            else
            {
                // With no energy left the next level is not loaded; the IDs are set to null and
                // chapter selection opens instead.
                if (EnergySystem.Instance().IsEnergyEmpty())
                {
                    GlobalManager.Instance().CurrentLevelID = null;
                    GlobalManager.Instance().CurrentChapterID = null;

                    SceneManager.LoadScene("Chapter Select");
                }
                else
                {
                    GlobalManager.Instance().CurrentLevelID = nextLevelID;
                    // Scene names are "Level_" plus the ID, e.g. next ID 1_4 loads Level_1_4.
                    SceneManager.LoadScene("Level_" + nextLevelID);
                }
            }            
        }

        /// <summary>
        /// Invoked by name by iTween when FadeOut(false, ...) completes; reloads the current
        /// level's scene unless energy is empty.
        /// </summary>
        public void Replay()
        {
            if (EnergySystem.Instance().IsEnergyEmpty())
            {
                GlobalManager.Instance().CurrentLevelID = null;
                GlobalManager.Instance().CurrentChapterID = null;

                SceneManager.LoadScene("Chapter Select");
            }
            else
            {
                SceneManager.LoadScene("Level_" + GlobalManager.Instance().CurrentLevelID);
            }            
        }

        /// <summary>
        /// Finds the current chapter in the save's unlock array and copies its targetCount and
        /// getTarget size; if no entry matches, the fields keep their earlier values.
        /// </summary>
        private void CheckIsGetAllTarget()
        {
            for (int i = 0; i < GlobalManager.Instance().SaveData["unlock"].Count; i++)
            {
                if (GlobalManager.Instance().SaveData["unlock"][i]["name"].Equals(GlobalManager.Instance().CurrentChapterID))
                {
                    _TargetCount = int.Parse(GlobalManager.Instance().SaveData["unlock"][i]["targetCount"].ToString());
                    _CurrentGetAmount = GlobalManager.Instance().SaveData["unlock"][i]["getTarget"].Count;
                    if (_TargetCount == _CurrentGetAmount)
                    {
                        _IsGetAllTargetObj = true;
                    }
                    else
                    {
                        _IsGetAllTargetObj = false;
                    }
                    break;
                }
            }            
        }

        private void UnlockNextChapter()
        {
            Debug.Log("当前章节ID是" + GlobalManager.Instance().CurrentChapterID);
            // The next chapter ID is the current one plus one, e.g. "1" gives "2"; a non-numeric
            // chapter ID makes int.Parse throw.
            string nextChapterID = (int.Parse(GlobalManager.Instance().CurrentChapterID) + 1).ToString();

            ChapterVO chapterVO =  LevelManager.Instance().GetChapterByChapterID(nextChapterID);
            if (chapterVO != null)
            {
                Debug.Log("下一章节是" + chapterVO.Name);
            }            
            if (chapterVO != null)
            {
                bool isExist = false;
                for (int i = 0; i < GlobalManager.Instance().SaveData["unlock"].Count; i++)
                {
                    if (GlobalManager.Instance().SaveData["unlock"][i]["name"].Equals(chapterVO.ID))
                    {
                        isExist = true;
                        break;
                    }
                }
                // Adds an entry only when no unlock entry has that ID yet, so repeated calls leave
                // the save unchanged.
                if (!isExist)
                {
                    // The new entry holds the fields the rest of the code reads: sub starts with
                    // only the first level, targetCount is the number of levels, and getTarget is
                    // an empty array.
                    JsonData newChapterData = new JsonData();
                    newChapterData["name"] = chapterVO.ID;
                    JsonData subData = new JsonData();
                    subData.SetJsonType(JsonType.Array);
                    subData.Add(chapterVO.Level[0].ID);
                    newChapterData["sub"] = subData;
                    newChapterData["isShowFilm"] = false;
                    newChapterData["targetCount"] = chapterVO.Level.Count;
                    JsonData getTargetData = new JsonData();
                    getTargetData.SetJsonType(JsonType.Array);
                    newChapterData["getTarget"] = getTargetData;
                    GlobalManager.Instance().SaveData["unlock"].Add(newChapterData);
                    SaveFileUtil.Instance().Save(GlobalManager.Instance().SaveData);
                }
            }
        }

        private void FadeIn()
        {
            // CameraFadeAdd creates iTween's full-screen fade overlay; CameraFadeFrom then fades
            // it from half opacity to clear over 2 seconds.
            iTween.CameraFadeAdd();
            Hashtable parameters = new Hashtable();
            parameters.Add("amount", 0.5f);
            // iTween calls FadeInFinished by name on this object, so renaming that method stops
            // the flow.
            parameters.Add("oncomplete", "FadeInFinished");
            parameters.Add("oncompletetarget", gameObject);
            parameters.Add("time", 2.0f);
            parameters.Add("easeType", iTween.EaseType.easeInQuad);
            iTween.CameraFadeFrom(parameters);
        }

        private void FadeInFinished()
        {
            _IsFadeInFinished = true;
        }

        /// <summary>
        /// Hides the review dialog on every call, so a second call can still close it after the
        /// fade has begun.
        /// </summary>
        public void FadeOut(bool isGoNextLevel, float delayTime)
        {
            if (ReviewDialog != null && ReviewDialog.gameObject.activeSelf)
            {
                ReviewDialog.gameObject.SetActive(false);
            }
            if (_IsBeginFadeOut)
            {
                return;
            }
            else
            {
                // Starts one 2-second fade to fully opaque after delayTime seconds; the oncomplete
                // name selects NextLevel or Replay to run when it ends.
                _IsBeginFadeOut = true;
                iTween.CameraFadeAdd();
                Hashtable parameters = new Hashtable();
                parameters.Add("amount", 1.0f);
                if (isGoNextLevel)
                {
                    parameters.Add("oncomplete", "NextLevel");
                }
                else
                {
                    parameters.Add("oncomplete", "Replay");
                }

                parameters.Add("oncompletetarget", gameObject);
                parameters.Add("time", 2.0f);
                parameters.Add("delay", delayTime);
                parameters.Add("easeType", iTween.EaseType.easeInQuad);
                iTween.CameraFadeTo(parameters);
            }            
        }
    }
}
