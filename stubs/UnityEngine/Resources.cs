// Stand-in for the Unity engine's Resources: the art and sound are not here, so every load gives a
// blank placeholder asset of the asked type, named after the path.
namespace UnityEngine
{
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        public static Object Load(string path, System.Type type)
        {
            var asset = (Object)System.Activator.CreateInstance(type);
            asset.name = path.Substring(path.LastIndexOf('/') + 1);
            return asset;
        }
    }
}
