/*
 * Picks from TagetIDList the entity nearest to this task's transform, or the farthest one when
 * IsMaxOrMin is true, and writes its ID to returnTagetID. Entities that are missing, or whose
 * handle is not a GameObject, are skipped. It returns Success if any entity was measured, and
 * otherwise Failure with the output unchanged.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

using UnityEngine;

namespace Game.Runtime
{
    [TaskCategory("D3")]
    public class SelectDistance : Conditional
    {

        public SharedInt returnTagetID = -1;

        public SharedIntList TagetIDList;
        /// <summary>
        /// true 为最大值 false 为最小值
        /// </summary>
        public SharedBool IsMaxOrMin;
        public override void OnAwake()
        {
            base.OnAwake();
        }

        public override void OnEnd()
        {
            base.OnEnd();
        }

        public override void OnReset()
        {
            base.OnReset();
            // Clears the shared list object itself, which every task bound to that variable sees.
            TagetIDList.Value.Clear();
            returnTagetID = -1;
        }

        public override void OnStart()
        {
            base.OnStart();
        }

        public override TaskStatus OnUpdate()
        {
            // -1 marks that nothing has been measured yet; real distances are never negative, so
            // it cannot clash. On a tie the earlier entry is kept. Example: A is 3 units away and
            // B is 5 units away, so the minimum picks A and the maximum picks B.
            float target_dis = -1;
            int selectedID = -1;
            for (int i = 0; i < TagetIDList.Value.Count; i++)
            {
                int targetID = TagetIDList.Value[i];

                UnityGameFramework.Runtime.Entity entity = ClientApp.Entity.GetEntity(targetID);

                if (entity != null)
                {
                    GameObject target = entity.Handle as GameObject;
                    if (target != null)
                    {
                        float dis = Vector3.Distance(transform.position, target.transform.position);
                        if (target_dis == -1)
                        {
                            target_dis = dis;
                            selectedID = targetID;
                        }
                        else
                        {

                            if (IsMaxOrMin.Value)
                            {
                                if (dis > target_dis)
                                {
                                    target_dis = dis;
                                    selectedID = targetID;
                                }
                            }
                            else
                            {
                                if (dis < target_dis)
                                {
                                    target_dis = dis;
                                    selectedID = targetID;
                                }
                            }
                        }
                    }
                }

            }


            if (selectedID != -1)
            {
                returnTagetID.Value = selectedID;
                return TaskStatus.Success;

            }

            return TaskStatus.Failure;
        }
    }
}
