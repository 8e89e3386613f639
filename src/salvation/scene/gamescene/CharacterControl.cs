/*
 * Each frame in Update, three button flags become states on the WaterdropMan on the same object: a
 * held left or right keeps its run state put, a released one removes it, and jump fires once per
 * press.
 */
using UnityEngine;

namespace com.selredor.salvation.scene.gamescene
{
    /// <summary>
    /// 角色控制（把按键状态转成水珠人的状态）
    /// </summary>
    public class CharacterControl : MonoBehaviour
    {
        [Header("是否按下左键:")]
        public bool IsLeftBtnPress;
        [Header("左键按下时间戳:")]
        public double LeftBtnPressTime;

        [Header("是否按下右键:")]
        public bool IsRightBtnPress;
        [Header("右键按下时间戳:")]
        public double RightBtnPressTime;

        [Header("是否按下跳跃键:")]
        public bool IsJumpBtnPress;

        /// <summary>
        /// Fetched in Start, so Update relies on a WaterdropMan sitting on this same object.
        /// </summary>
        private WaterdropMan _WaterMan;

        /// 这次按下的跳跃是否已处理
        private bool _IsJumpDone;

        void Start()
        {
            _WaterMan = GetComponent<WaterdropMan>();
        }

        void Update()
        {
            if (IsLeftBtnPress)
            {
                _WaterMan.PutState(WaterdropMan.STATE.RunLeft);
            }
            else
            {
                _WaterMan.RemoveState(WaterdropMan.STATE.RunLeft);
            }

            if (IsRightBtnPress)
            {
                _WaterMan.PutState(WaterdropMan.STATE.RunRight);
            }
            else
            {
                _WaterMan.RemoveState(WaterdropMan.STATE.RunRight);
            }

            // Jump is put only on the first frame the flag is seen true; _IsJumpDone clears only
            // after a frame with the flag false, so holding jump does not repeat it.
            if (IsJumpBtnPress)
            {
                if (!_IsJumpDone)
                {
                    _IsJumpDone = true;
                    _WaterMan.PutState(WaterdropMan.STATE.Jump);
                }
            }
            else
            {
                _IsJumpDone = false;
            }
        }
    }
}
