// Stands in for the Java side on the phone that the scripts reach through AndroidJavaObject: the
// Android framework and the app's own Android plugins. It answers only the calls whose result the
// scripts use; any other call answers the type's default (the engine logs every call).
using System.IO;
using UnityEngine;

namespace StandIns
{
    public static class AndroidSide
    {
        public static object Answer(string className, string method, object[] args)
        {
            switch (method)
            {
                case "getPackageName":                              // Context
                    return Application.identifier;
                case "saveAsExternalFiles" when className == "com.zb.askfriendimage.AskFriendImageBuilder":
                    // The plugin draws the puzzle picture it was given and saves it under that file
                    // name in the app's files folder; it answers the file's path.
                    string path = Path.Combine(Application.persistentDataPath, (string)args[0]);
                    File.WriteAllBytes(path, new Texture2D(1, 1).EncodeToJPG());
                    return path;
            }
            return null;
        }
    }
}
