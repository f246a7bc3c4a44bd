/*
 * Gives a list of entities one turn each, in order, and repeats full passes (bouts) until a bout
 * limit is reached. OnStart gathers the IDs once, from entity groups with duplicates removed or
 * from a fixed list, and picks the first unit. NextTarget writes the current unit to
 * returnEntityID and sends "RoundStart" with its index, or "BoutCompelte" with the bout count when
 * a pass ends. The tree advances by sending "RoundCompelte", optionally after DeleyNextRound
 * seconds. OnUpdate also advances on its own when the current unit is gone or inactive, and
 * returns Success once isComplete is set.
 */
using System.Collections.Generic;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace Game.Runtime
{
    [TaskCategory("D3")]
    public class Round : Action
    {
        public SharedBool IsGroup = false;

        public SharedStringList RoundEntityGroups;

        public SharedIntList RoundEntityIDList;

        /// <summary>
        /// Seconds between a completed turn and the next one; 0 advances at once, and 1.5 becomes a
        /// 1500 ms timer.
        /// </summary>
        public SharedFloat DeleyNextRound = 0;

        /// <summary>
        /// Output: ID of the unit whose turn it is, or -1 between turns while a delay runs.
        /// </summary>
        public SharedInt returnEntityID;

        /// <summary>
        /// Bout counter, raised at the end of each pass only while it is not negative; a negative
        /// start value stays as it is.
        /// </summary>
        public SharedInt retrunBout;

        public SharedInt MaxBount;

        /// <summary>
        /// Position in entityIDList of the next unit to take a turn.
        /// </summary>
        private int index;

        List<int> entityIDList = new List<int>();

        bool isComplete;

        int nextRoundTimer;

        public override void OnAwake()
        {
            base.OnAwake();

        }

        public override void OnStart()
        {
            base.OnStart();
            index = 0;
            isComplete = false;
            entityIDList.Clear();
            // Registered on each start and removed in OnEnd, OnReset and OnBehaviorComplete.
            Owner.RegisterEvent<object>("RoundCompelte", RoundComplete);
            if (IsGroup.Value)
            {
                for (int i = 0; i < RoundEntityGroups.Value.Count; i++)
                {
                    string group = RoundEntityGroups.Value[i];
                    if (ClientApp.Entity.HasEntityGroup(group))
                    {
                        GameFramework.Entity.IEntity[] commanders = ClientApp.Entity.GetGroupEntitys(group);
                        for (int j = 0; j < commanders.Length; j++)
                        {
                            // The Contains check gives a unit that is in several groups only one
                            // turn per pass. Groups that do not exist are skipped.
                            if (!entityIDList.Contains(commanders[j].Id))
                            {
                                entityIDList.Add(commanders[j].Id);
                            }
                        }
                    }
                }
            }
            else
            {
                // A fixed list is copied as given, so a repeated ID gets repeated turns.
                for (int i = 0; i < RoundEntityIDList.Value.Count; i++)
                {
                    entityIDList.Add(RoundEntityIDList.Value[i]);
                }
            }

            NextTarget();
        }

        private void RoundComplete(object o)
        {
            if (DeleyNextRound.Value == 0)
            {
                // Cleared before choosing again, so OnUpdate does not test the unit that just
                // finished.
                returnEntityID.Value = -1;
                NextTarget();
            }
            else
            {
                // The timer ID is kept so that OnEnd and OnReset can delete it; the isComplete
                // check drops a callback that fires after the rounds ended.
                nextRoundTimer = ClientApp.Timer.Add((int)(DeleyNextRound.Value * 1000), 0, id =>
                {
                    returnEntityID.Value = -1;
                    if (isComplete) return false;
                    NextTarget();
                    return false;
                });
            }
        }

        private void NextTarget()
        {

            // Example: list [5,8], retrunBout 0, MaxBount 2. The turns go 5, 8, then bout 1 and
            // "BoutCompelte"(1), then 5, 8 again, then bout 2, which reaches the limit and sets
            // isComplete.
            if (index >= entityIDList.Count)
            {
                if (retrunBout.Value >= 0)
                {
                    retrunBout.Value++;
                }
                Owner.SendEvent<object>("BoutCompelte", retrunBout.Value);
                index = 0;
                // An empty list ends here after one bout event, before it is indexed below.
                if (retrunBout.Value >= MaxBount.Value || entityIDList.Count == 0)
                {
                    isComplete = true;
                    return;
                }
            }
            Debug.Log("index: " + index);
            int entityId = entityIDList[index];
            // Sent before the index advances, and also for units that are then skipped because
            // they no longer exist.
            Owner.SendEvent<object>("RoundStart", index);
            index++;
            // Units that no longer exist are skipped by recursion; the index still advances so a
            // pass ends. An empty list ends the rounds above.
            if (!ClientApp.Entity.HasEntity(entityId))
            {
                NextTarget();
            }
            else
            {
                returnEntityID.Value = entityId;
            }
        }

        public override void OnBehaviorComplete()
        {
            Owner.UnregisterEvent<object>("RoundCompelte", RoundComplete);
        }

        public override void OnReset()
        {
            base.OnReset();
            index = 0;
            entityIDList.Clear();
            isComplete = false;
            ClientApp.Timer.Delete(nextRoundTimer);
            Owner.UnregisterEvent<object>("RoundCompelte", RoundComplete);
        }

        public override void OnEnd()
        {
            base.OnEnd();
            index = 0;
            entityIDList.Clear();
            isComplete = false;
            ClientApp.Timer.Delete(nextRoundTimer);
            Owner.UnregisterEvent<object>("RoundCompelte", RoundComplete);
        }

        public override TaskStatus OnUpdate()
        {
            if (isComplete)
            {
                return TaskStatus.Success;
            }
            // Advances without any delay when the current unit has been removed, the same as for a
            // missing unit in NextTarget.
            if (returnEntityID.Value != -1 && !ClientApp.Entity.HasEntity(returnEntityID.Value))
            {
                NextTarget();
            }
            else if (returnEntityID.Value != -1)
            {
                UnityGameFramework.Runtime.Entity entity = ClientApp.Entity.GetEntity(returnEntityID.Value);
                GameObject go = entity.Handle as GameObject;
                // A unit still registered but inactive in the hierarchy also loses its turn.
                if (!go.activeInHierarchy)
                {
                    NextTarget();
                }
            }

            return TaskStatus.Running;
        }
    }
}
