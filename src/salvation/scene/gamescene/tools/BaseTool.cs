using UnityEngine;
namespace com.selredor.salvation.scene.gamescene.tools
{
    public abstract class BaseTool : MonoBehaviour
    {
        /// <summary>
        /// 道具名称
        /// </summary>
        [Header("道具名称:")]
        public string Name;
        // Use this for initialization
        void Start()
        {
        }

        // Update is called once per frame
        void Update()
        {
        }

        /// <summary>
        /// 执行道具的功能
        /// </summary>
        public abstract void Excute();

        /// <summary>
        /// 判断物体是否在摄像机内
        /// </summary>
        public bool IsInCamera(Bounds bounds)
        {
            return GeometryUtility.TestPlanesAABB(GeometryUtility.CalculateFrustumPlanes(Camera.main), bounds);
        }

    }

}
