// Stand-in for the Unity engine's input devices (UnityEngine namespace): the host's keyboard, mouse, buttons and
// touch screen. Each call is queued and takes effect at the start of the next frame. Not the real engine.
namespace UnityEngine
{
    public static partial class Host
    {
        public static void KeyDown(KeyCode key) { Input.HostKey(key, true); }
        public static void KeyUp(KeyCode key) { Input.HostKey(key, false); }
        /// <summary>Down, then Up: the key is held for one frame, released the next.</summary>
        public static void PressKey(KeyCode key) { KeyDown(key); KeyUp(key); }

        /// <summary>A virtual button such as "Fire1" (which the left mouse button and the first touch also press).</summary>
        public static void ButtonDown(string name) { Input.HostButton(name, true); }
        public static void ButtonUp(string name) { Input.HostButton(name, false); }

        /// <summary>Mouse positions are screen pixels (origin bottom left); button 0 is Fire1.</summary>
        public static void MouseDown(Vector3 screenPos, int button = 0) { Input.HostMouse(button, true, screenPos); }
        public static void MouseMove(Vector3 screenPos) { Input.HostMove(screenPos); }
        public static void MouseUp(int button = 0) { Input.HostMouse(button, false, Input.QueuedPointer); }
        public static void MouseUp(Vector3 screenPos, int button = 0) { Input.HostMouse(button, false, screenPos); }
        /// <summary>Press and release at one place (over two frames).</summary>
        public static void Click(Vector3 screenPos) { MouseDown(screenPos); MouseUp(screenPos); }

        /// <summary>The touches of one frame; later frames keep them (Began/Moved become Stationary) until
        /// Ended/Canceled ones are delivered. The first touch also drives the mouse.</summary>
        public static void SetTouches(params Touch[] touches) { Input.HostTouches(touches); }
    }
}
