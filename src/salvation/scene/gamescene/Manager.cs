/*
 * Runs one level scene. Awake registers the static instance, leaves for chapter select when energy
 * is empty, and installs ad callbacks that spend the daily relive allowance and revive the
 * character after a relive ad. FixedUpdate moves this object, which GetCamPosition reports as the
 * camera position. It follows the character's x inside a band and tweens up or down by
 * MoveUpDistance when the grounded character crosses the vertical trigger points. Once other code
 * sets IsPass, Update spends energy, unlocks the next level in save data and fades out to the
 * chapter cutscene. GameOver either restarts the level or opens the relive dialog, and ReLive
 * resets the character, camera and sewage.
 */
using com.selredor.salvation.common;
using com.selredor.salvation.scene.gamescene.tools;
using com.selredor.salvation.scene.gamescene.tutorial;
using com.selredor.utils;
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
namespace com.selredor.salvation.scene.gamescene
{

    /// <summary>
    /// Other scene scripts reach this controller through the static Instance(), and its own
    /// transform is what moves as the camera.
    /// </summary>
    public class Manager : MonoBehaviour
    {
        /// <summary>
        /// 暂停显示的画布
        /// </summary>
        [Header("暂停时的UI画布:")]
        public Transform PauseCanvas;
        /// <summary>
        /// 目标物品对象
        /// </summary>
        [Header("目标物品:")]
        public Transform TargetObj;
        /// <summary>
        /// 新手教学
        /// </summary>
        [Header("新手教学：")]
        public Transform Tutorial;
        /// <summary>
        /// 关卡名字
        /// </summary>
        private string _SceneName;

        /// <summary>
        /// 体能UI
        /// </summary>
        [Header("体能UI:")]
        public Transform EnergyUI;

        /// <summary>
        /// 水珠人
        /// </summary>
        [Header("水珠人:")]
        public Transform WaterMan;
        /// <summary>
        /// 摄像机开始跟随点
        /// </summary>
        [Header("摄像机开始跟随点:")]
        public Transform StartFollowPoint;
        /// <summary>
        /// 摄像机结束跟随点
        /// </summary>
        [Header("摄像机结束跟随点:")]
        public Transform EndFollowPoint;
        /// <summary>
        /// 摄像机上移点
        /// </summary>
        [Header("摄像机向上移动点:")]
        public Transform CamMoveUpPoint;
        /// <summary>
        /// 摄像机下移点
        /// </summary>
        [Header("摄像机向下移动点:")]
        public Transform CamMoveDownPoint;
        /// <summary>
        /// 摄像机上下移动距离
        /// </summary>
        [Header("摄像机上下移动的距离")]
        public float MoveUpDistance;
        /// <summary>
        /// 复活点
        /// </summary>
        [Header("复活点:")]
        public List<Transform> RelivePoint;
        /// <summary>
        /// 附近复活点
        /// </summary>
        public Transform NearRelivePoint;

        /// <summary>
        /// 背景
        /// </summary>
        [Header("场景背景:")]
        public Transform Bg;

        /// <summary>
        /// 道具
        /// </summary>
        [Header("道具:")]
        public List<Transform> Tools;

        /// <summary>
        /// 污水对象
        /// </summary>
        [Header("污水对象:")]
        public Transform Sewage;
        /// <summary>
        /// 复活时摄像机的位置
        /// </summary>
        public Vector3 CameraPosition;
        /// <summary>
        /// 污水的位置
        /// </summary>
        public Vector3 SewagePosition;
        /// <summary>
        /// 水珠人偏移量
        /// </summary>
        public Vector3 DeadPointWaterDropManOffset;
        /// <summary>
        /// 关卡标志
        /// </summary>
        [Header("关卡标识:")]
        public Text LevelUI;
        /// <summary>
        /// 是否通关
        /// </summary>
        [NonSerialized]
        public bool IsPass;
        /// <summary>
        /// 是否跟随
        /// </summary>
        private bool _IsFollow;

        /// <summary>
        /// 水珠人与摄像机的偏移量
        /// </summary>
        private Vector3 _WaterManOffset;

        /// <summary>
        /// 摄像机是否在上方
        /// </summary>
        private bool _CamIsUp;
        /// <summary>
        /// 获取摄像机在上下移动时是否已经执行完了
        /// </summary>
        private bool _IsPassDoFinished;

        /// <summary>
        /// 场景中所有的时钟
        /// </summary>
        private List<Transform> _Clocks;
        /// <summary>
        /// Filled in Start from every object tagged Clock, so it is null until Start has run.
        /// </summary>
        public List<Transform> Clocks
        {
            get { return _Clocks; }
            set { _Clocks = value; }
        }

        /// <summary>
        /// Holds the most recently awakened Manager, which Instance() hands out.
        /// </summary>
        private static Manager _Instance;

        /// <summary>
        /// 死亡时的UI
        /// </summary>
        [Header("复活对话框:")]
        public Transform ReliveDialog;
        /// <summary>
        /// 复活对话框提示
        /// </summary>
        [Header("复活提示:")]
        public Transform ReliveMsg;
        /// <summary>
        /// 是否正在上下移动
        /// </summary>
        private bool _IsCamMoveForVertical;
        /// <summary>
        /// Camera-minus-character offset used by the horizontal follow. FixedUpdate refreshes it
        /// whenever the character is outside the follow band, and ReLive replaces it with
        /// DeadPointWaterDropManOffset.
        /// </summary>
        public Vector3 WaterManOffset
        {
            get { return _WaterManOffset; }
            set { _WaterManOffset = value; }
        }

        /// <summary>
        /// Resets the follow flags and records the scene name. It then either leaves the level when
        /// energy is gone or installs the two ad callbacks.
        /// </summary>
        private void Awake()
        {
            _IsFollow = false;
            _CamIsUp = false;
            _IsPassDoFinished = false;

            _SceneName = SceneManager.GetActiveScene().name;
			_IsCamMoveForVertical = false;

            // Registered before the energy check, so Instance() is set even when the method
            // returns early.
            _Instance = this;
			
            // With no energy the level cannot be played, so the chapter and level IDs are cleared
            // and chapter select loads. The ad callbacks are then not installed by this call.
            if (EnergySystem.Instance().IsEnergyEmpty())
            {
                GlobalManager.Instance().CurrentLevelID = null;
                GlobalManager.Instance().CurrentChapterID = null;
                SceneManager.LoadScene("Chapter Select");
                return;
            }
            // Runs when any ad starts: the music is muted and one use is taken from today's relive
            // allowance in save data.
            ADUtil.AdStartShowCallback = () =>
            {
                Debug.Log("广告开始播放");
                MusicPlayer.Instance.ChangeVolume(0);
			
                Debug.Log("更新广告播放次数");
                var date = GlobalManager.Instance().SaveData["date"].ToString();
                var today = System.DateTime.Now.ToString("yyyy-MM-dd");
                // Same day as the stored date: reliveCount is decremented and saved, e.g. 3
                // becomes 2.
                if (date.Equals(today))
                {
                    GlobalManager.Instance().SaveData["reliveCount"] = int.Parse(GlobalManager.Instance().SaveData["reliveCount"].ToString()) - 1;
                    SaveFileUtil.Instance().Save(GlobalManager.Instance().SaveData);
                }
                else
                {
                    // New day: the counters are reset from VIEW_AD_MAX_COUNT with this ad already
                    // taken from reliveCount, so a limit of "3" leaves 2.
                    GlobalManager.Instance().SaveData["date"] = today;
                    GlobalManager.Instance().SaveData["reliveCount"] = (int.Parse(GlobalManager.VIEW_AD_MAX_COUNT) - 1).ToString();
                    GlobalManager.Instance().SaveData["addEnergyCount"] = GlobalManager.VIEW_AD_MAX_COUNT;
                    SaveFileUtil.Instance().Save(GlobalManager.Instance().SaveData);
                }
            };
            // Only a relive-style ad restores the volume, revives the character and unfreezes time
            // through Resume, which also hides the pause canvas.
            ADUtil.AdShowSuccessCallback = (ADUtil.AD_STYLE style) =>
            {
                if (style == ADUtil.AD_STYLE.Relive)
                {
                    Debug.Log("广告关闭");
                    Debug.Log("设置音量");
                    MusicPlayer.Instance.ChangeVolume(0.5f);
                    this.ReLive();
                    Resume();
                }
            };
        }

        // Use this for initialization
        void Start()
        {
            // Cleared first, and set again below only if save data records this level's target
            // item as collected.
            GlobalManager.Instance().IsGetTargetObj = false;
            // The scene name needs at least three underscore-separated parts; e.g. "Level_2_4"
            // shows the localized prefix followed by "2-4".
            LevelUI.text = LocalizationUtil.Instance().GetText("GameSceneLevel") + _SceneName.Split('_')[1] + "-" + _SceneName.Split('_')[2];
            // Clocks are gathered once here, so clocks created later are not in the list.
            GameObject[] clocks = GameObject.FindGameObjectsWithTag("Clock");

            _Clocks = new List<Transform>();

            foreach (GameObject item in clocks)
            {
                _Clocks.Add(item.transform);
            }

            // Finds the unlock entry named after the current chapter and looks in its getTarget
            // list for this level's number, the part of CurrentLevelID after the first underscore.
            // A match hides the target object and marks it as already collected.
            for (int i = 0; i < GlobalManager.Instance().SaveData["unlock"].Count; i++)
            {
                if (GlobalManager.Instance().SaveData["unlock"][i]["name"].Equals(GlobalManager.Instance().CurrentChapterID))
                {
                    foreach (JsonData j in GlobalManager.Instance().SaveData["unlock"][i]["getTarget"])
                    {
                        if (j.ToString() == GlobalManager.Instance().CurrentLevelID.Split('_')[1])
                        {
                            TargetObj.gameObject.SetActive(false);
                            GlobalManager.Instance().IsGetTargetObj = true;
                            break;
                        }
                    }
                    // Only the first chapter entry with a matching name is examined.
                    break;
                }
            }
            // Two-second fade in from half-dark.
            FadeIn(2);

            MusicPlayer.Instance.Play(MusicPlayer.MUSIC.GameSceneMusic);
            MusicPlayer.Instance.ChangeVolume(0.5f);
			
			Debug.Log("向友盟发送数据"+_SceneName);
			// Reports the level start to the analytics service under the scene name; GameOver and
			// Update report failure and completion.
			Umeng.GA.StartLevel(_SceneName);
        }
        // Update is called once per frame
        void Update()
        {
            //如果通过了
            if (IsPass && !_IsPassDoFinished)
            {
                // _IsPassDoFinished makes this block run once per level. It spends one energy
                // point, reports completion, unlocks the next level and starts the fade out that
                // leads to the cutscene.
                UseOnePointEnergy();
				
				Umeng.GA.FinishLevel(_SceneName);
                //保存这关已通关
                UnlockNextLevel();

                _IsPassDoFinished = true;

                //播放通关动画

                FadeOut();
            }
        }

        //跟随动作放在这里，Debug时才会同步；
        void FixedUpdate()
        {
            // Following applies only while the character's x is strictly between the two follow
            // points. Outside that band the current offset is captured, so following resumes
            // without a jump when the character re-enters.
            if (WaterMan.position.x > StartFollowPoint.position.x && WaterMan.position.x < EndFollowPoint.position.x)
            {
                _IsFollow = true;
            }
            else
            {
                _IsFollow = false;
                WaterManOffset = transform.position - WaterMan.position;
            }



            // Horizontal follow is suspended while a vertical tween runs so the Lerp does not
            // fight the tween over the position.
            if (_IsFollow && !_IsCamMoveForVertical)
            {
                var targetPosition = WaterMan.position + WaterManOffset;
                // Only x and z track the character; y keeps the height chosen by the vertical
                // moves.
                targetPosition.y = transform.position.y;
                // The factor is Time.deltaTime, so each fixed step covers that fraction of the
                // remaining distance, e.g. 0.02 of it at a 0.02 s fixed step.
                transform.position = Vector3.Lerp(transform.position, targetPosition, 1 * Time.deltaTime);
                // Background takes the camera's x, keeps its own y and is placed at z 0.
                Bg.position = new Vector3(transform.position.x, Bg.position.y, 0);
            }

            // Moves up only when the character is above the up point, standing on ground, and the
            // camera is not already marked up.
            if (WaterMan.position.y > CamMoveUpPoint.position.y && !_CamIsUp && WaterMan.GetComponent<WaterdropMan>().IsOnGround)
            {
                WaterMan.GetComponent<WaterdropMan>().IsNotControll = true;
                var targetPos = new Vector3(transform.position.x, transform.position.y + MoveUpDistance, transform.position.z);
                // The tween starts only from y exactly 0, toward MoveUpDistance. From any other
                // height _CamIsUp is still set but the camera stays put.
                if (transform.position.y == 0) CamMoveForVertical(targetPos);
                _CamIsUp = true;
                WaterMan.GetComponent<WaterdropMan>().IsNotControll = false;
            }
            if (WaterMan.position.y < CamMoveDownPoint.position.y && _CamIsUp && WaterMan.GetComponent<WaterdropMan>().IsOnGround)
            {
                WaterMan.GetComponent<WaterdropMan>().IsNotControll = true;
                var targetPos = new Vector3(transform.position.x, transform.position.y - MoveUpDistance, transform.position.z);
                // Mirror case: the tween runs only from y exactly MoveUpDistance, bringing the
                // camera back to 0.
                if (transform.position.y == MoveUpDistance) CamMoveForVertical(targetPos);
                _CamIsUp = false;
                WaterMan.GetComponent<WaterdropMan>().IsNotControll = false;
            }
        }

        /// <summary>
        /// 获取当前场景管理器
        /// </summary>
        /// <returns></returns>
        public static Manager Instance()
        {
            // Returns null until some Manager has run Awake.
            return _Instance;
        }

        /// <summary>
        /// 重新游戏
        /// </summary>
        public void RePlay()
        {
            GlobalManager.Instance().IsGetTargetObj = false;
            // Reloading the scene by name rebuilds the level from its initial state, and Start
            // then re-reads the target flag from save data.
            SceneManager.LoadScene(_SceneName);
        }

        /// <summary>
        /// 复活
        /// </summary>
        public void ReLive()
        {
            // Reached from the relive ad callback; restores the character, camera and sewage
            // around NearRelivePoint.
            Debug.Log("重生");
            ReliveDialog.gameObject.SetActive(false);
            ReliveMsg.GetComponent<Localization>().IsFinished = false;
            FadeIn(2);
            // Reverses the death visuals by showing the body and bubble parts and hiding the death
            // part.
            WaterMan.GetComponent<WaterdropMan>().Body.gameObject.SetActive(true);
            WaterMan.GetComponent<WaterdropMan>().PaoPaoPart.gameObject.SetActive(true);
            WaterMan.GetComponent<WaterdropMan>().DeathPart.gameObject.SetActive(false);
            WaterMan.GetComponent<WaterdropMan>().PutState(WaterdropMan.STATE.Idel);
            WaterMan.GetComponent<WaterdropMan>().IsDead = false;
            WaterMan.GetComponent<WaterdropMan>().IsNotControll = false;

            // Velocity is cleared so fall speed is not carried into the respawn. A zero gravity
            // scale is restored to 1, and the lost-gravity timer is refilled to its limit.
            WaterMan.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
            if (WaterMan.GetComponent<Rigidbody2D>().gravityScale == 0)
            {
                WaterMan.GetComponent<Rigidbody2D>().gravityScale = 1;
            }
            WaterMan.GetComponent<WaterdropMan>().LostGravityTime = WaterMan.GetComponent<WaterdropMan>().LostGravityTimeLimit;

            // Positions come from the public fields NearRelivePoint and CameraPosition, which this
            // class only reads.
            WaterMan.position = NearRelivePoint.position;
            WaterMan.gameObject.SetActive(true);
            transform.position = CameraPosition;

            _WaterManOffset = DeadPointWaterDropManOffset;

            // Re-syncs _CamIsUp with the character's new height so the vertical triggers in
            // FixedUpdate start from the right state.
            if (WaterMan.position.y < CamMoveDownPoint.position.y && _CamIsUp)
            {
                _CamIsUp = false;
            }
            if (WaterMan.position.y > CamMoveUpPoint.position.y && !_CamIsUp)
            {
                _CamIsUp = true;
            }

            // Snaps camera y to one of the two heights the vertical moves use: 0 at or below the
            // down point, MoveUpDistance at or above the up point. Between them CameraPosition's y
            // is kept.
            if (NearRelivePoint.position.y <= CamMoveDownPoint.position.y)
            {
                transform.position = new Vector3(transform.position.x, 0, transform.position.z);
            }
            if (NearRelivePoint.position.y >= CamMoveUpPoint.position.y)
            {
                transform.position = new Vector3(transform.position.x, MoveUpDistance, transform.position.z);
            }
            Debug.Log("重置摄像机位置到：" + transform.position);
            // Sewage returns to SewagePosition in local space, and its rise per step, zeroed in
            // GameOver, is set back to 0.1.
            Sewage.GetComponent<SewageManager>().SweagePart.localPosition = SewagePosition;
            Sewage.GetComponent<SewageManager>().RaiseDistancePerTime = 0.1f;
        }

        /// <summary>
        /// 当游戏结束
        /// </summary>
        public void GameOver()
        {
            Debug.Log("Game Over了");
			Umeng.GA.FailLevel(_SceneName);
            // Without a relive point there is nothing to revive at, so the level restarts.
            if (NearRelivePoint == null)
            {
                RePlay();
                return;
            }
            // Sewage stops rising while the relive choice is pending.
            Sewage.GetComponent<SewageManager>().RaiseDistancePerTime = 0;
            var date = GlobalManager.Instance().SaveData["date"].ToString();
            var today = System.DateTime.Now.ToString("yyyy-MM-dd");
            if (date.Equals(today))
            {
                // A stored count of "0" today means no relives are left, so the level restarts;
                // otherwise the dialog text shows the remaining count.
                if (GlobalManager.Instance().SaveData["reliveCount"].ToString().Equals("0"))
                {
                    RePlay();
                    return;
                }
                else
                {
                    ReliveMsg.GetComponent<Localization>().param = GlobalManager.Instance().SaveData["reliveCount"].ToString();
                }
            }
            else
            {
                // New day: the counters are reset to VIEW_AD_MAX_COUNT and saved before the dialog
                // can appear.
                ReliveMsg.GetComponent<Localization>().param = GlobalManager.VIEW_AD_MAX_COUNT;
                GlobalManager.Instance().SaveData["date"] = today;
                GlobalManager.Instance().SaveData["reliveCount"] = GlobalManager.VIEW_AD_MAX_COUNT;
                GlobalManager.Instance().SaveData["addEnergyCount"] = GlobalManager.VIEW_AD_MAX_COUNT;
                SaveFileUtil.Instance().Save(GlobalManager.Instance().SaveData);
            }

            // The dialog opens only if an ad can play; otherwise the level restarts.
            if (ADUtil.Instance().IsAdReady())
            {
                ReliveDialog.gameObject.SetActive(true);
            }
            else
            {
                RePlay();
            }
        }
        /// <summary>
        /// 获取摄像机位置
        /// </summary>
        /// <returns></returns>
        public Vector3 GetCamPosition()
        {
            return transform.position;
        }

        /// <summary>
        /// 解锁下一关
        /// </summary>
        private void UnlockNextLevel()
        {
            // Adds the next level's name to the current chapter's unlock "sub" list and saves at
            // once. It does nothing when GetNextLevel returns null or the name is already listed.
            string nextLevelName = LevelManager.Instance().GetNextLevel(GlobalManager.Instance().CurrentLevelID);
            Debug.Log("下一关是" + nextLevelName);
            if (nextLevelName != null)
            {
                for (int i = 0; i < GlobalManager.Instance().SaveData["unlock"].Count; i++)
                {
                    if (GlobalManager.Instance().SaveData["unlock"][i]["name"].Equals(GlobalManager.Instance().CurrentChapterID))
                    {
                        Debug.Log("查询是否已解锁" + nextLevelName);
                        bool isFind = false;
                        foreach (JsonData item in GlobalManager.Instance().SaveData["unlock"][i]["sub"])
                        {
                            // The comparison is done as JsonData, so only a stored string entry
                            // equal to nextLevelName counts as found.
                            if (item.Equals((JsonData)nextLevelName))
                            {
                                Debug.Log(nextLevelName + "已解锁");
                                isFind = true;
                                break;
                            }
                        }

                        if (!isFind)
                        {
                            Debug.Log("增加解锁记录" + nextLevelName);
                            GlobalManager.Instance().SaveData["unlock"][i]["sub"].Add(nextLevelName);
                            SaveFileUtil.Instance().Save(GlobalManager.Instance().SaveData);
                            break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// 显示某一个新手教学内容
        /// </summary>
        /// <param name="tutorialId"></param>
        public void ShowTutorial(string tutorialId)
        {
            // Tutorial "2" is skipped once the target item is collected.
            if (tutorialId == "2" && GlobalManager.Instance().IsGetTargetObj)
            {
                return;
            }
            // One tutorial at a time: the call is ignored while the panel is already active.
            if (!Tutorial.gameObject.activeSelf)
            {
                Time.timeScale = 0;
                // While the tutorial shows, control is disabled, the character's current states
                // are cleared and the sewage stops rising.
                WaterMan.GetComponent<WaterdropMan>().IsNotControll = true;
                WaterMan.GetComponent<WaterdropMan>().fsm.ClearCurrentStates();
                Sewage.GetComponent<SewageManager>().RaiseDistancePerTime = 0;
                Time.timeScale = 1;
                // The same ID goes to the panel, its close button and the text key; e.g. ID "3"
                // uses key "Tutorial_3".
                Tutorial.GetComponent<Tutorial>().TutorialID = tutorialId;
                Tutorial.FindChild("CloseBtn").GetComponent<CloseBtn>().CurrentTutorialID = tutorialId;
                Tutorial.FindChild("Text").GetComponent<Localization>().Key = "Tutorial_" + tutorialId;
                Tutorial.gameObject.SetActive(true);
                Tutorial.GetComponent<Tutorial>().FadeIn();
                
            }
        }
        public void Pause()
        {
            Debug.Log("暂停了");
            // A time scale of 0 also stops FixedUpdate here and in SewageManager, so following and
            // sewage rising halt.
            Time.timeScale = 0;
            PauseCanvas.gameObject.SetActive(true);
        }
        public void Resume()
        {
            Time.timeScale = 1;
            PauseCanvas.gameObject.SetActive(false);
        }
        public void Quit()
        {
            // The time scale is global and carries into the next scene, so it is restored before
            // leaving.
            Time.timeScale = 1;
            SceneManager.LoadSceneAsync("MainScene");
        }

        void OnApplicationPause(bool pause)
        {
            // Going to the background pauses the game; coming back does not resume it.
            if (pause)
            {
                Pause();
            }
        }
        /// <summary>
        /// 淡入
        /// </summary>
        private void FadeIn(float time)
        {
            // Adds the fade overlay, then fades from 0.5 opacity to clear over the given seconds.
            iTween.CameraFadeAdd();
            Hashtable args = new Hashtable();
            args.Add("amount", 0.5f);
            args.Add("time", time);
            args.Add("easeType", iTween.EaseType.easeInQuad);
            iTween.CameraFadeFrom(args);
        }

        /// <summary>
        /// 淡出
        /// </summary>
        private void FadeOut()
        {
            iTween.CameraFadeAdd();
            Hashtable args = new Hashtable();
            // Fades to fully opaque over 2 s after a 1.5 s delay. iTween then calls GoToNextScene
            // by name on this object, so that method must keep its name.
            args.Add("amount", 1f);
            args.Add("oncomplete", "GoToNextScene");
            args.Add("oncompletetarget", this.gameObject);
            args.Add("time", 2f);
            args.Add("delay", 1.5f);
            args.Add("easeType", iTween.EaseType.easeInQuad);
            iTween.CameraFadeTo(args);
        }
        private void UseOnePointEnergy()
        {
            // Spends one energy point, then refreshes the energy UI and plays its use animation
            // and tip.
            EnergySystem.Instance().UseEnergy();
            EnergyUI.GetComponent<EnergyUI>().UpdateUI();
            EnergyUI.GetComponent<EnergyUI>().ShowUseEnergyAnim();
            EnergyUI.GetComponent<EnergyUI>().ShowUseEneryTip();
        }

        /// <summary>
        /// 转到过场动画
        /// </summary>
        private void GoToNextScene()
        {
            // Loads the current chapter's cutscene scene; e.g. chapter ID "2" loads
            // "Chapter_2_CutScenes".
            SceneManager.LoadSceneAsync("Chapter_" + GlobalManager.Instance().CurrentChapterID + "_CutScenes");
        }

        /// <summary>
        /// 摄像机上下移动
        /// </summary>
        /// <param name="target">移动目标点</param>
        private void CamMoveForVertical(Vector3 target)
        {
            // The flag blocks horizontal follow until the 0.5 s linear tween ends and
            // CamMoveUpOrDownFinished clears it.
            _IsCamMoveForVertical = true;

            var args = new Hashtable();
            args.Add("position", target);
            args.Add("oncomplete", "CamMoveUpOrDownFinished");
            args.Add("oncompletetarget", gameObject);
            args.Add("time", 0.5f);
            args.Add("easeType", iTween.EaseType.linear);
            iTween.MoveTo(gameObject, args);
        }
        private void CamMoveUpOrDownFinished()
        {
            // Invoked by iTween by name through the "oncomplete" argument.
            _IsCamMoveForVertical = false;
        }
    }

}
