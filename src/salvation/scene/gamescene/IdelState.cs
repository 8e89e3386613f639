/*
 * Idle state: Enter sets the body animator's state parameter to 0 and stops sideways motion but
 * keeps vertical velocity, so a falling man keeps falling; Excute and Exit do nothing.
 */
using UnityEngine;
using com.selredor.salvation.fsm;

namespace com.selredor.salvation.scene.gamescene
{
    /// <summary>
    /// 待机状态
    /// </summary>
    public class IdelState : IState
    {
        private Rigidbody2D _RigidBody;
        private WaterdropMan _WaterMan;
        private Animator _Animator;

        public IdelState(Rigidbody2D body, WaterdropMan waterMan)
        {
            _RigidBody = body;
            _WaterMan = waterMan;
            _Animator = waterMan.Body.GetComponent<Animator>();
        }
        public void Enter()
        {
            _Animator.SetInteger("state", 0);
            _RigidBody.velocity = new Vector2(0, _RigidBody.velocity.y);
        }

        public void Excute()
        {
        }

        public void Exit()
        {
        }
    }
}
