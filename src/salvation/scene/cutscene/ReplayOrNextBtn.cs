/*
 * Click handler for the two end-of-level buttons: it plays the button's own click sound when the
 * saved sound setting is on, then asks the chapter1 Manager to fade out and, when the fade ends,
 * reload the current level or go to the next one.
 */
using com.selredor.salvation.common;
using com.selredor.salvation.scene.cutscene.chapter1;
using UnityEngine;

namespace com.selredor.salvation.scene.cutscene
{
    public class ReplayOrNextBtn: MonoBehaviour
    {
        public enum BTN_TYPE
        {
            Replay = 1,

            GoNext = 2
        }

        public BTN_TYPE BtnType;

        private void Start()
        {
            
        }

        private void Update()
        {
            
        }

        public void OnClick()
        {
            // The save value is cast straight to bool, so the "sound" entry must hold a JSON
            // boolean.
            if (GetComponent<AudioSource>() != null && (bool)GlobalManager.Instance().SaveData["sound"])
            {
                GetComponent<AudioSource>().Play();
            }
            switch (BtnType)
            {
                case BTN_TYPE.Replay:
                    Manager.Instance().FadeOut(false, 0.5f);
                    break;

                case BTN_TYPE.GoNext:
                    Manager.Instance().FadeOut(true, 0.5f);
                    break;

            }
        }

    }
}
