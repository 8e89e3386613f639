/*
 * Closes the tutorial: after the optional click sound it hides Manager's tutorial, gives control
 * back to the water man, puts him in Idel and sets the sewage's RaiseDistancePerTime to 0.1.
 */
using UnityEngine;
using com.selredor.salvation.common;

namespace com.selredor.salvation.scene.gamescene.tutorial
{
    /// <summary>
    /// 新手教学关闭按钮
    /// </summary>
    public class CloseBtn : MonoBehaviour
    {
        [Header("当前教学编号:")]
        public string CurrentTutorialID;

        /// <summary>
        /// 关闭教学，交还控制并恢复污水上涨
        /// </summary>
        public void OnClick()
        {
            if (GetComponent<AudioSource>() != null && (bool)GlobalManager.Instance().SaveData["sound"])
            {
                GetComponent<AudioSource>().Play();
            }
            // Every step here goes through Manager.Instance(), so its Tutorial, WaterMan and
            // Sewage must already be assigned.
            Manager.Instance().Tutorial.gameObject.SetActive(false);
            Manager.Instance().WaterMan.GetComponent<WaterdropMan>().IsNotControll = false;
            Manager.Instance().WaterMan.GetComponent<WaterdropMan>().PutState(WaterdropMan.STATE.Idel);
            Manager.Instance().Sewage.GetComponent<SewageManager>().RaiseDistancePerTime = 0.1f;
        }
    }
}
