/*
 * Platform piece that can spawn a random tool on start, move back and forth with iTween, shake
 * when hit, and destroy itself after a delay once flagged to break. Only static pieces shake and
 * only moving ones are tweened. Update also hides the shake effect after its animation finishes.
 */
using com.selredor.salvation.scene.gamescene.tools;
using System.Collections;
using UnityEngine;

namespace com.selredor.salvation.scene.gamescene
{
    public class Ground: MonoBehaviour
    {
        public enum MOVE_TYPE
        {
            Static = 0,

            UpDownMove = 1,

            DownUpMove = 2,

            LeftRightMove = 3
        }

        public enum TYPE
        {
            Normal = 1,

            Triangle = 2,

            BreakHand = 3,

            Circle = 4
        }


        [Header("移动类型:")]
        public MOVE_TYPE MoveType;

        [Header("震动幅度:")]
        public float ShakeAmount = 0.03f;

        [Header("震动时间:")]
        public float ShakeTime = 0.5f;

        [Header("震动特效:")]
        public Transform ShakeEffect;

        [Header("地形元素类型:")]
        public TYPE Type = TYPE.Normal;

        [Header("移动距离:")]
        public float MoveDistance = 1.0F;

        [Header("移动时间:")]
        public float MoveTime = 2;

        [Header("断裂延迟时间:")]
        public float BreakDelayTime = 2.0F;

        /// <summary>
        /// Set from outside; once true, Update asks for destruction after BreakDelayTime seconds, 2
        /// by default.
        /// </summary>
        [System.NonSerialized]
        public bool IsReadyBreak;

        [Header("道具位置:")]
        public Transform Tool;

        [Header("道具出现概率:")]
        public float Probability;

        private void Start()
        {
            GenerateTool();
            if (MoveType != MOVE_TYPE.Static)
            {
                Move();
            }
        }

        private void Update()
        {
            if (IsReadyBreak)
            {
                Destroy(gameObject, BreakDelayTime);
            }
            if (ShakeEffect != null && ShakeEffect.gameObject.activeSelf)
            {
                Animator animator = ShakeEffect.GetComponent<Animator>();
                // normalizedTime reaches 1 when the effect's state has played once, so the effect
                // hides after a single run.
                if (animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1)
                {
                    ShakeEffect.gameObject.SetActive(false);
                }
            }
        }        

        public void Shake()
        {
            // Moving pieces return here, so a shake never runs on a piece that Move is tweening.
            if (MoveType != MOVE_TYPE.Static)
            {
                return;
            }
            // Shakes only on the y axis, by ShakeAmount for ShakeTime seconds, e.g. 0.03 units for
            // 0.5 seconds by default.
            iTween.ShakePosition(this.gameObject, new Vector3(0, ShakeAmount, 0), ShakeTime);
        }

        public void ShowShakeEffect()
        {
            if (ShakeEffect != null)
            {
                ShakeEffect.gameObject.SetActive(true);
            }
            
        }

        public void Move()
        {
            Hashtable parameters = new Hashtable();
            parameters.Add("easeType", iTween.EaseType.linear);
            parameters.Add("time", MoveTime);
            parameters.Add("delay", 0.1F);
            // pingPong makes iTween go to the target and back without end, so the piece swings
            // between its start and the offset below.
            parameters.Add("loopType", "pingPong");
            // The target is relative to the start: LeftRight goes along +x, UpDown starts upward
            // and DownUp starts downward, each by MoveDistance.
            if (MoveType == MOVE_TYPE.LeftRightMove)
            {
                parameters.Add("position", transform.position + new Vector3(MoveDistance, 0, 0));
            }
            else if (MoveType == MOVE_TYPE.UpDownMove)
            {
                parameters.Add("position", transform.position + new Vector3(0, MoveDistance, 0));
            }
            else if (MoveType == MOVE_TYPE.DownUpMove)
            {
                parameters.Add("position", transform.position - new Vector3(0, MoveDistance, 0));
            }

            iTween.MoveTo(this.gameObject, parameters);
        }

        private void GenerateTool()
        {
            // Same roll as in Clock: Probability is a percentage, and only the first two Tools
            // entries can be picked.
            float value = Random.value * 100;
            if (value < Probability)
            {
                int toolIndex = Random.Range(0, 2);
                Transform tool = Manager.Instance().Tools[toolIndex];
                if (tool.GetComponent<BaseTool>().Name.Equals("Sun"))
                {
                    // Sewage is set on the Tools entry itself, before Instantiate clones it under
                    // this piece at the Tool anchor.
                    tool.GetComponent<Sun>().Sewage = Manager.Instance().Sewage;
                }
                Instantiate(tool, Tool.position, Tool.rotation, transform);
            }
        }
    }
}
