/*
 * Level button on the level-select screen. The manager fills in LevelID and SceneName for unlocked
 * levels only. A click plays the click sound if sound is on, records the level as current, and
 * fades out to that level's scene. When energy is empty it fades back to chapter select instead.
 */
using UnityEngine;
using LitJson;
using com.selredor.salvation.common;

namespace com.selredor.salvation.scene.levelselectscene
{
    /// <summary>
    /// 关卡按钮类
    /// </summary>
    public class LevelBtn : MonoBehaviour
    {

        [System.NonSerialized]
        public string LevelID;

        [System.NonSerialized]
        public string SceneName;

        void Start()
        {

        }

        void Update()
        {

        }
        public void OnClick()
        {
            if (GetComponent<AudioSource>() != null)
            {
                if ((bool)GlobalManager.Instance().SaveData["sound"])
                {
                    GetComponent<AudioSource>().Play();
                }
            }
            // A second click on the level that is already current returns early, so it cannot
            // restart the transition.
            if (GlobalManager.Instance().CurrentLevelID == LevelID)
            {
                return;
            }
            GlobalManager.Instance().CurrentLevelID = LevelID;
            // The level is set as current before the energy check. When energy is empty, the level
            // is cleared again and the fade leads to chapter select instead of the level.
            if (EnergySystem.Instance().IsEnergyEmpty())
            {
                GlobalManager.Instance().CurrentLevelID = null;
                Manager.Instance().TargetScene = "Chapter Select";
            }
            else {
                Manager.Instance().TargetScene = SceneName;
            }

            Manager.Instance().FadeOut();
        }
    }

}
