// Stand-in for UnityEngine's Physics, LayerMask and Collider (replacement for the Unity engine): a raycast hits only what PhysicsFeed gives.
using System;
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
    }

    public struct LayerMask
    {
        private static readonly string[] s_Names = new string[32];
        private int m_Mask;

        static LayerMask()
        {
            ResetNames();
        }

        internal static void ResetNames()
        {
            Array.Clear(s_Names, 0, s_Names.Length);
            s_Names[0] = "Default";
            s_Names[1] = "TransparentFX";
            s_Names[2] = "Ignore Raycast";
            s_Names[4] = "Water";
            s_Names[5] = "UI";
        }

        internal static void SetName(int layer, string name)
        {
            s_Names[layer] = name;
        }

        public int value
        {
            get { return m_Mask; }
            set { m_Mask = value; }
        }

        public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
        public static implicit operator LayerMask(int intVal) { return new LayerMask { m_Mask = intVal }; }

        public static string LayerToName(int layer)
        {
            return layer >= 0 && layer < 32 ? s_Names[layer] ?? string.Empty : string.Empty;
        }

        public static int NameToLayer(string layerName)
        {
            for (int i = 0; i < 32; i++)
            {
                if (s_Names[i] != null && s_Names[i] == layerName)
                {
                    return i;
                }
            }
            return -1;
        }

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string n in layerNames)
            {
                int layer = NameToLayer(n);
                if (layer >= 0)
                {
                    mask |= 1 << layer;
                }
            }
            return mask;
        }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = -5;
        public const int AllLayers = -1;
        public const int IgnoreRaycastLayer = 4;

        /// <summary>
        /// Unlike Unity, no Raycast, Linecast or OverlapSphere overload here takes a final
        /// QueryTriggerInteraction argument.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            return PhysicsFeed.Cast(ray, float.PositiveInfinity, DefaultRaycastLayers, out hitInfo);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            return PhysicsFeed.Cast(ray, maxDistance, DefaultRaycastLayers, out hitInfo);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return PhysicsFeed.Cast(ray, maxDistance, layerMask, out hitInfo);
        }

        public static bool Raycast(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return PhysicsFeed.Cast(ray, maxDistance, layerMask, out _);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return PhysicsFeed.Cast(new Ray(origin, direction), maxDistance, layerMask, out hitInfo);
        }

        public static bool Linecast(Vector3 start, Vector3 end, int layerMask = DefaultRaycastLayers)
        {
            return Linecast(start, end, out _, layerMask);
        }

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask = DefaultRaycastLayers)
        {
            return PhysicsFeed.Cast(new Ray(start, end - start), Vector3.Distance(start, end), layerMask, out hitInfo);
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
        {
            return PhysicsFeed.Overlap(position, radius, layerMask);
        }
    }
}
