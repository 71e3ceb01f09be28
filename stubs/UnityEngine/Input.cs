// Stand-in for the Unity engine's input and camera: the host sets the mouse, buttons, keys and axes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode
    {
        None, A, D, S, W, Z, UpArrow, DownArrow, LeftArrow, RightArrow, LeftShift, LeftControl
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>();
        private static readonly bool[] buttons = new bool[3], buttonsDown = new bool[3], buttonsUp = new bool[3];
        private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static Vector3 mousePosition { get; set; } = new Vector3(Screen.width / 2f, Screen.height / 2f);

        public static bool GetKey(KeyCode key) => keys.Contains(key);
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        public static bool GetMouseButtonDown(int button) => buttonsDown[button];
        public static bool GetMouseButtonUp(int mouseButton) => buttonsUp[mouseButton];

        /// <summary>An axis the host set, else Horizontal and Vertical from the keys, as Unity's defaults map them.</summary>
        public static float GetAxis(string axisName)
        {
            if (axes.TryGetValue(axisName, out var value)) return value;
            if (axisName == "Horizontal") return Pair(KeyCode.D, KeyCode.RightArrow) - Pair(KeyCode.A, KeyCode.LeftArrow);
            if (axisName == "Vertical") return Pair(KeyCode.W, KeyCode.UpArrow) - Pair(KeyCode.S, KeyCode.DownArrow);
            return 0;
        }

        private static float Pair(KeyCode a, KeyCode b) => keys.Contains(a) || keys.Contains(b) ? 1 : 0;

        /// <summary>Host: holds or releases a key; a new hold counts as pressed this frame.</summary>
        public static void SetKey(KeyCode key, bool held)
        {
            if (held && keys.Add(key)) keysDown.Add(key);
            if (!held) keys.Remove(key);
        }

        /// <summary>Host: presses or releases a mouse button.</summary>
        public static void SetMouseButton(int button, bool held)
        {
            if (buttons[button] == held) return;
            buttons[button] = held;
            (held ? buttonsDown : buttonsUp)[button] = true;
        }

        /// <summary>Host: sets an axis; zero hands it back to the keys.</summary>
        public static void SetAxis(string axisName, float value)
        {
            if (value == 0) axes.Remove(axisName);
            else axes[axisName] = value;
        }

        internal static void EndFrame()
        {
            keysDown.Clear();
            Array.Clear(buttonsDown);
            Array.Clear(buttonsUp);
        }

        internal static void Reset()
        {
            EndFrame();
            keys.Clear();
            axes.Clear();
            Array.Clear(buttons);
            mousePosition = new Vector3(Screen.width / 2f, Screen.height / 2f);
        }
    }

    public struct Ray
    {
        public Vector3 origin { get; }
        public Vector3 direction { get; }

        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }

        public Vector3 GetPoint(float distance) => origin + direction * distance;
    }

    /// <summary>A perspective camera; the first enabled one in the scene is Camera.main.</summary>
    public class Camera : Behaviour
    {
        internal static readonly List<Camera> cameras = new List<Camera>();

        public float fieldOfView = 60;

        public Camera() { cameras.Add(this); }

        public static Camera main => cameras.FirstOrDefault(c => c != null && c.enabled && c.gameObject.activeInHierarchy);

        private float TanHalf => (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
        private static float Aspect => (float)Screen.width / Screen.height;

        public Ray ScreenPointToRay(Vector3 pos)
        {
            float nx = pos.x / Screen.width * 2 - 1, ny = pos.y / Screen.height * 2 - 1;
            var local = new Vector3(nx * TanHalf * Aspect, ny * TanHalf, 1);
            return new Ray(transform.position, transform.rotation * local);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            float nx = local.x / (local.z * TanHalf * Aspect), ny = local.y / (local.z * TanHalf);
            return new Vector3((nx + 1) / 2 * Screen.width, (ny + 1) / 2 * Screen.height, local.z);
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }

    public interface IPointerEnterHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }
}
