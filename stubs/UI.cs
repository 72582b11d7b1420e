// Stand-in for the Unity engine's UI (UnityEngine.UI), event system (UnityEngine.EventSystems)
// and scene manager (UnityEngine.SceneManagement). Scenes are built by the host's builders.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text;
    }

    public class Button : MonoBehaviour
    {
        public bool interactable = true;
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem
    {
        public static EventSystem current = new EventSystem();

        internal bool pointerOverButton;

        public GameObject currentSelectedGameObject { get; private set; }

        // True in the frame of a host press on a button.
        public bool IsPointerOverGameObject()
        {
            return pointerOverButton;
        }

        // Host: a press on a button, seen in the next frame.
        public void Click(GameObject button)
        {
            currentSelectedGameObject = button;
            pointerOverButton = true;
            Input.PressMouse();
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        // Host: one builder a build index.
        public static readonly List<Action> builders = new List<Action>();

        public static int sceneCountInBuildSettings { get { return builders.Count; } }

        public static Scene GetActiveScene()
        {
            return new Scene { buildIndex = Engine.activeScene };
        }

        // Takes effect at the end of the frame, or at the start of the next one.
        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.pendingScene = sceneBuildIndex;
        }
    }
}
