/*
 * Returns the group ID at SelectIndex in GroupList and then moves SelectIndex one step, so
 * repeated runs cycle through the groups. AutoIncrementing wins when both flags are set, and with
 * neither flag the index stays put.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;


namespace Game.Runtime
{
    [TaskCategory("D3")]
    public class SelectBehaviorGroup : Action
    {
        public SharedIntList GroupList;
        public SharedInt SelectIndex = 0;
        public SharedInt returnGroupID = 0;
        /// <summary>
        /// 自动递增
        /// </summary>
        public SharedBool AutoIncrementing = false;
        /// <summary>
        /// 自动递减
        /// </summary>
        public SharedBool AutomaticDecline = false;

        public override void OnAwake()
        {
            base.OnAwake();

        }


        public override void OnReset()
        {
            base.OnReset();

        }

        public override void OnStart()
        {
            base.OnStart();

        }

        public override TaskStatus OnUpdate()
        {
            // An index past the end fails without changing either output.
            if (SelectIndex.Value >= GroupList.Value.Count)
            {
                return TaskStatus.Failure;
            }

            int selectIndex = SelectIndex.Value;
            if (AutoIncrementing.Value)
            {
                selectIndex++;
                if (selectIndex >= GroupList.Value.Count)
                {
                    selectIndex = 0;
                }
            }
            else if (AutomaticDecline.Value)
            {
                selectIndex--;
                if(selectIndex < 0)
                {
                    selectIndex = GroupList.Value.Count - 1;
                }
            }
            // The value read is the one before the step. Example: list [3,7,9], index 2,
            // incrementing: output 9, index 0. Declining from 0: output 3, index 2.
            returnGroupID.Value = GroupList.Value[SelectIndex.Value];
            SelectIndex.Value = selectIndex;

            return TaskStatus.Success;
        }
    }
}
