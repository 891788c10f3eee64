// The host-only calls of the engine stand-in: what the engine's player did from outside the scripts
// (a new play session, frames of a given length, pause/resume, quit, the pointer and keys, physics
// contacts). Nothing in src/ calls these.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        public static bool IsPaused { get; private set; }
        public static bool HasQuit { get; private set; }

        // Where Debug.Log writes; the console unless the host says otherwise.
        public static TextWriter Log { get { return Engine.log; } set { Engine.log = value; } }

        // What GUI.Label drew in the last frame.
        public static IList<string> GuiLabels { get { return Engine.guiLabels.AsReadOnly(); } }

        // A fresh play session, as after the engine's domain reload: no objects, time 0, PlayerPrefs
        // read from the given file, the SDK stand-ins empty.
        public static void NewSession(string prefsPath)
        {
            Engine.Clear();
            Time.timeScale = 1f;
            IsPaused = false;
            HasQuit = false;
            PlayerPrefs.Open(prefsPath);
            Muneris.Muneris.Reset();
            Muneris.VirtualStore.VirtualStore.Reset();
            EtceteraAndroidManager.Reset();
            FlurryController.Reset();
        }

        public static void RunFrame(float seconds)
        {
            if (IsPaused || HasQuit) return;
            Engine.RunFrame(seconds);
        }

        public static void Pause(bool pause)
        {
            if (IsPaused == pause || HasQuit) return;
            IsPaused = pause;
            Engine.SendToAll("OnApplicationPause", pause);
        }

        public static void Quit()
        {
            if (HasQuit) return;
            HasQuit = true;
            Engine.SendToAll("OnApplicationQuit", null);
            PlayerPrefs.Save();
        }

        // The left button goes down at a screen point for the next frame.
        public static void PressPointer(float x, float y)
        {
            Engine.pointer = new Vector3(x, y, 0f);
            Engine.pointerDown = true;
        }

        public static void PressKey(KeyCode key) { Engine.keysDown.Add(key); }

        // Two colliders meet in the next frame: trigger messages where either is a trigger, collision
        // messages otherwise.
        public static void Contact(Collider a, Collider b)
        {
            Engine.AddContact(() =>
            {
                if (a.isTrigger || b.isTrigger)
                {
                    a.gameObject.SendMessage("OnTriggerEnter", b);
                    b.gameObject.SendMessage("OnTriggerEnter", a);
                }
                else
                {
                    a.gameObject.SendMessage("OnCollisionEnter", new Collision(b.gameObject));
                    b.gameObject.SendMessage("OnCollisionEnter", new Collision(a.gameObject));
                }
            });
        }
    }
}
