/*
 * Buttons in the review dialog: one opens the review page in the browser, the other dismisses the
 * dialog. Either way the chapter1 Manager is then told the review was shown and fades out to the
 * next level.
 */
using com.selredor.salvation.common;
using com.selredor.salvation.scene.cutscene.chapter1;
using com.selredor.utils;


namespace com.selredor.salvation.scene.cutscene.chapter1
{
    using UnityEngine;

    public class ReviewBtn : MonoBehaviour
    {
        public enum BtnType
        {
            GoReview = 1,

            NoReview = 2
        }

        public BtnType Type;

        private bool _IsReturnBack;

        private bool _IsOpenReview;

        private void Start()
        {
            // Saves Review as true as soon as the button starts, so later runs of level 1_5 skip
            // the dialog in Manager.
            GlobalManager.Instance().SaveData["Review"] = true;
            SaveFileUtil.Instance().Save(GlobalManager.Instance().SaveData);
        }

        private void Update()
        {
            if (_IsReturnBack)
            {
                Manager.Instance().IsShowReview = true;
                Manager.Instance().FadeOut(true, 0.8f);
            }
        }

        public void OnClick()
        {
            string reviewURL = string.Empty;
            

            if (Type == BtnType.GoReview)
            {
                reviewURL = "https://www.taptap.com/app/APP_ID/review";
                Application.OpenURL(reviewURL);
                _IsOpenReview = true;
            }
            else
            {
                _IsReturnBack = true;
               
            }
        }

        /// <summary>
        /// Called with pause false when the app resumes; only after the review page was opened does
        /// this trigger the return.
        /// </summary>
        void OnApplicationPause(bool pause)
        {
            if (!pause)
            {
                if (_IsOpenReview)
                {
                    _IsReturnBack = true;
                }
            }
        }
    }
}
