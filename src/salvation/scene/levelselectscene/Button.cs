/*
 * Level-select screen button whose behaviour depends on BtnType. A click first plays the button's
 * own AudioSource, but only when one is attached and the saved "sound" setting is true. A Back
 * button then returns to chapter selection through the scene manager's fade-out. A ShowTarget
 * button opens the chapter target dialog.
 */
using UnityEngine;


namespace com.selredor.salvation.scene.levelselectscene
{
    /// <summary>
    /// 按钮类
    /// </summary>
    public class Button : MonoBehaviour
    {
        /// <summary>
        /// 按钮种类
        /// </summary>
        public enum BTN_TYPE
        {
            Back = 1,
            ShowTarget = 2,
        }

        /// 当前按钮种类
        public BTN_TYPE BtnType;

        void Start()
        {

        }

        void Update()
        {

        }

        /// <summary>
        /// 按钮被点下去
        /// </summary>
        public void OnClick()
        {
            if (GetComponent<AudioSource>() != null)
            {
                // The "sound" entry of the save data is cast to bool, so it must hold a boolean.
                if ((bool)com.selredor.salvation.common.GlobalManager.Instance().SaveData["sound"])
                {
                    GetComponent<AudioSource>().Play();
                }
            }
            // BtnType values outside the two cases only play the sound.
            switch (BtnType)
            {
                case BTN_TYPE.Back:
                    Back();
                    break;
                case BTN_TYPE.ShowTarget:
                    ShowTarget();
                    break;
            }
        }
        /// <summary>
        /// 点击返回按钮
        /// </summary>
        private void Back()
        {
            // The current chapter is cleared before the fade starts. The scene change itself
            // happens when the manager's fade completes.
            com.selredor.salvation.common.GlobalManager.Instance().CurrentChapterID = null;
            Manager.Instance().TargetScene = "Chapter Select";
            Manager.Instance().FadeOut();
        }

        /// <summary>
        /// 显示目标
        /// </summary>
        private void ShowTarget()
        {
            Manager.Instance().ShowTarget();
        }
    }

}
