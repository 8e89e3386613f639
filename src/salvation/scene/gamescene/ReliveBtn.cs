/*
 * Button on the relive dialog: a click plays its own AudioSource when there is one and the save's
 * sound setting is on, then for Relive shows the relive ad if ADUtil reports one ready.
 */
using com.selredor.salvation.common;
using com.selredor.utils;
using UnityEngine;

namespace com.selredor.salvation.scene.gamescene
{
    /// <summary>
    /// 复活对话框按钮
    /// </summary>
    public class ReliveBtn : MonoBehaviour
    {
        public enum BTN_TYPE
        {
            /// <summary>
            /// 看广告复活
            /// </summary>
            Relive = 1
        }

        /// <summary>
        /// 按钮类型
        /// </summary>
        public BTN_TYPE BtnType;

        /// <summary>
        /// 按钮被单击
        /// </summary>
        public void OnClick()
        {
            if (GetComponent<AudioSource>() != null && (bool)GlobalManager.Instance().SaveData["sound"])
            {
                GetComponent<AudioSource>().Play();
            }
            switch (BtnType)
            {
                case BTN_TYPE.Relive:
                    // With no ad ready the click does nothing beyond the sound.
                    if (ADUtil.Instance().IsAdReady())
                    {
                        ADUtil.Instance().ShowAD(ADUtil.AD_STYLE.Relive);
                    }
                    break;
            }
        }
    }
}
