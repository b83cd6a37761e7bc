// Stand-in for UnityEngine.SceneManagement and UnityEngine.SocialPlatforms: the namespaces the game imports
// (nothing in them is used).
namespace UnityEngine.SceneManagement
{
    public static class SceneManager { }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser { }
}
