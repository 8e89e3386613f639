/*
 * Fades a sprite or a UI Text in or out with iTween value tweens and reports the end through a
 * stored callback. Show activates the object if needed and tweens alpha from 0 to 1; Hide tweens
 * from 1 to 0. Both run over ShowTime after Delay with ease-in-quad. Each tween step calls
 * SetAlpha, and the finish calls OnActionComplete, which invokes the callback from the latest Show
 * or Hide.
 */
using UnityEngine;
using System.Collections;

namespace com.selredor.salvation.scene.titlemoviescene
{


    public class Action : MonoBehaviour
    {
        /// <summary>
        /// 动作完成时走的委托
        /// </summary>
        public delegate void ActionCompleteDelegate();

        /// 委托实例
        private ActionCompleteDelegate _Callback;

        /// 显示时间，动作完成后到下一个显示时要事件
        [Header("显示时间：")]
        public float ShowTime;

        /// 延迟时间
        [Header("延迟时间：")]
        public float Delay;

        void Start()
        {

        }

        void Update()
        {

        }

        /// <summary>
        /// 设置透明度
        /// </summary>
        /// <param name="alpha"></param>
        public void SetAlpha(float alpha)
        {
            // A SpriteRenderer takes priority. Without one the object must carry a UI Text. Only
            // alpha changes; the red, green and blue values are kept.
            if (GetComponent<SpriteRenderer>() == null)
            {
                Color _TextColor = GetComponent<UnityEngine.UI.Text>().color;
                GetComponent<UnityEngine.UI.Text>().color = new Color(_TextColor.r, _TextColor.g, _TextColor.b, alpha);
            }
            else {
                Color _SpriteColor = GetComponent<SpriteRenderer>().color;
                GetComponent<SpriteRenderer>().color = new Color(_SpriteColor.r, _SpriteColor.g, _SpriteColor.b, alpha);
            }
            
        }

        /// <summary>
        /// 显示动作
        /// </summary>
        public void Show(ActionCompleteDelegate callback)
        {
            // Each call overwrites the stored callback. If a Hide starts before a Show finishes,
            // both completions invoke the Hide's callback.
            _Callback = callback;
            if (!gameObject.activeSelf)
            {
                // An inactive object is switched on first, so it starts fully transparent at alpha
                // 0.
                gameObject.SetActive(true);
            }
            Hashtable _Param = new Hashtable();
            _Param.Add("from", 0.0f);
            _Param.Add("to", 1.0f);
            _Param.Add("time", ShowTime);
            _Param.Add("delay", Delay);
            _Param.Add("onupdate", "SetAlpha");
            _Param.Add("oncomplete", "OnActionComplete");
            _Param.Add("oncompletetarget", gameObject);
            _Param.Add("easeType", iTween.EaseType.easeInQuad);
            iTween.ValueTo(gameObject, _Param);
        }

        /// <summary>
        /// 隐藏动作
        /// </summary>
        public void Hide(ActionCompleteDelegate callback)
        {
            _Callback = callback;
            Hashtable _Param = new Hashtable();
            _Param.Add("from", 1.0f);
            _Param.Add("to", 0.0f);
            _Param.Add("time", ShowTime);
            _Param.Add("delay", Delay);
            _Param.Add("onupdate", "SetAlpha");
            _Param.Add("oncomplete", "OnActionComplete");
            _Param.Add("oncompletetarget", gameObject);
            _Param.Add("easeType", iTween.EaseType.easeInQuad);
            iTween.ValueTo(gameObject, _Param);
        }

        /// <summary>
        /// 动作执行完毕的委托调用实例方法
        /// </summary>
        private void OnActionComplete()
        {
            // Called by name through the tween's oncomplete setting, once per finished Show or
            // Hide.
            _Callback();
        }


    }


}
