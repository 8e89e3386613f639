/*
 * Shows the in-level energy as five bar objects read from EnergySystem, refreshed at Start and on
 * each UpdateUI call, and shows the effect or tip for spending energy.
 */
using UnityEngine;
using System.Collections.Generic;
using com.selredor.salvation.common;

namespace com.selredor.salvation.scene.gamescene
{
    /// <summary>
    /// 关卡中的体力UI
    /// </summary>
    public class EnergyUI : MonoBehaviour
    {
        [Header("1-5格体力的图片:")]
        public Transform Energy_1;
        public Transform Energy_2;
        public Transform Energy_3;
        public Transform Energy_4;
        public Transform Energy_5;

        [Header("1-5格体力的使用特效:")]
        public List<Transform> UseEnergyEffect;

        [Header("使用体力提示:")]
        public Transform UseEnergyTip;

        void Start()
        {
            UpdateUI();
        }

        /// <summary>
        /// 刷新体力显示
        /// </summary>
        public void UpdateUI()
        {
            // Each bar is on once energy reaches its number: energy 3 shows bars 1 to 3 and hides
            // 4 and 5, and 0 hides them all.
            int energy = EnergySystem.Instance().Energy;
            Energy_1.gameObject.SetActive(energy >= 1);
            Energy_2.gameObject.SetActive(energy >= 2);
            Energy_3.gameObject.SetActive(energy >= 3);
            Energy_4.gameObject.SetActive(energy >= 4);
            Energy_5.gameObject.SetActive(energy >= 5);
        }

        /// <summary>
        /// 播放刚用掉那格体力的特效
        /// </summary>
        public void ShowUseEnergyAnim()
        {
            // The zero-based index is the current energy, so after energy drops from 3 to 2 this
            // turns on entry 2, the third effect, beside Energy_3.
            UseEnergyEffect[EnergySystem.Instance().Energy].gameObject.SetActive(true);
        }

        /// <summary>
        /// 显示使用体力提示
        /// </summary>
        public void ShowUseEneryTip()
        {
            UseEnergyTip.gameObject.SetActive(true);
        }
    }
}
