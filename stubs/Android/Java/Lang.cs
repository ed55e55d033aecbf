// Stand-in for Java.Lang (Throwable, Exception, Thread's uncaught-exception handler, JavaSystem.Exit) and
// the Android.Runtime glue that bindings use (Register, JNINativeWrapper, JniHandleOwnership, GetObject).
using System;
using Android.StandIn;

namespace Java.Lang
{
    public partial class Object
    {
        // Bindings wrap a Java handle; here the "handle" is never used.
        public static T GetObject<T>(IntPtr jnienv, IntPtr handle, Android.Runtime.JniHandleOwnership transfer) where T : class => null;

        /// <summary>
        /// Always null in this stub, whereas the Android runtime returns a managed wrapper for the
        /// handle.
        /// </summary>
        public static T GetObject<T>(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) where T : class => null;
    }

    public class Throwable : System.Exception
    {
        public Throwable(string message = null, System.Exception inner = null) : base(message, inner)
        {
        }
    }

    public class Exception : Throwable
    {
        public Exception(string message = null) : base(message)
        {
        }
    }

    public class Thread : Object
    {
        public interface IUncaughtExceptionHandler
        {
            void UncaughtException(Thread t, Throwable e);
        }

        static IUncaughtExceptionHandler defaultHandler;
        static Action<System.Exception> print;

        public static IUncaughtExceptionHandler DefaultUncaughtExceptionHandler
        {
            get => defaultHandler;
            set
            {
                defaultHandler = value;
                // An exception escaping main-looper work is the stand-in's uncaught exception.
                var looper = StandInDevice.MainLooper;
                print ??= looper.UnhandledException;
                looper.UnhandledException = e =>
                {
                    print?.Invoke(e);
                    defaultHandler?.UncaughtException(CurrentThread(), e as Throwable ?? new Throwable(e.Message, e));
                };
            }
        }

        public static Thread CurrentThread() => new Thread();
    }

    public static class JavaSystem
    {
        public static void Exit(int status) => StandInDevice.Exit(status);
    }
}

namespace Android.Runtime
{
    public enum JniHandleOwnership
    {
        DoNotTransfer = 0,
        TransferLocalRef = 1,
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class RegisterAttribute : Attribute
    {
        public RegisterAttribute(string name, string signature = null, string connector = null)
        {
            Name = name;
        }

        public string Name { get; }
    }

    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public sealed class GeneratedEnumAttribute : Attribute
    {
    }

    public static class JNINativeWrapper
    {
        /// <summary>
        /// Returns the delegate unchanged in this stub, unlike Xamarin.Android, which wraps it for
        /// exception marshaling.
        /// </summary>
        public static Delegate CreateDelegate(Delegate dlg) => dlg;
    }

    public static class ResourceIdManager
    {
        public static void UpdateIdValues()
        {
        }
    }
}
