// Stand-in for Unity's bridge to Android (AndroidJavaClass, AndroidJavaObject): an intent records what is set on it,
// static fields answer their Android names, and startActivity prints the intent instead of starting it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        public string className, action, type, value;
        public Dictionary<string, object> extras = new Dictionary<string, object>();
        public AndroidJavaObject target;

        public AndroidJavaObject(string className)
        {
            this.className = className;
        }

        public T GetStatic<T>(string fieldName)
        {
            if (fieldName.StartsWith("ACTION_"))
                return (T)(object)("android.intent.action." + fieldName.Substring(7));
            if (fieldName.StartsWith("EXTRA_"))
                return (T)(object)("android.intent.extra." + fieldName.Substring(6));
            return (T)(object)new AndroidJavaObject(fieldName);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            if (methodName == "setAction")
                action = (string)args[0];
            if (methodName == "setType")
                type = (string)args[0];
            if (methodName == "putExtra")
                extras[(string)args[0]] = args[1];
            return (T)(object)this;
        }

        public void Call(string methodName, params object[] args)
        {
            if (methodName == "startActivity")
                Console.WriteLine(className + ".startActivity: " + args[0]);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            if (methodName == "createChooser")
                return (T)(object)new AndroidJavaObject("chooser") { target = (AndroidJavaObject)args[0], value = (string)args[1] };
            // Any static call other than createChooser gives an object that prints as its first
            // argument, whatever the method; the real call runs the Java method.
            return (T)(object)new AndroidJavaObject(className) { value = (string)args[0] };
        }

        public override string ToString()
        {
            if (action == null)
                return target == null ? value : "chooser '" + value + "' for " + target;
            return "intent " + action + ", type " + type + string.Concat(extras.Select(e => ", " + e.Key + "=" + e.Value));
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
