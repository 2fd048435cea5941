// Stand-in for a game's native runtime and the Il2CppInterop library, with the members src/ calls.
// A native pointer is a GCHandle to an object, a class pointer a System.Type's handle, a native
// delegate the one-argument delegate it was made from. PointerToValueGeneric frees what it reads.
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.InteropServices;
using Il2CppInterop.Runtime.InteropTypes;
using Il2CppInterop.Runtime.InteropTypes.Arrays;

namespace Il2CppInterop.Runtime
{
    public static unsafe class IL2CPP
    {
        /// <summary>
        /// Ignores assemblyName and searches loaded assemblies, unlike Il2CppInterop, which looks
        /// in the named assembly.
        /// </summary>
        public static IntPtr GetIl2CppClass(string assemblyName, string namespaceName, string className)
        {
            return AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(namespaceName + "." + className)).First(t => t != null).TypeHandle.Value;
        }

        /// <summary>
        /// Returns the class pointer itself, whereas IL2CPP returns a separate type pointer.
        /// </summary>
        public static IntPtr il2cpp_class_get_type(IntPtr klass) => klass;

        public static IntPtr il2cpp_class_from_type(IntPtr type) => type;

        public static IntPtr GetIl2CppMethodByToken(IntPtr clazz, int token) => token;

        public static IntPtr il2cpp_runtime_invoke(IntPtr method, IntPtr obj, void** param, ref IntPtr exc)
        {
            Delegate target = (Delegate)GCHandle.FromIntPtr(obj).Target;
            GCHandle argument = GCHandle.FromIntPtr((IntPtr)param[0]);
            object[] args = { argument.Target };
            object result = target.DynamicInvoke(args);
            argument.Target = args[0];
            return GCHandle.ToIntPtr(GCHandle.Alloc(result));
        }

        /// <summary>
        /// Both flags are ignored here, unlike Il2CppInterop, which uses them to decide how to read
        /// the pointer.
        /// </summary>
        public static T PointerToValueGeneric<T>(IntPtr objectPointer, bool isFieldPointer, bool valueTypeWouldBeBoxed)
        {
            GCHandle handle = GCHandle.FromIntPtr(objectPointer);
            T value = (T)handle.Target;
            handle.Free();
            return value;
        }
    }

    public static class DelegateSupport
    {
        public static T ConvertDelegate<T>(Delegate @delegate) where T : Il2CppObjectBase
        {
            return (T)Activator.CreateInstance(typeof(T), GCHandle.ToIntPtr(GCHandle.Alloc(@delegate)));
        }
    }
}

namespace Il2CppInterop.Runtime.Runtime
{
    public static class Il2CppClassPointerStore<T>
    {
        public static IntPtr NativeClassPtr = typeof(T).TypeHandle.Value;
    }
}

namespace Il2CppInterop.Runtime.InteropTypes
{
    public class Il2CppObjectBase(IntPtr pointer)
    {
        public IntPtr Pointer { get; } = pointer;
    }
}

namespace Il2CppInterop.Runtime.InteropTypes.Arrays
{
    public class Il2CppReferenceArray<T>(T[] arr) : ReadOnlyCollection<T>(arr);
}

namespace Il2CppSystem
{
    public class MulticastDelegate(IntPtr pointer) : Il2CppObjectBase(pointer);

    public struct RuntimeTypeHandle
    {
        public IntPtr value;
    }

    public class Type(System.Type type)
    {
        private readonly System.Type m_Type = type;

        public RuntimeTypeHandle TypeHandle => new RuntimeTypeHandle { value = m_Type.TypeHandle.Value };

        public static Type internal_from_handle(IntPtr handle) => new Type(System.Type.GetTypeFromHandle(System.RuntimeTypeHandle.FromIntPtr(handle)));

        public Type MakeGenericType(Il2CppReferenceArray<Type> typeArguments) => new Type(m_Type.MakeGenericType(typeArguments.Select(t => t.m_Type).ToArray()));
    }
}
