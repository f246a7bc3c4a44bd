/*
 * Checks a skill's result list for damage results and fires "Hurt" on the target entity's logic
 * when any of them concern that entity, or any entity at all when IsPalyAll is set. It fails only
 * when the target did not exist at start, and otherwise succeeds whether or not anything was
 * fired.
 */
using System.Collections.Generic;
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;


namespace Game.Runtime
{
    public class SkillRetultAction : Action
    {
        public SharedInt tagertEntityID;
        public ShareSkillResultList SkillResultList;

        public SharedBool IsPalyAll = false;

        UnityGameFramework.Runtime.Entity entity;

        public override void OnAwake()
        {
            base.OnAwake();
        }

        public override void OnEnd()
        {
            base.OnEnd();

        }

        public override void OnStart()
        {
            base.OnStart();
            entity = null;
            // Looked up once at start; OnUpdate fails when this leaves entity null.
            if (ClientApp.Entity.HasEntity(tagertEntityID.Value))
            {
                entity = ClientApp.Entity.GetEntity(tagertEntityID.Value);
            }

        }


        public override TaskStatus OnUpdate()
        {

            if (entity == null)
            {
                return TaskStatus.Failure;
            }

            // Only the count of this list is used, and "Hurt" is fired at most once per update,
            // however many damage results match.
            List<BaseSkillResult> hurt_list = new List<BaseSkillResult>();
            for (int i = 0; i < SkillResultList.Value.Count; i++)
            {
                BaseSkillResult result_obj = SkillResultList.Value[i];

                if ((SkillResultType)result_obj.resultType == SkillResultType.DamageResult)
                {
                    // A result matches when its pid equals the target entity's Id.
                    if (IsPalyAll.Value || result_obj.pid == entity.Id)
                    {
                        hurt_list.Add(result_obj.asDamage);
                    }
                }
            }

            if (hurt_list.Count > 0)
            {
                EntityLogic logic = entity.Logic as EntityLogic;
                if (logic != null)
                {
                    logic.FireEvent("Hurt", new object());
                }
            }

            return TaskStatus.Success;
        }
    }
}
