/*
 * Head-crush detector on a child of the character. Each frame it tests a small circle at its own
 * position against the constrict layers. If anything overlaps while the parent character stands on
 * ground and is not yet dead, it switches the parent to the dead state.
 */
using UnityEngine;

namespace com.selredor.salvation.scene.gamescene
{
    /// <summary>
    /// 触发死亡脚本
    /// </summary>

    public class WaterManToggle : MonoBehaviour
    {
        [Header("压迫层:")]
        public LayerMask WhatIsConstrict;

        /// 上一级目录
        private Transform _Parent;

        [Header("头部死亡触发点检测半径:")]
        public float k_ConstrictRadius = 0.01f;


        private void Start()
        {
            // The parent is cached once and must carry a WaterdropMan, because Update reads it
            // through GetComponent every frame.
            _Parent = this.transform.parent;
        }

        private void Update()
        {
            Collider2D[] _ConstrictHit = Physics2D.OverlapCircleAll(transform.position, k_ConstrictRadius, WhatIsConstrict);
            // Requiring IsOnGround means overlap kills only when the character is pinned against a
            // surface. The IsDead check stops a new death from being requested on every frame of
            // the overlap.
            if (_ConstrictHit.Length > 0 && _Parent.GetComponent<WaterdropMan>().IsOnGround && !_Parent.GetComponent<WaterdropMan>().IsDead)
            {
                _Parent.GetComponent<WaterdropMan>().ChangeToDeadState();
            }
        }
    }

}
