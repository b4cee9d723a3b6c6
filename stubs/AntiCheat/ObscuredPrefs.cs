// Stand-in for CodeStage Anti-Cheat Toolkit's ObscuredPrefs (the old ObscuredTypes API): values are
// kept in PlayerPrefs under their keys. There is one device, so no save is ever foreign and the
// device lock never fires.
using System;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    public static class ObscuredPrefs
    {
        public enum DeviceLockLevel { None, Soft, Strict }

        public static DeviceLockLevel lockToDevice = DeviceLockLevel.None;
        public static Action onPossibleForeignSavesDetected;

        public static void ForceLockToDeviceInit() { }

        public static int GetInt(string key, int defaultValue) { return PlayerPrefs.GetInt(key, defaultValue); }
        public static void SetInt(string key, int value) { PlayerPrefs.SetInt(key, value); }
        public static float GetFloat(string key, float defaultValue) { return PlayerPrefs.GetFloat(key, defaultValue); }
        public static void SetFloat(string key, float value) { PlayerPrefs.SetFloat(key, value); }
        public static bool GetBool(string key, bool defaultValue) { return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) == 1; }
        public static void SetBool(string key, bool value) { PlayerPrefs.SetInt(key, value ? 1 : 0); }
        public static void Save() { PlayerPrefs.Save(); }
        public static void DeleteAll() { PlayerPrefs.DeleteAll(); }
    }
}
