/*
 * A behaviour-tree action that shows every entity described in EntityList and succeeds once each
 * one has either appeared or failed to. OnStart subscribes to the show success and failure events,
 * starts showing each entity and records its id in waitShowEntityIDList. The two handlers strike
 * ids off that list, and successes are also appended to returnEntityIDList in arrival order.
 * OnUpdate returns Running until the list is empty, then unsubscribes and reports Success, even if
 * some or all entities failed.
 */
using System.Collections.Generic;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using GameFramework.Entity;
using UnityEngine;
using UnityGameFramework.Runtime;

namespace Game.Runtime
{
    [TaskCategory("D3")]
    public class CreateEntity : Action
    {
        /// <summary>
        /// Ids still being shown; emptied by the event handlers and cleared in OnEnd.
        /// </summary>
        private List<int> waitShowEntityIDList = new List<int>();
        public SharedEntityDataList EntityList;
        public SharedIntList returnEntityIDList;
        
        public override void OnAwake()
        {
            base.OnAwake();
            UnityEngine.Debug.Log("Name: " + gameObject.name);
        }
        
        /// <summary>
        /// Removes the first matching id only and reports whether it was found, so events for
        /// entities this task did not start leave the results alone.
        /// </summary>
        bool RemoveWaitShowEntityIDListID(int id)
        {
            for (int i = 0; i<waitShowEntityIDList.Count; i++)
            {
                if (waitShowEntityIDList[i] == id)
                {
                    waitShowEntityIDList.RemoveAt(i);
                    return true;
                }
            }
            return false;
        }
        
        void OnShowEntitySuccess(object sender, GameFramework.Event.GameEventArgs e)
        {
		    ShowEntitySuccessEventArgs ne = e as ShowEntitySuccessEventArgs;
		    if (ne == null)
		    	return;
            // Events for any entity reach here; only the ids this task waits for are recorded.
            if (this.RemoveWaitShowEntityIDListID(ne.Entity.Id))
                returnEntityIDList.Value.Add(ne.Entity.Id);
	    }
        
        void OnShowEntityFailure(object sender, GameFramework.Event.GameEventArgs e)
        {
            ShowEntityFailureEventArgs ne = e as ShowEntityFailureEventArgs;
            if (ne == null)
		    	return;
            // A failed id is only struck off, so it never appears in returnEntityIDList.
            this.RemoveWaitShowEntityIDListID(ne.EntityId);
		}
        
        public override void OnStart()
        {
            base.OnStart();
            // Results from the previous run are dropped before new entities are shown.
            returnEntityIDList.Value.Clear();
            // Checking before Subscribe keeps the handler from being registered twice when OnStart
            // runs again without OnEnd.
            if (!ClientApp.Event.Check(ShowEntitySuccessEventArgs.EventId, OnShowEntitySuccess))
            {
                ClientApp.Event.Subscribe(ShowEntitySuccessEventArgs.EventId, OnShowEntitySuccess);
            }

            if (!ClientApp.Event.Check(ShowEntityFailureEventArgs.EventId, OnShowEntityFailure))
            {
                ClientApp.Event.Subscribe(ShowEntityFailureEventArgs.EventId, OnShowEntityFailure);
            }
              
            for (int i = 0; i< EntityList.Value.Count; i++)
            {               
                EntityData  data = EntityList.Value[i];
                int entityID = 0;
                // An id of 0 lets the framework pick the id, which ShowEntity returns; any other
                // id is used as given, with EntityLogic as the logic type.
                if (data.id == 0)
                {
                    entityID = ClientApp.Entity.ShowEntity(data.AssetName, data.GroupName, new EntityLuaData(data.fn, data.UserData));
                }
                else
                {
                    entityID = data.id;
                    ClientApp.Entity.ShowEntity<EntityLogic>(data.id, data.AssetName, data.GroupName, new EntityLuaData(data.fn, data.UserData));
                }
                waitShowEntityIDList.Add(entityID);
            }
        }
        
        public override TaskStatus OnUpdate()
        {
            
            // An empty EntityList gives Success on the first update.
            if (waitShowEntityIDList.Count == 0)
            {
                ClientApp.Event.Unsubscribe(ShowEntitySuccessEventArgs.EventId, OnShowEntitySuccess); 
                ClientApp.Event.Unsubscribe(ShowEntityFailureEventArgs.EventId, OnShowEntityFailure);    
                return TaskStatus.Success;
            }
            else
            {
                return TaskStatus.Running;
            }
        }
        
        public override void OnEnd()
        {
            base.OnEnd();
            // The input list is emptied on end, so the next run needs it filled again; ids still
            // awaited by an aborted run are dropped.
            EntityList.Value.Clear();
            waitShowEntityIDList.Clear();
            if (ClientApp.Event.Check(ShowEntitySuccessEventArgs.EventId, OnShowEntitySuccess)) 
            {
                ClientApp.Event.Unsubscribe(ShowEntitySuccessEventArgs.EventId, OnShowEntitySuccess);
            }

            if (ClientApp.Event.Check(ShowEntityFailureEventArgs.EventId, OnShowEntityFailure)) 
            {
                ClientApp.Event.Unsubscribe(ShowEntityFailureEventArgs.EventId, OnShowEntityFailure);
            }
        }
        
        /// <summary>
        /// Clears both shared lists and the subscriptions, but not waitShowEntityIDList.
        /// </summary>
        public override void OnReset()
        {
            base.OnReset();
            EntityList.Value.Clear();
            returnEntityIDList.Value.Clear();
            if (ClientApp.Event.Check(ShowEntitySuccessEventArgs.EventId, OnShowEntitySuccess)) 
            {
                ClientApp.Event.Unsubscribe(ShowEntitySuccessEventArgs.EventId, OnShowEntitySuccess);
            }
            
            if (ClientApp.Event.Check(ShowEntityFailureEventArgs.EventId, OnShowEntityFailure)) 
            {
                ClientApp.Event.Unsubscribe(ShowEntityFailureEventArgs.EventId, OnShowEntityFailure);
            }
        }
    }
}
