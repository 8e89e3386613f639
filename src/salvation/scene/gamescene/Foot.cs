/*
 * Ground check for one foot: both methods run a fresh circle overlap of radius k_GroundedRadius at
 * the foot's position against the WhatIsGround layers on every call.
 */
using UnityEngine;

namespace com.selredor.salvation.scene.gamescene
{
    /// <summary>
    /// 脚部着地检测
    /// </summary>
    public class Foot : MonoBehaviour
    {
        [Header("地面层:")]
        public LayerMask WhatIsGround;

        [Header("脚部着地检测半径:")]
        public float k_GroundedRadius = 0.2f;

        /// <summary>
        /// 是否站在地面上
        /// </summary>
        public bool OnGround()
        {
            Collider2D[] _GroundHit = Physics2D.OverlapCircleAll(transform.position, k_GroundedRadius, WhatIsGround);
            return _GroundHit.Length > 0;
        }

        /// <summary>
        /// 获取脚下的地面，没有则返回null
        /// </summary>
        public Transform GetGround()
        {
            // When several colliders overlap, the first in the returned array is taken; none gives
            // null.
            Collider2D[] _GroundHit = Physics2D.OverlapCircleAll(transform.position, k_GroundedRadius, WhatIsGround);
            if (_GroundHit.Length > 0)
            {
                return _GroundHit[0].transform;
            }
            return null;
        }
    }
}
