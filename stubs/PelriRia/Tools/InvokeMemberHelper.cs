// Stand-in for the maker's PelriRia.Tools.InvokeMemberHelper (the maker's library is not to be had):
// late-bound calls made under an invariant culture, so the host never sees the user's locale.
using System;
using System.Globalization;
using System.Reflection;
using System.Threading;

namespace PelriRia.Tools
{
    public static class InvokeMemberHelper
    {
        public static object InvokeMethodInternational(object target, string name, params object[] args)
        {
            return Invoke(target, name, BindingFlags.InvokeMethod, args);
        }

        public static object GetPropertyInternational(object target, string name, params object[] args)
        {
            return Invoke(target, name, BindingFlags.GetProperty, args);
        }

        public static void SetPropertyInternational(object target, string name, params object[] args)
        {
            Invoke(target, name, BindingFlags.SetProperty, args);
        }

        /// <summary>
        /// Binds by name on the object's type, or on one of its interfaces when the type implements
        /// the member explicitly; the thread culture is invariant for the duration of the call.
        /// </summary>
        static object Invoke(object target, string name, BindingFlags kind, object[] args)
        {
            if (target == null)
                throw new ArgumentNullException("target");
            BindingFlags flags = kind | BindingFlags.Public | BindingFlags.Instance | BindingFlags.OptionalParamBinding;
            Type type = FindType(target.GetType(), name);
            CultureInfo saved = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            try
            {
                return type.InvokeMember(name, flags, null, target, args, CultureInfo.InvariantCulture);
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException ?? e;
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = saved;
            }
        }

        static Type FindType(Type type, string name)
        {
            if (type.IsCOMObject || type.GetMember(name, BindingFlags.Public | BindingFlags.Instance).Length > 0)
                return type;
            foreach (Type iface in type.GetInterfaces())
            {
                if (iface.GetMember(name, BindingFlags.Public | BindingFlags.Instance).Length > 0)
                    return iface;
            }
            return type;
        }
    }
}
