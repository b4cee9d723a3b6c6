// Stand-in for the Unity engine's Java bridge: AndroidJavaClass and AndroidJavaObject. The one Java
// object the game reaches, UnityPlayer.currentActivity, is the Android activity stand-in
// (stubs/Android).
namespace UnityEngine
{
    public class AndroidJavaObject
    {
        public virtual void Call(string methodName, params object[] args) { }
        public virtual ReturnType Call<ReturnType>(string methodName, params object[] args) { return default(ReturnType); }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        readonly string m_className;
        public AndroidJavaClass(string className) { m_className = className; }

        public FieldType GetStatic<FieldType>(string fieldName)
        {
            if (m_className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity")
                return (FieldType)(object)UnityPlayerActivity.current;
            return default(FieldType);
        }

        public override string ToString() { return m_className; }
    }
}
