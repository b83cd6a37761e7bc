// Stand-in for UnityEngine.SceneManagement and UnityEngine.SocialPlatforms: the namespaces the game imports, with
// scene loading forwarded to Application.LoadLevel.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => Application.LoadLevel(sceneBuildIndex);
    }
}

namespace UnityEngine.SocialPlatforms
{
    /// <summary>Only imported by the game; nothing in it is used.</summary>
    public interface ILocalUser { }
}
