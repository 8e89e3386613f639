/*
 * Turns a clock hand around z at a constant speed and lets callers pause it for a given time.
 */
namespace com.selredor.salvation.scene.gamescene
{
    using UnityEngine;

    public class SecondHand: MonoBehaviour
    {
        public enum ROTATION_DIRECTION
        {
            Right = 1,

            Left = 2
        }

        private bool _IsPause;

        private float _PauseTime;

        [Header("转运一周的时间:")]
        public float RotationTime = 15;

        public ROTATION_DIRECTION RotationDirection = ROTATION_DIRECTION.Right;

        private int _Direction;

        void Start()
        {
            if (RotationDirection == ROTATION_DIRECTION.Right)
            {
                // Negative z rotation turns clockwise when seen from the front, so Right means
                // clockwise.
                _Direction = -1;
            }
            else
            {
                _Direction = 1;
            }
        }

        void FixedUpdate()
        {
            if (!_IsPause)
            {
                // Speed is 360 / RotationTime degrees per second, e.g. 15 gives 24 degrees per
                // second; inside FixedUpdate, Time.deltaTime is the fixed step.
                transform.localEulerAngles = new Vector3(0, 0, transform.localEulerAngles.z + _Direction * Time.deltaTime * (360.0f / RotationTime));
            }
            else
            {
                _PauseTime -= Time.deltaTime;
                if (_PauseTime <= 0)
                {
                    _IsPause = false;
                }
            }
        }

        public void Pause(float pauseTime)
        {
            _IsPause = true;
            // Pause times add up, so two Pause(2) calls give 4 seconds, and any time left below
            // zero from the last pause is added in too.
            _PauseTime += pauseTime;
        }
    }
}
