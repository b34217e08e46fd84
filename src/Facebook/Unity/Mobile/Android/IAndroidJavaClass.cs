/*
 * Static calls on an Android Java class come in two shapes: void with arguments, or typed return
 * with no arguments.
 */
namespace Facebook.Unity.Mobile.Android
{
    internal interface IAndroidJavaClass
    {
        void CallStatic(string methodName, params object[] args);

        T CallStatic<T>(string methodName);
    }
}
