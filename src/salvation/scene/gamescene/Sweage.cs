using UnityEngine;
namespace com.selredor.salvation.scene.gamescene
{
    public class Sweage : MonoBehaviour
    {

        /// <summary>
        /// 污水管理者
        /// </summary>
        [Header("污水管理器:")]
        public Transform Manager;

        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }
    }

}
