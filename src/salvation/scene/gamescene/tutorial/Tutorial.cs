/*
 * Fades in a tutorial panel's text: FadeIn clears the IsFinished flag of the Localization on the
 * child named Text and starts a linear iTween value tween from 0 to 1 over FadeInTime seconds, and
 * iTween passes each interim value to SetAlpha, which changes only the text's alpha.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using com.selredor.salvation.common;

namespace com.selredor.salvation.scene.gamescene.tutorial
{
    /// <summary>
    /// 新手教学面板
    /// </summary>
    public class Tutorial : MonoBehaviour
    {
        [Header("教学编号:")]
        public string TutorialID;

        [Header("淡入时间:")]
        public float FadeInTime = 0.5f;

        /// <summary>
        /// 淡入，并重新显示当前教学的文字
        /// </summary>
        public void FadeIn()
        {
            transform.FindChild("Text").GetComponent<Localization>().IsFinished = false;
            Hashtable _Param = new Hashtable();
            _Param.Add("from", 0.0f);
            _Param.Add("to", 1.0f);
            _Param.Add("time", FadeInTime);
            // iTween calls SetAlpha by this name, so the two must match.
            _Param.Add("onupdate", "SetAlpha");
            _Param.Add("easeType", iTween.EaseType.linear);
            iTween.ValueTo(gameObject, _Param);
        }

        /// <summary>
        /// 设置文字透明度
        /// </summary>
        /// <param name="alpha"></param>
        public void SetAlpha(float alpha)
        {
            Text _Text = transform.FindChild("Text").GetComponent<Text>();
            Color _TextColor = _Text.color;
            _Text.color = new Color(_TextColor.r, _TextColor.g, _TextColor.b, alpha);
        }
    }
}
