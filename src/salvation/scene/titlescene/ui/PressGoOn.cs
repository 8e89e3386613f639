/*
 * Continue prompt on the title screen. At start it loops a linear scale tween to (0.9, 0.9, 1) and
 * back over 0.8 seconds, ping-ponging forever. Clicking it starts the title manager's fade-out to
 * chapter select.
 */
using UnityEngine;
using System.Collections;

namespace com.selredor.salvation.scene.titlescene.ui
{


    /// <summary>
    /// 继续字样
    /// </summary>
    public class PressGoOn : MonoBehaviour
    {
        void Start()
        {
            TextScal();
        }

        void Update()
        {

        }
        public void OnClick()
        {
            // The same fade as a touch in the title manager's Update, here triggered by a click.
            Manager.Instance().FadeOut();
        }

        private void TextScal()
        {
            Hashtable _Param = new Hashtable();
            _Param.Add("scale", new Vector3(0.9f, 0.9f, 1));
            _Param.Add("easeType", iTween.EaseType.linear);
            _Param.Add("time",  0.8f);
            _Param.Add("loopType", "pingPong");
            iTween.ScaleTo(gameObject, _Param);
        }

    }

}
