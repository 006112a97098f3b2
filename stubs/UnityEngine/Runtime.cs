// Stand-in for the Unity engine's runtime services (UnityEngine, 4.x API): time, input, screen,
// sound, materials, the log and the application, with only the members that the game's scripts
// call. Nothing is drawn or heard; the host sets the input and the screen, and reads what the
// scripts asked of the application.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material
    {
        public Color color;
    }

    public class Renderer : Component
    {
        public Material material;
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1;
        public bool isPlaying;

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }

        public void Pause()
        {
            isPlaying = false;
        }
    }

    public static class Time
    {
        public static float timeScale = 1;

        /// <summary>
        /// Each frame is one fixed step of 0.02 seconds, scaled.
        /// </summary>
        public static float deltaTime
        {
            get { return 0.02f * timeScale; }
        }
    }

    public enum KeyCode
    {
        A,
        D,
        S,
        W,
        Escape
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public enum ScreenOrientation
    {
        Unknown,
        Portrait,
        PortraitUpsideDown,
        LandscapeLeft,
        LandscapeRight
    }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    public static class Input
    {
        public static bool multiTouchEnabled = true;
        public static Vector3 mousePosition;
        public static Vector3 acceleration;
        private static HashSet<KeyCode> held = new HashSet<KeyCode>();
        private static HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        private static bool mouseHeld;
        private static List<Touch> touches = new List<Touch>();

        public static bool GetKey(KeyCode key)
        {
            return held.Contains(key);
        }

        /// <summary>
        /// True in the frame in which the key went down.
        /// </summary>
        public static bool GetKeyDown(KeyCode key)
        {
            return pressed.Contains(key);
        }

        public static bool anyKey
        {
            get { return held.Count > 0 || mouseHeld || touches.Count > 0; }
        }

        public static int touchCount
        {
            get { return touches.Count; }
        }

        public static Touch GetTouch(int index)
        {
            return touches[index];
        }

        /// <summary>
        /// Host: a key goes down or up.
        /// </summary>
        public static void SetKey(KeyCode key, bool down)
        {
            if (down && held.Add(key)) pressed.Add(key);
            if (!down) held.Remove(key);
        }

        /// <summary>
        /// Host: the pointer moves to x, y pixels from the bottom left, with its button down or up.
        /// </summary>
        public static void SetMouse(float x, float y, bool down)
        {
            mousePosition = new Vector3(x, y, 0);
            mouseHeld = down;
        }

        /// <summary>
        /// Host: one finger touches at x, y pixels, which also moves the pointer there.
        /// </summary>
        public static void SetTouch(float x, float y)
        {
            TouchPhase phase = touches.Count == 0 ? TouchPhase.Began : (mousePosition.x == x && mousePosition.y == y ? TouchPhase.Stationary : TouchPhase.Moved);
            touches.Clear();
            touches.Add(new Touch { phase = phase, position = new Vector2(x, y) });
            mousePosition = new Vector3(x, y, 0);
        }

        /// <summary>
        /// Host: the finger lifts.
        /// </summary>
        public static void EndTouch()
        {
            touches.Clear();
        }

        /// <summary>
        /// Host: forgets every key, button and touch.
        /// </summary>
        public static void Reset()
        {
            held.Clear();
            pressed.Clear();
            touches.Clear();
            mouseHeld = false;
            mousePosition = Vector3.zero;
            acceleration = Vector3.zero;
        }

        internal static void EndFrame()
        {
            pressed.Clear();
            for (int i = 0; i < touches.Count; i++) touches[i] = new Touch { phase = TouchPhase.Stationary, position = touches[i].position };
        }
    }

    /// <summary>
    /// Host: sets the screen's size, density and orientation.
    /// </summary>
    public static class Screen
    {
        public static int width = 1024;
        public static int height = 768;
        public static float dpi = 132;
        public static ScreenOrientation orientation = ScreenOrientation.LandscapeLeft;
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Application
    {
        /// <summary>
        /// Host: the prefs' folder, at first the program's own.
        /// </summary>
        public static string persistentDataPath = AppContext.BaseDirectory;

        /// <summary>
        /// Host: the level last asked for, until the host loads it.
        /// </summary>
        public static string levelToLoad;

        /// <summary>
        /// Host: set once the game asked to quit.
        /// </summary>
        public static bool quitAsked;

        /// <summary>
        /// Host: the address last asked to be opened.
        /// </summary>
        public static string openedURL;

        public static void LoadLevel(string name)
        {
            levelToLoad = name;
            Console.WriteLine("LoadLevel " + name);
        }

        public static void Quit()
        {
            quitAsked = true;
            Console.WriteLine("Quit");
        }

        public static void OpenURL(string url)
        {
            openedURL = url;
            Console.WriteLine("OpenURL " + url);
        }
    }
}
