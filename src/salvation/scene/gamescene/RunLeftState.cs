/*
 * Run-left state. Entry sets the animator's "state" parameter to 1. Each execute call sets
 * horizontal velocity to the negative run speed and keeps the current vertical velocity, so falls
 * and jumps carry on while running.
 */
using UnityEngine;
using com.selredor.salvation.fsm;

namespace com.selredor.salvation.scene.gamescene
{
    /// <summary>
    /// 向左跑状态
    /// </summary>
    public class RunLeftState : IState
    {
        private Rigidbody2D _RigidBody;
        private WaterdropMan _WaterMan;
        private Animator _Animator;

        public RunLeftState(Rigidbody2D body,WaterdropMan waterMan)
        {
            _RigidBody = body;
            _WaterMan = waterMan;
            _Animator = waterMan.Body.GetComponent<Animator>();
        }
        public void Enter()
        {
            _Animator.SetInteger("state", 1);
        }

        public void Excute()
        {
            // For example, RunSpeed 2 with a vertical velocity of -3 gives a velocity of (-2, -3),
            // set again on every Act of the machine.
            _RigidBody.velocity = new Vector2(-1*_WaterMan.RunSpeed, _RigidBody.velocity.y);
        }

        public void Exit()
        {
        }
    }
}
