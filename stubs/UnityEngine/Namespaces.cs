// Stand-in for the Unity engine: namespaces the scripts import without using any of their members.
namespace UnityEngine.SceneManagement { static class Unused { } }
namespace UnityEngine.EventSystems { static class Unused { } }
namespace UnityEngine.Assertions { static class Unused { } }
