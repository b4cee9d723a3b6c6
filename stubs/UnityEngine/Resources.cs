// Stand-in for the Unity engine's Resources: the art and sound are not here, so every load gives a
// blank placeholder asset of the asked type, named after the path; a prefab (a load as Object or
// GameObject) is a blank inactive object of the scene.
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
            string name = path.Substring(path.LastIndexOf('/') + 1);
            if (type == typeof(Object) || type == typeof(GameObject))
            {
                var prefab = new GameObject(name);
                prefab.SetActive(false);
                return prefab;
            }
            var asset = (Object)System.Activator.CreateInstance(type);
            asset.name = name;
            return asset;
        }
    }
}
