/*
 * Clock scenery that may spawn a random tool at its Tool anchor when it starts, and that hides its
 * pause effect once the effect's animation has played through.
 */
using com.selredor.salvation.common;
using com.selredor.salvation.scene.gamescene;
using com.selredor.salvation.scene.gamescene.tools;
using UnityEngine;

namespace com.selredor.salvation.scene.gamescene
{
    public class Clock: MonoBehaviour
    {
        [Header("暂停特效")]
        public Transform Stop;

        [Header("道具位置:")]
        public Transform Tool;

        [Header("道具出现概率:")]
        public float Probability;

        void Start()
        {
            GenerateTool();
        }

        void Update()
        {
            if (Stop.gameObject.activeSelf)
            {
                Animator animator = Stop.GetComponent<Animator>();
                // normalizedTime reaches 1 when the current state has played once, so the effect
                // is hidden after a single run.
                if (animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1)
                {
                    Stop.gameObject.SetActive(false);
                }
            }
        }

        private void GenerateTool()
        {
            // Probability is a percentage: the roll lies between 0 and 100, so 25 spawns a tool
            // about once in four starts.
            float value = Random.value * 100;
            if (value < Probability)
            {
                // With int bounds the upper value 2 is excluded, so only Tools[0] and Tools[1] can
                // be picked.
                int toolIndex = Random.Range(0, 2);
                Transform tool = Manager.Instance().Tools[toolIndex];
                if (tool.GetComponent<BaseTool>().Name.Equals("Sun"))
                {
                    tool.GetComponent<Sun>().Sewage = Manager.Instance().Sewage;
                }
                Instantiate(tool, Tool.position, Tool.rotation, transform);
            }            
        }
    }
}
