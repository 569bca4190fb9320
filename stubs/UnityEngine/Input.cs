// Stand-in for the Unity engine's Input (UnityEngine namespace): keys, buttons, mouse and touches set by the host,
// Down/Up for one frame, OnMouseDown/OnMouseUp sent to the collider under the pointer. Not the real engine.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Touch(int fingerId, Vector2 position, TouchPhase phase)
        {
            this.fingerId = fingerId; this.position = position; this.phase = phase;
            deltaPosition = Vector2.zero; deltaTime = 0f; tapCount = 1;
        }
        public int fingerId { get; internal set; }
        public Vector2 position { get; internal set; }
        public Vector2 deltaPosition { get; internal set; }
        public float deltaTime { get; internal set; }
        public int tapCount { get; internal set; }
        public TouchPhase phase { get; internal set; }
    }

    /// <summary>
    /// Only part of Unity's KeyCode: the values shown keep Unity's numbers, but keypad,
    /// punctuation, lock and joystick codes are absent, so key names such as "caps lock" or "[1]"
    /// throw in this stub, while Unity accepts them.
    /// </summary>
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127, UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
        Menu = 319, Mouse0 = 323, Mouse1, Mouse2
    }

    public static class Input
    {
        enum Kind { Key, Button, Mouse, Move, Touches }
        struct Ev { public Kind kind; public KeyCode key; public string name; public int button; public bool down; public Vector3 pos; public Touch[] touches; }

        static readonly List<Ev> queue = new List<Ev>();
        static HashSet<KeyCode> keys = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>(), keysUp = new HashSet<KeyCode>();
        static HashSet<string> hostButtons = new HashSet<string>();
        static HashSet<string> buttonsHeld = new HashSet<string>(), buttonsDown = new HashSet<string>(), buttonsUp = new HashSet<string>();
        static readonly bool[] mouse = new bool[3], mousePrev = new bool[3];
        static Vector3 pointer;
        static Touch[] touchList = new Touch[0];
        static GameObject mouseTarget;

        static Input() { Host.Resetting += ResetState; }

        static void ResetState()
        {
            queue.Clear(); keys.Clear(); keysDown.Clear(); keysUp.Clear(); hostButtons.Clear();
            buttonsHeld.Clear(); buttonsDown.Clear(); buttonsUp.Clear();
            Array.Clear(mouse, 0, 3); Array.Clear(mousePrev, 0, 3);
            pointer = Vector3.zero; touchList = new Touch[0]; mouseTarget = null;
        }

        // ---- what the scripts read ----
        public static bool GetKey(KeyCode key) { return IsMouseKey(key) ? mouse[key - KeyCode.Mouse0] : keys.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return IsMouseKey(key) ? GetMouseButtonDown(key - KeyCode.Mouse0) : keysDown.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return IsMouseKey(key) ? GetMouseButtonUp(key - KeyCode.Mouse0) : keysUp.Contains(key); }
        public static bool GetKey(string name) { return GetKey(KeyFromName(name)); }
        public static bool GetKeyDown(string name) { return GetKeyDown(KeyFromName(name)); }
        public static bool GetKeyUp(string name) { return GetKeyUp(KeyFromName(name)); }

        /// <summary>
        /// A button name that was never set up gives false here, unlike Unity, which throws an
        /// ArgumentException for a button not defined in its input settings; here a button is held
        /// only if the host pressed it or, for Fire1, if mouse button 0 is down.
        /// </summary>
        public static bool GetButton(string name) { return buttonsHeld.Contains(name); }
        public static bool GetButtonDown(string name) { return buttonsDown.Contains(name); }
        public static bool GetButtonUp(string name) { return buttonsUp.Contains(name); }

        public static bool GetMouseButtonDown(int button) { return button >= 0 && button < 3 && mouse[button] && !mousePrev[button]; }
        public static bool GetMouseButtonUp(int button) { return button >= 0 && button < 3 && !mouse[button] && mousePrev[button]; }

        public static Vector3 mousePosition { get { return pointer; } }
        public static bool anyKey { get { return keys.Count > 0 || mouse.Any(m => m) || hostButtons.Count > 0; } }
        public static bool anyKeyDown { get { return keysDown.Count > 0 || Enumerable.Range(0, 3).Any(GetMouseButtonDown) || buttonsDown.Count > 0; } }
        public static Touch[] touches { get { return (Touch[])touchList.Clone(); } }

        static bool IsMouseKey(KeyCode key) { return key >= KeyCode.Mouse0 && key <= KeyCode.Mouse2; }
        static KeyCode KeyFromName(string name)
        {
            string n = (name ?? "").Replace(" ", "").ToLowerInvariant();
            if (n.Length == 1 && char.IsDigit(n[0])) n = "alpha" + n;
            n = n.Replace("ctrl", "control");
            if (n == "enter") n = "return";
            foreach (KeyCode k in Enum.GetValues(typeof(KeyCode))) if (k.ToString().ToLowerInvariant() == n) return k;
            throw new ArgumentException("Input Key named: " + name + " is unknown");
        }

        // ---- host side ----
        static void Enqueue(Kind kind, KeyCode key = KeyCode.None, string name = null, int button = 0, bool down = false, Vector3 pos = default(Vector3), Touch[] touches = null)
        {
            queue.Add(new Ev { kind = kind, key = key, name = name, button = button, down = down, pos = pos, touches = touches });
        }
        internal static void HostKey(KeyCode key, bool down) { Enqueue(Kind.Key, key, down: down); }
        internal static void HostButton(string name, bool down) { Enqueue(Kind.Button, name: name, down: down); }
        internal static void HostMouse(int button, bool down, Vector3 pos) { Enqueue(Kind.Mouse, button: button, down: down, pos: pos); }
        internal static void HostMove(Vector3 pos) { Enqueue(Kind.Move, pos: pos); }
        internal static void HostTouches(Touch[] list) { Enqueue(Kind.Touches, touches: list ?? new Touch[0]); }
        internal static Vector3 QueuedPointer { get { for (int i = queue.Count - 1; i >= 0; i--) if (queue[i].kind == Kind.Mouse || queue[i].kind == Kind.Move) return queue[i].pos; return pointer; } }

        /// <summary>Called by the core at the start of each frame: applies the host's queued input (a change to
        /// something that already changed this frame waits for the next one), rolls the Down/Up flags and sends
        /// OnMouseDown / OnMouseUp for a Fire1 press / release.</summary>
        internal static void NewFrame()
        {
            var prevKeys = new HashSet<KeyCode>(keys);
            var prevButtons = new HashSet<string>(buttonsHeld);
            Array.Copy(mouse, mousePrev, 3);
            // Touches live on: Began/Moved become Stationary, Ended/Canceled go away.
            touchList = touchList.Where(t => t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled)
                .Select(t => { t.phase = TouchPhase.Stationary; t.deltaPosition = Vector2.zero; return t; }).ToArray();

            var changed = new HashSet<string>();
            int applied = 0;
            while (applied < queue.Count && Apply(queue[applied], changed)) applied++;
            queue.RemoveRange(0, applied);

            keysDown = new HashSet<KeyCode>(keys.Except(prevKeys));
            keysUp = new HashSet<KeyCode>(prevKeys.Except(keys));
            buttonsHeld = new HashSet<string>(hostButtons);
            if (mouse[0]) buttonsHeld.Add("Fire1");
            buttonsDown = new HashSet<string>(buttonsHeld.Except(prevButtons));
            buttonsUp = new HashSet<string>(prevButtons.Except(buttonsHeld));

            // Only OnMouseDown and OnMouseUp are sent, and OnMouseUp goes to the object that was
            // hit at press time; Unity also sends OnMouseEnter, OnMouseOver, OnMouseExit,
            // OnMouseDrag and OnMouseUpAsButton, which this stub never sends.
            if (buttonsDown.Contains("Fire1"))
            {
                mouseTarget = null;
                Camera cam = Camera.main;
                RaycastHit hit;
                if (cam != null && Physics.Raycast(cam.ScreenPointToRay(pointer), out hit))
                {
                    mouseTarget = hit.collider.gameObject;
                    mouseTarget.SendMessage("OnMouseDown", SendMessageOptions.DontRequireReceiver);
                }
            }
            if (buttonsUp.Contains("Fire1"))
            {
                GameObject target = mouseTarget;
                mouseTarget = null;
                if (target != null) target.SendMessage("OnMouseUp", SendMessageOptions.DontRequireReceiver);
            }
        }

        /// <summary>Applies one queued event unless it changes an input that already changed this frame.</summary>
        static bool Apply(Ev e, HashSet<string> changed)
        {
            var ids = new List<string>();
            bool movesPointer = (e.kind == Kind.Mouse || e.kind == Kind.Move) && e.pos != pointer;
            if (movesPointer) ids.Add("p");
            switch (e.kind)
            {
                case Kind.Key: ids.Add("k" + (int)e.key); break;
                case Kind.Button: ids.Add("b" + e.name); break;
                case Kind.Mouse: ids.Add("m" + e.button); break;
                case Kind.Touches: ids.Add("t"); ids.Add("m0"); ids.Add("p"); break;
            }
            if (ids.Any(changed.Contains)) return false;
            foreach (string id in ids) changed.Add(id);
            switch (e.kind)
            {
                case Kind.Key: if (e.down) keys.Add(e.key); else keys.Remove(e.key); break;
                case Kind.Button: if (e.down) hostButtons.Add(e.name); else hostButtons.Remove(e.name); break;
                case Kind.Mouse: if (e.button >= 0 && e.button < 3) mouse[e.button] = e.down; pointer = e.pos; break;
                case Kind.Move: pointer = e.pos; break;
                case Kind.Touches:
                    touchList = (Touch[])e.touches.Clone();
                    // The first touch drives the mouse (and so Fire1), as on a phone.
                    if (touchList.Length > 0)
                    {
                        Touch t = touchList[0];
                        pointer = new Vector3(t.position.x, t.position.y, 0f);
                        if (t.phase == TouchPhase.Began) mouse[0] = true;
                        else if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) mouse[0] = false;
                    }
                    else mouse[0] = false;
                    break;
            }
            return true;
        }
    }
}
