/*
 * Controls the rising sewage. Every RaiseInterval seconds of fixed-step time the water part rises
 * by RaiseDistancePerTime, unless Manager reports the level passed, and Pause halts rising for a
 * given time. Each step the object follows the camera's x at a fixed offset, and the end object
 * stays a fixed height above the water. The pipe outflow switches between falling water and
 * bubbles depending on whether the water top has reached the pipe top. Drop lowers the water and
 * plays a drop animation that hides itself once finished.
 */
using UnityEngine;
namespace com.selredor.salvation.scene.gamescene
{
    public class SewageManager : MonoBehaviour
    {
        /// <summary>
        /// 污水
        /// </summary>
        [Header("污水部分:")]
        public Transform SweagePart;
        /// <summary>
        /// 污水下降动画
        /// </summary>
        [Header("污水下降动画部分:")]
        public Transform SweageDropAni;
        /// <summary>
        /// 流水
        /// </summary>
        [Header("流水部分:")]
        public Transform FallPart;
        /// <summary>
        /// 泡泡
        /// </summary>
        [Header("泡泡部分:")]
        public Transform Bubbles;
        /// <summary>
        /// 排污管顶部
        /// </summary>
        [Header("排污管顶部位置:")]
        public Transform OutTop;
        /// <summary>
        /// 污水顶部
        /// </summary>
        [Header("污水顶部位置:")]
        public Transform SewageTop;
        /// <summary>
        /// 终点
        /// </summary>
        [Header("终点对象:")]
        public Transform End;
        /// <summary>
        /// 摄像机
        /// </summary>
        [Header("摄像机对象:")]
        public Transform Cam;
        /// <summary>
        /// 每次上涨距离
        /// </summary>
        [Header("每次上涨距离:")]
        public float RaiseDistancePerTime = 0.1f;
        /// <summary>
        /// 上涨间隔时间
        /// </summary>
        [Header("上涨间隔时间:")]
        public float RaiseInterval = 2;
        
        /// <summary>
        /// 摄像机偏移
        /// </summary>
        private float _CamOffset;

        /// <summary>
        /// 延时时间
        /// </summary>
        private float _DelayTime;
        /// <summary>
        /// 与终点对象的偏移
        /// </summary>
        private float _Offset;
        void Start()
        {
            // Both offsets are captured once from the starting layout: End's height above the
            // water and the camera's x distance from this object.
            _DelayTime = RaiseInterval;
            _Offset = End.position.y - SweagePart.position.y;
            _CamOffset = Cam.position.x - this.transform.position.x;

            _IsPause = false;
        }
        private void Awake()
        {
            
        }
        void FixedUpdate()
        {
            // x follows the camera every step, even while paused, and y is left unchanged.
            transform.position = new Vector3(Cam.position.x - _CamOffset, transform.position.y, transform.position.z);
            if (!_IsPause)
            {
                // With RaiseInterval 2 the water rises by RaiseDistancePerTime every 2 s of
                // fixed-step time; the countdown restarts after each rise.
                if (_DelayTime > 0)
                {
                    _DelayTime -= Time.deltaTime;
                }
                else
                {
                    Raise();
                    _DelayTime = RaiseInterval;
                }
            }
            else
            {
                // While paused, the pause timer counts down instead, and rising resumes once it
                // reaches 0.
                _PauseTime -=Time.deltaTime;
                if (_PauseTime <= 0)
                {
                    _IsPause = false;
                }
            }

            if (SweageDropAni.gameObject.activeSelf)
            {
                Animator ani = SweageDropAni.GetComponent<Animator>();
                // normalizedTime at or above 1 means layer 0's current state has played through
                // once, so the drop animation object is hidden.
                if (ani.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1)
                {
                    SweageDropAni.gameObject.SetActive(false);
                }
            }
            // Checked every step; the two methods only toggle objects when the shown state has to
            // change.
            if (SewageTop.position.y >= OutTop.position.y)
            {
                ChangeToBubbles();
            }
            else
            {
                ChangeToFall();
            }

            MoveEnd();
        }
        /// <summary>
        /// 提升水位
        /// </summary>
        public void Raise()
        {
            // The water never rises once the level is passed.
            if (!Manager.Instance().IsPass)
            { 
                SweagePart.position = new Vector2(SweagePart.position.x, SweagePart.position.y + RaiseDistancePerTime);
            }
        }

        /// <summary>
        /// 降低水位
        /// </summary>
        /// <param name="dropDistance"></param>
        public void Drop(float dropDistance)
        {
            SweageDropAni.gameObject.SetActive(true);
            // The water drops at once, and End follows it on the next FixedUpdate through MoveEnd.
            SweagePart.position = new Vector2(SweagePart.position.x, SweagePart.position.y - dropDistance);
        }

        /// <summary>
        /// 变成泡泡
        /// </summary>
        public void ChangeToBubbles()
        {
            if (!Bubbles.gameObject.activeSelf)
            {
                FallPart.gameObject.SetActive(false);
                Bubbles.gameObject.SetActive(true);
            }
        }
        /// <summary>
        /// 变成流水
        /// </summary>
        public void ChangeToFall()
        {
            if (Bubbles.gameObject.activeSelf)
            {
                FallPart.gameObject.SetActive(true);
                Bubbles.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// 移动终点
        /// </summary>
        private void MoveEnd()
        {
            // Keeps End exactly _Offset above the water whichever way the water moved.
            End.position = new Vector3(End.position.x, SweagePart.position.y + _Offset, End.position.z);
        }

        private bool _IsPause;
        private float _PauseTime;
        public void Pause(float pauseTime)
        {
            _IsPause = true;
            // Durations add together, so a call made while already paused extends the pause.
            _PauseTime += pauseTime;
        }
		
    }

}
