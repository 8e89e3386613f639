/*
 * When executed, the sun lowers the Sewage object's level by DropDistance, plays the fall sound
 * and destroys its own game object, so it acts once.
 */
using UnityEngine;
namespace com.selredor.salvation.scene.gamescene.tools
{
    /// <summary>
    /// 太阳道具（降低污水）
    /// </summary>
    public class Sun : BaseTool
    {
        /// <summary>
        /// 污水对象
        /// </summary>
        [Header("污水对象:")]
        public Transform Sewage;

        /// <summary>
        /// 污水下降距离
        /// </summary>
        [Header("污水下降距离:")]
        public float DropDistance = 1;

        /// <summary>
        /// 降低污水并消失
        /// </summary>
        public override void Excute()
        {
            // Sewage must carry a SewageManager.
            Sewage.GetComponent<SewageManager>().Drop(DropDistance);
            SoundPlayer.Instance().Play(SoundPlayer.SOUND.SewageFall);
            Destroy(gameObject);
        }
    }

}
