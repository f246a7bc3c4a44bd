// Stand-in feeds for the engine's devices and scenes (replacement for the Unity engine): tests and the host drive them.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine.StandIn
{
    public static class SceneStandIn
    {
        // path of the scene that exists from the engine's start (the active scene until another is set)
        public const string StartScenePath = SceneRegistry.StartScenePath;

        // Creates a loaded, empty scene with this path (name = file name without extension); it is not made active.
        public static Scene Create(string path)
        {
            return new Scene(SceneRegistry.Create(path).Handle);
        }

        // Unloads the scene: its objects are destroyed at once (OnDisable/OnDestroy), the scene becomes invalid.
        public static void Unload(Scene scene)
        {
            SceneRegistry.SceneData data = SceneRegistry.Get(scene.handle);
            if (data == null || data.Handle == SceneRegistry.DontDestroyHandle)
            {
                return;
            }
            foreach (GameObject root in data.Roots.ToArray())
            {
                Lifecycle.DestroyImmediate(root);
            }
            SceneRegistry.Remove(data);
        }
    }

    // Input reports only what is fed here. Key/button down and up flags last for the next Step (cleared at its end);
    // held keys/buttons, mouse position, axes, acceleration, gyro and touches stay until changed.
    public static class InputFeed
    {
        public static void SetKeyDown(KeyCode key)
        {
            SetKey(key, true);
        }

        public static void SetKeyUp(KeyCode key)
        {
            SetKey(key, false);
        }

        public static void SetKey(KeyCode key, bool held)
        {
            if (held && Input.Held.Add(key))
            {
                Input.Down.Add(key);
            }
            else if (!held && Input.Held.Remove(key))
            {
                Input.Up.Add(key);
            }
        }

        public static void SetMouseButton(int button, bool pressed)
        {
            if (Input.MouseHeld[button] == pressed)
            {
                return;
            }
            Input.MouseHeld[button] = pressed;
            if (pressed)
            {
                Input.MouseDown[button] = true;
            }
            else
            {
                Input.MouseUp[button] = true;
            }
        }

        public static void SetMousePosition(Vector3 position)
        {
            Input.mousePosition = position;
        }

        public static void SetAxis(string axisName, float value)
        {
            Input.Axes[axisName] = value;
        }

        public static void SetAcceleration(Vector3 acceleration)
        {
            Input.acceleration = acceleration;
        }

        public static void SetGyro(Vector3 gravity, Vector3 rotationRate, Vector3 userAcceleration)
        {
            Input.s_Gyro.gravity = gravity;
            Input.s_Gyro.rotationRate = rotationRate;
            // Here rotationRateUnbiased gets the same value as rotationRate. On a device, Unity
            // reports the two as separate readings.
            Input.s_Gyro.rotationRateUnbiased = rotationRate;
            Input.s_Gyro.userAcceleration = userAcceleration;
        }

        public static void SetGyroAttitude(Quaternion attitude)
        {
            Input.s_Gyro.attitude = attitude;
        }

        public static void SetTouches(params Touch[] touches)
        {
            Input.Touches.Clear();
            Input.Touches.AddRange(touches);
        }

        internal static void EndFrame()
        {
            Input.Down.Clear();
            Input.Up.Clear();
            Array.Clear(Input.MouseDown, 0, Input.MouseDown.Length);
            Array.Clear(Input.MouseUp, 0, Input.MouseUp.Length);
        }

        public static void Clear()
        {
            EndFrame();
            Input.Held.Clear();
            Array.Clear(Input.MouseHeld, 0, Input.MouseHeld.Length);
            Input.Axes.Clear();
            Input.Touches.Clear();
            Input.mousePosition = Vector3.zero;
            Input.acceleration = Vector3.zero;
            Input.s_Gyro = new Gyroscope();
        }
    }

    // Physics hits nothing unless fed: Raycast asks RaycastHandler, else takes the next queued hit, which counts
    // only when its collider's layer is in the layer mask and it lies within the ray's maxDistance.
    public static class PhysicsFeed
    {
        private static readonly Queue<RaycastHit> s_Hits = new Queue<RaycastHit>();

        // (ray, maxDistance, layerMask) → hit or null
        public static Func<Ray, float, int, RaycastHit?> RaycastHandler { get; set; }

        // (position, radius, layerMask) → colliders
        public static Func<Vector3, float, int, Collider[]> OverlapSphereHandler { get; set; }

        public static void EnqueueHit(RaycastHit hit)
        {
            s_Hits.Enqueue(hit);
        }

        public static void EnqueueHit(Collider collider, Vector3 point)
        {
            s_Hits.Enqueue(new RaycastHit { collider = collider, point = point });
        }

        internal static bool Cast(Ray ray, float maxDistance, int layerMask, out RaycastHit hit)
        {
            if (RaycastHandler != null)
            {
                // A handler's result is returned without the layer-mask or maxDistance check that
                // a queued hit goes through.
                RaycastHit? result = RaycastHandler(ray, maxDistance, layerMask);
                hit = result ?? default(RaycastHit);
                return result.HasValue;
            }
            if (s_Hits.Count > 0)
            {
                // The queued hit is taken off the queue even when the mask or distance check below
                // rejects it. A hit fed with distance 0 gets the distance from the ray origin to
                // its point: for example, origin (0,0,0) and point (3,4,0) give 5.
                hit = s_Hits.Dequeue();
                if (hit.distance == 0f)
                {
                    hit.distance = Vector3.Distance(ray.origin, hit.point);
                }
                bool inMask = hit.collider == null || (layerMask & (1 << hit.collider.gameObject.layer)) != 0;
                if (inMask && hit.distance <= maxDistance)
                {
                    return true;
                }
            }
            hit = default(RaycastHit);
            return false;
        }

        internal static Collider[] Overlap(Vector3 position, float radius, int layerMask)
        {
            // Without a handler, or when the handler returns null, OverlapSphere finds no
            // colliders, whatever colliders the scene holds.
            return OverlapSphereHandler != null ? OverlapSphereHandler(position, radius, layerMask) ?? new Collider[0] : new Collider[0];
        }

        // Sends OnTriggerEnter(other) to the behaviours of target (as when other enters target's trigger).
        public static void TriggerEnter(GameObject target, Collider other)
        {
            // No colliders, rigidbodies or trigger flags are checked. The message reaches target's
            // MonoBehaviours only when this method is called, and not at all while target is
            // inactive in the hierarchy.
            Send(target, "OnTriggerEnter", other);
        }

        // Sends OnTriggerExit(other) to the behaviours of target.
        public static void TriggerExit(GameObject target, Collider other)
        {
            Send(target, "OnTriggerExit", other);
        }

        private static void Send(GameObject target, string message, Collider other)
        {
            if (target == null || !target.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in target.m_Components.ToArray())
            {
                if (c is MonoBehaviour && !c.m_Destroyed)
                {
                    Messages.Send(c, message, other, 1);
                }
            }
        }

        public static void Clear()
        {
            s_Hits.Clear();
            RaycastHandler = null;
            OverlapSphereHandler = null;
        }
    }

    public sealed class AndroidJavaCall
    {
        public AndroidJavaCall(string className, string method, object[] args)
        {
            ClassName = className;
            Method = method;
            Args = args;
        }

        public string ClassName { get; private set; }
        public string Method { get; private set; }
        public object[] Args { get; private set; }

        public override string ToString()
        {
            return ClassName + "." + Method + "(" + Args.Length + " args)";
        }
    }

    public static class AndroidBridge
    {
        // every call any AndroidJavaObject/AndroidJavaClass received, in order
        public static readonly List<AndroidJavaCall> Calls = new List<AndroidJavaCall>();
    }

    internal static class RenderPass
    {
        private static readonly Dictionary<Type, System.Reflection.MethodInfo> s_Methods = new Dictionary<Type, System.Reflection.MethodInfo>();

        private static System.Reflection.MethodInfo Find(Type type)
        {
            if (s_Methods.TryGetValue(type, out System.Reflection.MethodInfo m))
            {
                return m;
            }
            for (Type t = type; t != null && m == null; t = t.BaseType)
            {
                foreach (System.Reflection.MethodInfo mi in t.GetMethods(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly))
                {
                    if (mi.Name == "OnRenderImage" && mi.GetParameters().Length == 2)
                    {
                        m = mi;
                        break;
                    }
                }
            }
            s_Methods[type] = m;
            return m;
        }

        internal static void RenderAll()
        {
            foreach (GameObject go in SceneRegistry.AllSceneObjects())
            {
                if (!go.m_LiveActive)
                {
                    continue;
                }
                Camera cam = go.GetComponent<Camera>();
                if (cam != null && cam.enabled)
                {
                    RenderCamera(cam);
                }
            }
        }

        // image effects of the camera's object, chained: camera image → effect → ... → target texture (null: screen)
        internal static void RenderCamera(Camera cam)
        {
            List<KeyValuePair<MonoBehaviour, System.Reflection.MethodInfo>> effects = new List<KeyValuePair<MonoBehaviour, System.Reflection.MethodInfo>>();
            foreach (Component c in cam.gameObject.m_Components)
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && mb.isActiveAndEnabled)
                {
                    System.Reflection.MethodInfo m = Find(mb.GetType());
                    if (m != null)
                    {
                        effects.Add(new KeyValuePair<MonoBehaviour, System.Reflection.MethodInfo>(mb, m));
                    }
                }
            }
            if (effects.Count == 0)
            {
                return;
            }
            // Nothing draws the scene into this texture, so the first effect gets an empty source
            // rather than the camera's image, which Unity would pass in.
            RenderTexture source = RenderTexture.GetTemporary(cam.pixelWidth, cam.pixelHeight, 24);
            for (int i = 0; i < effects.Count; i++)
            {
                bool last = i == effects.Count - 1;
                RenderTexture dest = last ? cam.targetTexture : RenderTexture.GetTemporary(cam.pixelWidth, cam.pixelHeight, 0);
                try
                {
                    effects[i].Value.Invoke(effects[i].Key, new object[] { source, dest });
                }
                catch (System.Reflection.TargetInvocationException e)
                {
                    Debug.LogException(e.InnerException ?? e);
                }
                RenderTexture.ReleaseTemporary(source);
                source = dest;
            }
        }
    }
}
