/*
 * The water man's death: Enter stops the body, marks it dead and out of control, and swaps the
 * body and bubble part for the death part; Excute then polls the death animation and sets
 * IsDeadAnimFinised once it ends.
 */
using UnityEngine;
using com.selredor.salvation.fsm;

namespace com.selredor.salvation.scene.gamescene
{
    /// <summary>
    /// 死亡状态
    /// </summary>
    public class DeadState : IState
    {
        private Rigidbody2D _RigidBody;
        private WaterdropMan _WaterMan;
        private Animator _DeathAnimator;

        /// <summary>
        /// 死亡动画播完是否已通知（每次进入只通知一次）
        /// </summary>
        private bool _IsNotified;

        public DeadState(Rigidbody2D body, WaterdropMan waterMan)
        {
            _RigidBody = body;
            _WaterMan = waterMan;
            // DeathPart must carry an Animator when this state is built.
            _DeathAnimator = waterMan.DeathPart.GetComponent<Animator>();
        }
        public void Enter()
        {
            _IsNotified = false;
            _WaterMan.IsDead = true;
            _WaterMan.IsNotControll = true;
            _RigidBody.velocity = new Vector2(0, 0);
            _WaterMan.Body.gameObject.SetActive(false);
            _WaterMan.PaoPaoPart.gameObject.SetActive(false);
            _WaterMan.DeathPart.gameObject.SetActive(true);
        }

        public void Excute()
        {
            // normalizedTime reaches 1 when one pass of layer 0's current clip is done; the flag
            // stops repeats until the next Enter.
            if (!_IsNotified && _DeathAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1)
            {
                _IsNotified = true;
                _WaterMan.IsDeadAnimFinised = true;
            }
        }

        public void Exit()
        {
        }
    }
}
