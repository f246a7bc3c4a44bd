/*
 * Trigger volume that reports whether a collider on layer 10 entered facing toward its entry point
 * or away from it. On each qualifying enter, the collider's forward direction is dotted with the
 * direction to EnterPoint, and a non-negative result counts as entering. The callback fires only
 * when that state changes. It receives TriggerGameObject, the new state and this component.
 */
using UnityEngine;
using System;

namespace Game.Runtime
{
    public class TriggerPoint : MonoBehaviour
    {
        public GameObject TriggerGameObject;
        public GameObject EnterPoint;
        public Action<System.Object, System.Object, System.Object> EnterCallBack;
        public bool IsEnter = false;
        public Vector3 Angles = new Vector3(0,0,0);

        void OnTriggerEnter(Collider other)
        {
            if (other.gameObject.layer != 10)
            {
                return;
            }

            // EnterPoint defaults to the first child, then to TriggerGameObject.
            if(EnterPoint == null && transform.childCount > 0)
            {
                EnterPoint = transform.GetChild(0).gameObject;
            }
            if(EnterPoint == null)
            {
                EnterPoint = TriggerGameObject;
            }

            // Applied on every qualifying enter, before the direction test.
            TriggerGameObject.transform.localEulerAngles = Angles;

            // Example: a collider at the origin facing (0,0,1) with EnterPoint at (0,0,3) gives 3,
            // so it is entering. With EnterPoint at (0,0,-3) the result is -3, so it is leaving.
            float dotValue = Vector3.Dot(other.transform.forward, EnterPoint.transform.position - other.transform.position);
            bool isEnter = true;
            if (dotValue < 0)
            {
                isEnter = false;
            }
            if (IsEnter == isEnter)
            {
                return;
            }
            IsEnter = isEnter;
            if (EnterCallBack != null)
            {
                EnterCallBack(TriggerGameObject, isEnter, this);
            }
        }

        void OnTriggerExit(Collider other)
        {

        }
    }
}
