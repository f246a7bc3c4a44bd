/*
 * A behaviour-tree action that spawns an empty effect entity and runs a second behaviour tree on
 * it, chosen by Type. OnStart subscribes to the show events and requests the entity, keeping its
 * id in LauncherID. When the success event for that id arrives, the entity is placed at CastPoint
 * and gets a new BehaviorTree built from the preloaded asset for Type; the tree receives the
 * matching Parameters and is started. OnUpdate turns the IsComplete and IsError flags into Success
 * or Failure, and OnEnd or OnReset clear the flags and the subscriptions.
 */
using System.Collections.Generic;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
using UnityGameFramework.Runtime;
using GameFramework.Event;

namespace Game.Runtime
{
    [TaskCategory("D3")]
    public class Launcher : Action
    {       
        //类型
        public SharedString Type;
        public SharedGameObject CastPoint;
        private bool IsComplete = false;
        private bool IsError = false;
        /// <summary>
        /// Id of the entity requested in OnStart, used to ignore show events for other entities;
        /// reset to -1 by OnEnd and OnReset.
        /// </summary>
        private int LauncherID = -1;
        public SharedNamedVariable[] Parameters;


        public override void OnAwake()
        {
            base.OnAwake();
        }
        
        public override void OnEnd()
        {
            base.OnEnd();
            IsError = false;
            IsComplete = false;
            LauncherID = -1;

            if (ClientApp.Event.Check(ShowEntitySuccessEventArgs.EventId, OnShowEntitySuccess)) 
            {
                ClientApp.Event.Unsubscribe(ShowEntitySuccessEventArgs.EventId, OnShowEntitySuccess);
            }
            
            if (ClientApp.Event.Check(ShowEntityFailureEventArgs.EventId, OnShowEntityFailure)) 
            {
                ClientApp.Event.Unsubscribe(ShowEntityFailureEventArgs.EventId, OnShowEntityFailure);
            }
        }
        
        public override void OnReset()
        {
            base.OnReset();
            IsError = false;
            IsComplete = false;
            LauncherID = -1;
            if (ClientApp.Event.Check(ShowEntitySuccessEventArgs.EventId, OnShowEntitySuccess)) 
            {
                ClientApp.Event.Unsubscribe(ShowEntitySuccessEventArgs.EventId, OnShowEntitySuccess);
            }
            
            if (ClientApp.Event.Check(ShowEntityFailureEventArgs.EventId, OnShowEntityFailure)) 
            {
                ClientApp.Event.Unsubscribe(ShowEntityFailureEventArgs.EventId, OnShowEntityFailure);
            }
        }
        
        public override void OnStart()
        {
            base.OnStart();
            
            if (!ClientApp.Event.Check(ShowEntitySuccessEventArgs.EventId, OnShowEntitySuccess))
            {
                ClientApp.Event.Subscribe(ShowEntitySuccessEventArgs.EventId, OnShowEntitySuccess);
            }

            if (!ClientApp.Event.Check(ShowEntityFailureEventArgs.EventId, OnShowEntityFailure))
            {
                ClientApp.Event.Subscribe(ShowEntityFailureEventArgs.EventId, OnShowEntityFailure);
            }
            
            // An unset CastPoint falls back to this task's own object, and the shared variable
            // keeps that value for later runs.
            if (CastPoint.Value == null)
            {
                CastPoint.Value = gameObject;
            }
            
            LauncherID = ClientApp.Entity.ShowEmptyEntity(AssetUtility.GetEffectPath("fx_empty"), "Effect", null);
           
        }
               
        void OnShowEntitySuccess(object sender, GameFramework.Event.GameEventArgs e)
        {
		    ShowEntitySuccessEventArgs ne = e as ShowEntitySuccessEventArgs;
		    if (ne == null)
		    	return;
            if (ne.Entity.Id != LauncherID)
                return;
            // Copies the cast point's world position but its local rotation, which is relative to
            // its parent.
            ne.Entity.transform.position = CastPoint.Value.transform.position;
            ne.Entity.transform.localEulerAngles = CastPoint.Value.transform.localEulerAngles;
			GameObject go = ne.Entity.gameObject;
            BehaviorTree tree = go.AddComponent<BehaviorTree>();
            // Auto-start is off so the tree starts only at EnableBehavior, after its behaviour and
            // variables are set.
            tree.StartWhenEnabled = false;
            tree.BehaviorName = this.Type.Value;
            tree.ExternalBehavior = ClientApp.PreLoad.GetAsset(AssetUtility.GetBehaviorPath(this.Type.Value)) as ExternalBehavior; 
            tree.Group = 1;
            List<SharedVariable> vars = tree.GetAllVariables();
            for (int i=0; i < Parameters.Length; i++)
            {
                SharedNamedVariable param = Parameters[i];
                // Parameters whose names the loaded tree does not declare are skipped.
                var value = tree.GetVariable(Parameters[i].Value.name);
                if (value != null)
                {                    
                    tree.SetVariableValue(param.Value.name, param.Value.value);
                }
            }
            tree.EnableBehavior();
            // IsComplete is set even if the asset lookup returned no ExternalBehavior, since the
            // as cast then yields null.
            IsComplete = true;
        }
        
        void OnShowEntityFailure(object sender, GameFramework.Event.GameEventArgs e)
        {
            ShowEntityFailureEventArgs ne = e as ShowEntityFailureEventArgs;
            if (ne == null)
		    	return;
            if (ne.EntityId != LauncherID)
                return;
            IsError = true;
		}
		
		/// <summary>
		/// Success wins if both flags were set; until either event arrives the task stays Running.
		/// </summary>
		public override TaskStatus OnUpdate()
        {
            if (IsComplete)
                return TaskStatus.Success;
            if (IsError)
                return TaskStatus.Failure;
            return TaskStatus.Running;
        }
    }
}
