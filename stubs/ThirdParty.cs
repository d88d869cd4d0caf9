// Stand-ins for the third-party assets the game scripts use: BehaviorDesigner's BehaviorTree,
// Photon's PhotonView, Prime31's GoogleIAB billing, the Standard Assets' SmoothFollow and
// CrossPlatformInputManager, AdvancedNightVision and UniStorm's weather clock. Plain versions
// with the called members only.
using System.Collections.Generic;
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
    /// <summary>The AI graph itself is not run; the tree keeps the variables it is given.</summary>
    public class BehaviorTree : Behaviour
    {
        Dictionary<string, object> variables = new Dictionary<string, object>();
        public void SetVariableValue(string name, object value) { variables[name] = value; }
        public object GetVariable(string name) { object v; return variables.TryGetValue(name, out v) ? v : null; }
        internal override void Cloned() { variables = new Dictionary<string, object>(variables); }
    }
}

public enum PhotonTargets { All, Others, AllBuffered }

/// <summary>No game server: isMine is set by the scene, and an RPC reaches this client's own copy.</summary>
public class PhotonView : Component
{
    public bool isMine = true;
    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        Debug.Log("RPC " + methodName + " on " + name);
        Engine.Send(gameObject, methodName, parameters);
    }
}

namespace Prime31
{
    /// <summary>Billing: records what is consumed; nothing in it ever answers "paid".</summary>
    public static class GoogleIAB
    {
        public static readonly List<string> consumed = new List<string>();
        public static void consumeProduct(string sku) { consumed.Add(sku); }
    }
}

namespace UnityStandardAssets.Utility
{
    /// <summary>Places the camera behind its target, turned by RotationY, every LateUpdate.</summary>
    public class SmoothFollow : MonoBehaviour
    {
        public Transform target;
        public float distance = 6, height = 2, RotationY, rotationDamping = 3, heightDamping = 100;
        void LateUpdate()
        {
            if (!target) return;
            Quaternion turn = Quaternion.Euler(0, target.eulerAngles.y + RotationY, 0);
            transform.position = target.position - turn * Vector3.forward * distance + Vector3.up * height;
            transform.LookAt(target);
        }
    }
}

namespace UnityStandardAssets.CrossPlatformInput
{
    /// <summary>The on-screen joystick and buttons; the host sets axes and presses buttons.</summary>
    public static class CrossPlatformInputManager
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly HashSet<string> down = new HashSet<string>();
        public static float GetAxis(string name) { float v; return axes.TryGetValue(name, out v) ? v : 0; }
        public static void SetAxis(string name, float value) { axes[name] = value; }
        /// <summary>True for the one frame after SetButtonDown.</summary>
        public static bool GetButtonDown(string name) { return down.Contains(name); }
        public static void SetButtonDown(string name) { down.Add(name); }
        internal static void EndFrame() { down.Clear(); }
        internal static void Reset() { axes.Clear(); down.Clear(); }
    }
}

namespace AdvancedNightVision
{
    /// <summary>The image effect; only its enabled state is kept.</summary>
    public class DemoAdvancedNightVision : Behaviour { }
}

/// <summary>The weather clock: startTime is the day fraction (0..1), advancing with game time.</summary>
public class UniStormMobileWeatherSystem_C : MonoBehaviour
{
    public float startTime;
    public float realStartTime;
    public int Hour;
    public float dayLengthInMinutes = 24;
    void Awake() { Tick(0); }
    void Update() { Tick(Time.deltaTime / (dayLengthInMinutes * 60)); }
    void Tick(float days)
    {
        startTime = (startTime + days) % 1f;
        realStartTime = startTime * 24;
        Hour = (int)realStartTime;
    }
}
