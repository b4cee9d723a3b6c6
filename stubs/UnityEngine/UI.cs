// Stand-in for the Unity engine's UI module: the game's files import the namespace and use nothing
// from it.
namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
    }
}
