/*
 * A bird that flies past once: Show turns on BirdPart, plays the bird sound and tweens BirdPart by
 * FlyOffset over FlyTime with linear easing.
 */
using UnityEngine;
using System.Collections;

namespace com.selredor.salvation.scene.gamescene
{
    /// <summary>
    /// 飞鸟
    /// </summary>
    public class Bird : MonoBehaviour
    {
        [Header("飞鸟部分:")]
        public Transform BirdPart;

        [Header("飞行距离:")]
        public Vector3 FlyOffset = new Vector3(-10, 0, 0);

        [Header("飞行时间:")]
        public float FlyTime = 3;

        /// 是否已经飞过
        private bool _IsShow;

        /// <summary>
        /// 飞鸟出现并飞过
        /// </summary>
        public void Show()
        {
            // _IsShow makes Show one-shot for this component, so later calls return at once; with
            // the defaults the bird moves 10 units left in 3 seconds from wherever BirdPart stands
            // when first called.
            if (_IsShow)
            {
                return;
            }
            _IsShow = true;
            BirdPart.gameObject.SetActive(true);
            SoundPlayer.Instance().Play(SoundPlayer.SOUND.Bird);
            Hashtable args = new Hashtable();
            args.Add("position", BirdPart.position + FlyOffset);
            args.Add("time", FlyTime);
            args.Add("easeType", iTween.EaseType.linear);
            iTween.MoveTo(BirdPart.gameObject, args);
        }
    }
}
