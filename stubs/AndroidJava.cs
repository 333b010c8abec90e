// Stand-in for Unity's Android bridge (AndroidJavaClass, AndroidJavaObject, AndroidJavaException):
// a Java class is found by its simple name among the phone-side stand-ins in Phone.cs, and its
// members are reached by name. While PhoneState.fail is set, every call fails as on a broken phone.
using System;
using System.Linq;
using System.Reflection;
using Phone;

namespace UnityEngine
{
    public class AndroidJavaException : Exception
    {
        public AndroidJavaException(string message) : base(message)
        {
        }
    }

    public class AndroidJavaObject
    {
        protected Type type;
        private readonly object target;

        protected AndroidJavaObject()
        {
        }

        internal AndroidJavaObject(object target)
        {
            this.target = target;
            type = target.GetType();
        }

        public void Call(string methodName, params object[] args)
        {
            Invoke(target, methodName, args);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            return Wrap<T>(Invoke(target, methodName, args));
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            return Wrap<T>(Invoke(null, methodName, args));
        }

        public T GetStatic<T>(string fieldName)
        {
            FailIfBroken();
            FieldInfo field = type.GetField(fieldName, BindingFlags.Public | BindingFlags.Static);
            if (field == null)
            {
                throw new AndroidJavaException("java.lang.NoSuchFieldError: " + fieldName);
            }
            return Wrap<T>(field.GetValue(null));
        }

        private object Invoke(object instance, string methodName, object[] args)
        {
            FailIfBroken();
            // This stub matches on name, static-ness and argument count only and takes the first
            // hit, ignoring argument types. Unity instead looks up a Java method by a JNI
            // signature built from the arguments' types.
            MethodInfo method = type.GetMethods().FirstOrDefault(m => m.Name == methodName && m.IsStatic == (instance == null) && m.GetParameters().Length == args.Length);
            if (method == null)
            {
                throw new AndroidJavaException("java.lang.NoSuchMethodError: " + methodName);
            }
            try
            {
                return method.Invoke(instance, args.Select(a => a is AndroidJavaObject j ? j.target : a).ToArray());
            }
            catch (TargetInvocationException e)
            {
                throw new AndroidJavaException(e.InnerException.Message);
            }
        }

        private static void FailIfBroken()
        {
            if (PhoneState.fail)
            {
                throw new AndroidJavaException("java.lang.RuntimeException: the phone side failed");
            }
        }

        private static T Wrap<T>(object value)
        {
            if (typeof(T) == typeof(AndroidJavaObject))
            {
                return (T)(object)(value == null ? null : new AndroidJavaObject(value));
            }
            return (T)value;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
        {
            type = typeof(PhoneState).Assembly.GetType("Phone." + className.Split('.').Last());
            if (type == null)
            {
                throw new AndroidJavaException("java.lang.ClassNotFoundException: " + className);
            }
        }
    }
}
