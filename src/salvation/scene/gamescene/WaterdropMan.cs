/*
 * Player character controller built on a state machine keyed by state-name strings. Start
 * registers idle, run-left, run-right, jump and dead under the STATE names and starts in idle.
 * Each Update works out grounding from two foot probes and handles landing: sound, ground shake,
 * and a bounce on circle grounds. It keeps the jump and idle states consistent, counts down
 * reduced gravity, hands over to game over after the death animation, then runs the machine. All
 * state changes go through PutState and RemoveState. Collision and trigger callbacks feed hazards,
 * pickups, checkpoints, goal and moving-platform carry into these.
 */
using UnityEngine;
using System.Collections.Generic;
using com.selredor.salvation.common;
using com.selredor.salvation.fsm;
using com.selredor.salvation.scene.gamescene.tools;

namespace com.selredor.salvation.scene.gamescene
{
    /// <summary>
    /// 人物类
    /// </summary>
    public class WaterdropMan : MonoBehaviour
    {
        /// <summary>
        /// Members number from 1 to 5, but the shown code uses only their ToString names, as FSM
        /// keys.
        /// </summary>
        public enum STATE
        {
            Idel = 1,
            RunLeft ,
            RunRight ,
            Jump ,
            Dead ,
        }

        [Header("行走速度:")]
        public float RunSpeed = 2;
        [Header("跳跃的力:")]
        public float JumpVelocity = 3.5f;

        /// <summary>
        /// 状态控制器
        /// </summary>
        public FSM fsm;


        [Header("身体部分:")]
        public Transform Body;

        [Header("死亡动画部分:")]
        public Transform DeathPart;

        [Header("泡泡部分:")]
        public Transform PaoPaoPart;

        [Header("失重状态部分:")]

        public Transform LostGravityPart;
        [Header("失重时间:")]
        public float LostGravityTimeLimit = 15;

        [Header("左脚检测点：")]
        public Transform LeftFoot;


        [Header("右脚检测点：")]
        public Transform RightFoot;


        [Header("是否在着陆面上:")]
        public bool IsOnGround;


        [Header("地面层:")]
        public LayerMask WhatIsGround;


        /// 是否死亡状态
        public bool IsDead;

        /// 死亡动画是否播完
        public bool IsDeadAnimFinised;
        /// 是否失重状态
        private bool _IsLostGravity;

        /// 失重时间
        private float _LostGravityTime;

        /// <summary>
        /// The lost-gravity countdown in seconds. It is reset to LostGravityTimeLimit at start,
        /// when the effect ends, and when the effect is picked up again while active.
        /// </summary>
        public float LostGravityTime { get { return _LostGravityTime; } set { _LostGravityTime = value; } }

        /// 是否能二段跳
        public bool CanSecondJump;

        /// 是否不受控制
        public bool IsNotControll;

        /// <summary>
        /// 当前的状态列表
        /// </summary>
        public List<string> CurrentState;

        /// 和平台的偏移量
        private float _Offset;

        /// <summary>
        /// A snapshot of the rigidbody velocity taken at the end of each Update, after the states
        /// have acted.
        /// </summary>
        public Vector2 WaterDropManVelocity;


        void Start()
        {
            CurrentState = new List<string>();
            LostGravityTime = LostGravityTimeLimit;
            // Every state object shares this character's Rigidbody2D and a reference back to this
            // component.
            IdelState idel = new IdelState(this.transform.GetComponent<Rigidbody2D>(),this);
            RunLeftState runLeft = new RunLeftState(this.transform.GetComponent<Rigidbody2D>(),this);
            RunRightState runRight = new RunRightState(this.transform.GetComponent<Rigidbody2D>(),this);
            JumpState jump = new JumpState(this.transform.GetComponent<Rigidbody2D>(),this);
            DeadState dead = new DeadState(this.transform.GetComponent<Rigidbody2D>(), this);
            fsm = new FSM(this);
            fsm.AddState(STATE.Idel.ToString(),idel);
            fsm.AddState(STATE.RunLeft.ToString(), runLeft);
            fsm.AddState(STATE.RunRight.ToString(), runRight);
            fsm.AddState(STATE.Jump.ToString(), jump);
            fsm.AddState(STATE.Dead.ToString(), dead);

                // Dead is registered both as a normal state and as the machine's final state.
                fsm.FinalState = dead;

                // Init selects idle and the Act right after runs it in the first frame, before any
                // Update.
                fsm.Init(STATE.Idel.ToString());
            fsm.Act();
        }

        void Update()
        {
            // The character counts as grounded when either foot probe reports ground.
            if (LeftFoot.GetComponent<Foot>().OnGround() || RightFoot.GetComponent<Foot>().OnGround())
            {
                // This branch runs only on the landing frame, when the previous frame was
                // airborne.
                if (!IsOnGround)
                {
                    // The left foot's ground is preferred. The right foot is asked only when the
                    // left one returns null.
                    Transform _Ground = LeftFoot.GetComponent<Foot>().GetGround();
                    if (_Ground == null)
                    {
                        _Ground = RightFoot.GetComponent<Foot>().GetGround();
                    }
                    if (_Ground != null)
                    {
                        SoundPlayer.Instance().Play(SoundPlayer.SOUND.FallDown);
                        _Ground.gameObject.GetComponent<Ground>().Shake();
                        _Ground.gameObject.GetComponent<Ground>().ShowShakeEffect();
                        // A Circle ground launches the character straight back up with
                        // JumpVelocity and grants a second jump that JumpState can spend in the
                        // air. Every other ground type removes the second jump.
                        if (_Ground.GetComponent<Ground>().Type != Ground.TYPE.Circle)
                        {
                            CanSecondJump = false;
                        }
                        else
                        {
                            CanSecondJump = true;
                            transform.GetComponent<Rigidbody2D>().velocity = new Vector2(transform.GetComponent<Rigidbody2D>().velocity.x, JumpVelocity);
                        }
                    }

                    // On landing with nothing active, idle is put. Removing Jump afterwards also
                    // falls back to idle if Jump was the only state.
                    if (fsm.GetCurrentStateCount() == 0)
                    {
                        PutState(STATE.Idel);
                    }
                    if (fsm.ContainsState(STATE.Jump.ToString()))
                    {
                        RemoveState(STATE.Jump);
                    }
                }
                else
                {
                    // While still grounded, a Jump that was just put is dropped on the next frame
                    // the feet report ground. The jump velocity was already applied in
                    // JumpState.Enter.
                    if (fsm.ContainsState(STATE.Jump.ToString()))
                    {
                        RemoveState(STATE.Jump);
                    }
                }
                IsOnGround = true;
            }
            else
            {
                // When idle is the only state, RemoveState finds the set empty and puts idle
                // straight back. So this removes idle only when it sits beside other states.
                IsOnGround = false;
                RemoveState(STATE.Idel);
            }

            // Ground within 0.5 units while airborne and alive clears every current state. The
            // landing branch later finds the set empty and puts idle.
            Collider2D[] _GroundHit = Physics2D.OverlapCircleAll(transform.position, 0.5f, WhatIsGround);
            if (_GroundHit.Length > 0 && !IsOnGround && !IsDead)
            {
               fsm.ClearCurrentStates();
            }


            // Reduced gravity wears off after the timer runs out. With a limit of 15, gravity
            // scale returns to 1 after 15 seconds, the timer refills and the effect object is
            // hidden.
            if (_IsLostGravity)
            {
                LostGravityTime -= Time.deltaTime;
                if (LostGravityTime <= 0)
                {
                    _IsLostGravity = false;
                    transform.GetComponent<Rigidbody2D>().gravityScale = 1;
                    LostGravityTime = LostGravityTimeLimit;
                    LostGravityPart.gameObject.SetActive(false);
                }
            }

            // Once the flag is raised, game over is reported once. The flag is reset and the
            // object is deactivated, which stops further Updates.
            if (IsDeadAnimFinised)
            {
                Debug.Log("死亡了");
                Manager.Instance().GameOver();
                IsDeadAnimFinised = false;
                this.gameObject.SetActive(false);
            }

            // Act runs after all of this frame's state-set changes, so the states see the final
            // set.
            fsm.Act();
            WaterDropManVelocity = this.transform.GetComponent<Rigidbody2D>().velocity;
        }

        /// <summary>
        /// 死亡状态改变方法
        /// </summary>
        public void ChangeToDeadState()
        {
            // The dead sound plays on every call. PutState then clears all other states before
            // adding Dead.
            SoundPlayer.Instance().Play(SoundPlayer.SOUND.Dead);
            PutState(STATE.Dead);
        }

        /// <summary>
        /// 失去重力状态改变方法
        /// </summary>
        public void ChangeToLostGravity()
        {
            // The first pickup halves gravity and shows the effect. A pickup while already active
            // only refills the timer, so the effect is extended, not stacked.
            if (!_IsLostGravity)
            {
                _IsLostGravity = true;
                SoundPlayer.Instance().Play(SoundPlayer.SOUND.LostGravity);
                transform.GetComponent<Rigidbody2D>().gravityScale = 0.5f;
                LostGravityPart.gameObject.SetActive(true);
            }
            else
            {
                LostGravityTime = LostGravityTimeLimit;
            }
        }

        /// <summary>
        /// 放入状态
        /// </summary>
        public void PutState(STATE state)
        {
            // Dead and Idel skip the control checks. Each clears the set and becomes the only
            // state, so both are accepted even while IsNotControll is set.
            if (state == STATE.Dead)
            {
                Debug.Log("存入死亡状态");
                fsm.ClearCurrentStates();
                fsm.PutState(state.ToString());
                return;
            }
            if (state == STATE.Idel)
            {
                fsm.ClearCurrentStates();
                fsm.PutState(state.ToString());
                return;
            }
            // Movement and jump states are refused while control is off or Dead is present. Idle
            // is removed so it never runs beside a movement state.
            if (IsNotControll || fsm.ContainsState(STATE.Dead.ToString()))
            {
                return;
            }
            if (fsm.ContainsState(STATE.Idel.ToString()))
            {
                fsm.RemoveState(STATE.Idel.ToString());
            }
            fsm.PutState(state.ToString());
        }

        /// <summary>
        /// 移除状态
        /// </summary>
        public void RemoveState(STATE state)
        {
            // Removing an absent state does nothing. Removing the last one falls back to idle, so
            // this method never leaves the set empty.
            if (fsm.ContainsState(state.ToString()))
            {
                fsm.RemoveState(state.ToString());
                if (fsm.GetCurrentStateCount() == 0)
                {
                    PutState(STATE.Idel);
                }
            }
        }

        void OnCollisionEnter2D(Collision2D other)
        {
            //进入碰撞时执行
            if (other.gameObject.CompareTag("Ground"))
            {
                Ground _Ground = other.gameObject.GetComponent<Ground>();
                // Records the horizontal gap between the ground's pivot and the character at first
                // contact. OnCollisionStay2D uses it for the platform carry.
                _Offset = _Ground.transform.position.x - transform.position.x;
                // Touching the hour or minute hand turns on the "Death" child of the sibling
                // "Clock_Sechand". OnCollisionExit2D turns it off again.
                if (other.gameObject.name == "Clock_Hourhand" || other.gameObject.name == "Clock_Minhand")
                {
                    if (other.gameObject.transform.parent.FindChild("Clock_Sechand") != null)
                    {
                        other.gameObject.transform.parent.FindChild("Clock_Sechand").FindChild("Death").gameObject.SetActive(true);
                    }
                }
                // Triangle grounds start or extend reduced gravity. BreakHand grounds are flagged
                // to break.
                if (_Ground.Type == Ground.TYPE.Triangle)
                {
                    ChangeToLostGravity();
                }else if (_Ground.Type == Ground.TYPE.BreakHand)
                {
                    _Ground.IsReadyBreak = true;
                }
            }
            if (other.gameObject.CompareTag("DeadObj") || other.gameObject.CompareTag("Sewage"))
            {
                Debug.Log("碰到死亡物体");
                ChangeToDeadState();
            }
            // IsPass lets the goal fire only once. The music is muted, control is taken away and
            // idle is forced, which PutState accepts despite IsNotControll.
            if(other.gameObject.CompareTag("End") && !Manager.Instance().IsPass)
            {
                MusicPlayer.Instance.ChangeVolume(0);
                SoundPlayer.Instance().Play(SoundPlayer.SOUND.Win);
                IsNotControll = true;
                PutState(STATE.Idel);
                Manager.Instance().IsPass = true;

            }
            if(other.gameObject.CompareTag("Bound"))
            {
                // Leaving through a bound removes control and forces idle, so later movement
                // requests are ignored.
                IsNotControll = true;
                PutState(STATE.Idel);
            }

        }

        void OnCollisionStay2D(Collision2D other)
        {
            //持续碰撞时执行
            if (other.gameObject.CompareTag("Ground"))
            {
                Ground _Ground = other.gameObject.GetComponent<Ground>();
                // While idle on a LeftRightMove ground, x is pinned to the ground's x minus the
                // offset. For example, ground at 5 and character at 4 give an offset of 1; when
                // the ground moves to 6 the character moves to 5. In any other state the offset is
                // measured again each frame, so the carry resumes from where the character
                // stopped.
                if (fsm.ContainsState(STATE.Idel.ToString()))
                {
                    if (_Ground.MoveType == Ground.MOVE_TYPE.LeftRightMove)
                    {
                        transform.position = new Vector3(_Ground.transform.position.x - _Offset, transform.position.y, transform.position.z);
                    }
                }
                else
                {
                    _Offset = _Ground.transform.position.x - transform.position.x;
                }
            }
        }

        void OnCollisionExit2D(Collision2D other)
        {
            //结束碰撞
            if (other.gameObject.name == "Clock_Hourhand" || other.gameObject.name == "Clock_Minhand")
            {
                // Reverses the contact effect above when the character leaves the hour or minute
                // hand.
                if (other.gameObject.transform.parent.FindChild("Clock_Sechand") != null)
                {
                    other.gameObject.transform.parent.FindChild("Clock_Sechand").FindChild("Death").gameObject.SetActive(false);
                }
            }
        }

        void OnTriggerEnter2D(Collider2D collision)
        {
            if (collision.gameObject.CompareTag("Tool"))
            {
                SoundPlayer.Instance().Play(SoundPlayer.SOUND.Pick);
                collision.gameObject.GetComponent<BaseTool>().Excute();
            }
            if (collision.CompareTag("AirFlow"))
            {
                // Control is removed before the air-flow tool runs. The tool is found on the
                // trigger's parent, not on the trigger itself.
                IsNotControll = true;
                collision.transform.parent.GetComponent<BaseTool>().Excute();
            }
            if (collision.CompareTag("BirdTrigger"))
            {
                collision.transform.parent.GetComponent<Bird>().Show();
            }
            if (collision.CompareTag("DeadObj"))
            {
                SoundPlayer.Instance().Play(SoundPlayer.SOUND.Dead);
                // Zero gravity stops the character falling through the hazard while the death
                // plays.
                transform.GetComponent<Rigidbody2D>().gravityScale = 0;
                ChangeToDeadState();
            }
            if (collision.CompareTag("TargetObj"))
            {
                SoundPlayer.Instance().Play(SoundPlayer.SOUND.Pick);
                collision.gameObject.SetActive(false);
                // A collected target object is hidden and recorded globally.
                GlobalManager.Instance().IsGetTargetObj = true;
            }
            if (collision.CompareTag("Relive"))
            {
                // A checkpoint stores its transform, the current camera position, the character
                // offset and the sewage part's local position on the scene manager.
                Manager.Instance().NearRelivePoint = collision.transform;
                Manager.Instance().CameraPosition = Manager.Instance().GetCamPosition();
                Manager.Instance().DeadPointWaterDropManOffset = Manager.Instance().WaterManOffset;
                Debug.Log("复活点的摄像机位置：" + Manager.Instance().CameraPosition);
                Manager.Instance().SewagePosition = Manager.Instance().Sewage.GetComponent<SewageManager>().SweagePart.localPosition;
            }

        }
    }
}
