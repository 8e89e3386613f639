/*
 * Jump state for the character's state machine. Entering it sets the animator's "state" parameter
 * to 2. If the character is grounded or still has a second jump, entering also replaces the
 * vertical velocity with the character's jump velocity and keeps the horizontal speed. Execute and
 * exit do nothing.
 */
using UnityEngine;
using com.selredor.salvation.fsm;

namespace com.selredor.salvation.scene.gamescene
{
    /// <summary>
    /// 跳跃状态
    /// </summary>
    public class JumpState : IState
    {
        private Rigidbody2D _RigidBody;
        private WaterdropMan _WaterMan;
        private Animator _Animator;

        public JumpState(Rigidbody2D body, WaterdropMan waterMan)
        {
            _RigidBody = body;
            _WaterMan = waterMan;
            // The animator is read from the Body child, not from the object that holds the
            // rigidbody.
            _Animator = waterMan.Body.GetComponent<Animator>();
        }
        public void Enter()
        {
            _Animator.SetInteger("state", 2);
            // CanSecondJump is cleared before the velocity is applied, so an entry in mid-air can
            // lift the character only once until a Circle ground sets it again.
            if (_WaterMan.IsOnGround || _WaterMan.CanSecondJump)
            {
                _WaterMan.CanSecondJump = false;
                _RigidBody.velocity = new Vector2(_RigidBody.velocity.x, _WaterMan.JumpVelocity);
            }
        }

        public void Excute()
        {
        }

        public void Exit()
        {
        }
    }
}
