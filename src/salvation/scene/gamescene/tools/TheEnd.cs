/*
 * Makes the object bob: on Start an iTween move raises its local y by ShakeAmount over ShakeTime
 * seconds and ping-pongs back and forth indefinitely.
 */
using UnityEngine;
using System.Collections;
namespace com.selredor.salvation.scene.gamescene.tools
{
    public class TheEnd : MonoBehaviour
    {
        /// <summary>
        /// 震动幅度
        /// </summary>
        [Header("震动幅度:")]
        public float ShakeAmount = 0.1F;
        /// <summary>
        /// 震动时间
        /// </summary>
        [Header("震动时间:")]
        public float ShakeTime = 0.3F;

        // Use this for initialization
        void Start()
        {
            Shake();
        }

        // Update is called once per frame
        void Update()
        {

        }
        /// <summary>
        /// 震动
        /// </summary>
        private void Shake()
        {
            Hashtable hash = new Hashtable();
            hash.Add("easeType", iTween.EaseType.linear);
            hash.Add("time", ShakeTime);
            hash.Add("loopType", "pingPong");
            hash.Add("islocal", true);
            // The target is computed once from the starting local position, e.g. 0.1 above it with
            // the defaults.
            hash.Add("position", this.transform.localPosition + new Vector3(0, ShakeAmount, 0));
            iTween.MoveTo(this.gameObject, hash);
        }
    }
}
