/*
 * Entity logic that lets an entity request child entities, attach them to itself once they finish
 * loading, and return to its initial state when hidden. OnInit snapshots the layer of every
 * descendant plus the scale and rotation; OnShow subscribes to show-success events, AttachEntity
 * queues requested IDs, and OnShowEntitySuccess attaches the matching arrivals. OnHide
 * unsubscribes, hides children still waiting, reparents under the group helper and restores the
 * snapshot.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityGameFramework.Runtime;


namespace Game.Runtime
{
    public class DefaultEntityLogic : UnityGameFramework.Runtime.EntityLogic
	{
		Vector3 InitScale;

		Quaternion InitRotation;


		//记录原始层级字典{Transform,layer}
		Dictionary<Transform, int> m_OriginalLayerDic = new Dictionary<Transform, int>();
		/// <summary>
		/// IDs requested through AttachEntity whose show-success event has not arrived yet; an ID
		/// leaves the list when its event is handled or when this entity is hidden.
		/// </summary>
		List<int> WaitEntitysID = new List<int>();
		protected override void OnAttachTo(UnityGameFramework.Runtime.EntityLogic parentEntity, Transform parentTransform, object userData)
		{
			base.OnAttachTo(parentEntity, parentTransform, userData);
			return;
		}


		protected override void OnDetached(UnityGameFramework.Runtime.EntityLogic childEntity, object userData)
		{
			base.OnDetached(childEntity, userData);
		}


		protected override void OnDetachFrom(UnityGameFramework.Runtime.EntityLogic parentEntity, object userData)
		{
			base.OnDetachFrom(parentEntity, userData);
		}


		protected override void OnHide(object userData)
		{
			// Uses Unity's overloaded equality, which is true once the component has been
			// destroyed.
			if (this == null)
				return;
			ClientApp.Event.Unsubscribe(ShowEntitySuccessEventArgs.EventId, OnShowEntitySuccess);
			// The subscription is already gone at this point, so children still loading could no
			// longer be attached and are hidden instead.
			for (int index = 0; index < WaitEntitysID.Count; index++)
			{
				ClientApp.Entity.SafeHideEntity(WaitEntitysID[index]);
			}
			WaitEntitysID.Clear();
			if (Entity.EntityGroup != null)
			{
				EntityGroupHelperBase entityGroupHelper = Entity.EntityGroup.Helper as EntityGroupHelperBase;
				transform.SetParent(entityGroupHelper.transform);
			}
			base.OnHide(userData);

			foreach (var lay in m_OriginalLayerDic)
			{
				lay.Key.gameObject.layer = lay.Value;
			}
			// Parks the object far from the scene; scale and rotation go back to the OnInit
			// values, while position is not restored.
			transform.position = new Vector3(-99999f, -99999f, -99999f);
			transform.localScale = InitScale;
			transform.rotation = InitRotation;
		}
		protected override void OnInit(object userData)
		{
			base.OnInit(userData);
			// Passing true includes inactive descendants, and the result also contains this
			// object's own transform; the ContainsKey checks keep a repeated OnInit from adding a
			// key twice.
			Transform[] transforms = gameObject.GetComponentsInChildren<Transform>(true);
			foreach (var  v in transforms)
			{
				if (!m_OriginalLayerDic.ContainsKey(v))
				{
					m_OriginalLayerDic.Add(v, v.gameObject.layer);
				}
			}
			if (m_OriginalLayerDic.ContainsKey(transform) == false)
			{
				m_OriginalLayerDic.Add(transform, gameObject.layer);
			}

			InitScale = this.transform.localScale;
			InitRotation= this.transform.rotation;
		}


		protected override void OnShow(object userData)
		{
			base.OnShow(userData);
			ClientApp.Event.Subscribe(ShowEntitySuccessEventArgs.EventId, OnShowEntitySuccess);
		}


		protected override void OnUpdate(float elapseSeconds, float realElapseSeconds)
		{
			base.OnUpdate(elapseSeconds, realElapseSeconds);
		}


		public int AttachEntity(string EffectAssetName, string group, string childName)
		{
			// The child name goes into the user data array at index 0, which OnShowEntitySuccess
			// reads as the attach point; the ID is queued before loading completes.
			int ID= EntityExtension.ShowEmptyEntity(ClientApp.Entity, EffectAssetName, group, new object[] { childName });
			WaitEntitysID.Add(ID);
			return ID;
		}


		public int AttachEntity(string EffectAssetName,  string group, string childName,int Layer)
		{
			// A second array element carries the layer index; OnShowEntitySuccess applies it only
			// when the array has exactly two elements.
			int ID = EntityExtension.ShowEmptyEntity(ClientApp.Entity, EffectAssetName, group, new object[] { childName, Layer });
			WaitEntitysID.Add(ID);
			return ID;
		}


		protected override void OnAttached(UnityGameFramework.Runtime.EntityLogic childEntity, Transform parentTransform, object userData)
		{
			base.OnAttached(childEntity, parentTransform, userData);
		}

		/// <summary>
		/// Every show-success event reaches this handler, so IDs not in WaitEntitysID, including
		/// entities shown by other code, are ignored.
		/// </summary>
		private void OnShowEntitySuccess(object sender, GameFramework.Event.GameEventArgs e)
		{
			ShowEntitySuccessEventArgs ne = e as ShowEntitySuccessEventArgs;
			if (ne == null)
				return;

			if (!WaitEntitysID.Contains(ne.Entity.Id))
				return;
			WaitEntitysID.Remove(ne.Entity.Id);

			object[] o = ne.UserData as object[];
			// Attaches under the transform named by o[0], then zeroes the child's local position
			// and rotation and sets unit scale so it sits exactly on that point.
			ClientApp.Entity.AttachEntity(ne.Entity.Id, this.Entity.Id, o[0] as string);
			ne.Entity.transform.localPosition = Vector3.zero;
			ne.Entity.transform.localEulerAngles = Vector3.zero;
			ne.Entity.transform.localScale = new Vector3(1, 1, 1);
			if (o.Length == 2)
			{
				// The layer travels as an index and is turned into its name with
				// LayerMask.LayerToName before ChangeLayer.
				ne.Entity.gameObject.ChangeLayer(LayerMask.LayerToName((int)o[1]));
			}
		}
	}
}
