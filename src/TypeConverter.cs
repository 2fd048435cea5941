/*
 * Wraps a native IL2CPP generic delegate type that converts a TSource into a TDestination so
 * managed code can build and call it. The static constructor resolves the closed native class and
 * its method infos once per type pair. Instances either wrap an existing native pointer or convert
 * a managed delegate, and Invoke calls the native method through the IL2CPP runtime.
 */
using System;
using System.Runtime.InteropServices;
using Il2CppInterop.Runtime;
using Il2CppInterop.Runtime.InteropTypes;
using Il2CppInterop.Runtime.InteropTypes.Arrays;
using Il2CppInterop.Runtime.Runtime;

namespace Unity.Properties
{
    public unsafe sealed class TypeConverter<TSource, TDestination> : Il2CppSystem.MulticastDelegate
    {
        private static readonly IntPtr NativeMethodInfoPtr__ctor_Public_Void_Object_IntPtr_0;
        private static readonly IntPtr NativeMethodInfoPtr_Invoke_Public_Virtual_New_TDestination_byref_TSource_0;

        static TypeConverter()
        {
            // Closes the open native TypeConverter`2 over the native classes of TSource and
            // TDestination and stores that class pointer; the method lookups below read it, so
            // this must run first.
            Il2CppClassPointerStore<TypeConverter<TSource, TDestination>>.NativeClassPtr = IL2CPP.il2cpp_class_from_type(Il2CppSystem.Type.internal_from_handle(IL2CPP.il2cpp_class_get_type(IL2CPP.GetIl2CppClass("UnityEngine.PropertiesModule.dll", "Unity.Properties", "TypeConverter`2"))).MakeGenericType(new Il2CppReferenceArray<Il2CppSystem.Type>(new Il2CppSystem.Type[] {
Il2CppSystem.Type.internal_from_handle(IL2CPP.il2cpp_class_get_type(Il2CppClassPointerStore<TSource>.NativeClassPtr)), 
Il2CppSystem.Type.internal_from_handle(IL2CPP.il2cpp_class_get_type(Il2CppClassPointerStore<TDestination>.NativeClassPtr)), 
})).TypeHandle.value);
            NativeMethodInfoPtr__ctor_Public_Void_Object_IntPtr_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<TypeConverter<TSource, TDestination>>.NativeClassPtr, 100663645);
            // Both method infos are found by metadata token on the closed class, not by name.
            NativeMethodInfoPtr_Invoke_Public_Virtual_New_TDestination_byref_TSource_0 = IL2CPP.GetIl2CppMethodByToken(Il2CppClassPointerStore<TypeConverter<TSource, TDestination>>.NativeClassPtr, 100663646);
        }

        public TypeConverter(IntPtr pointer) : base(pointer)
        {

        }

        /// <summary>
        /// Makes a native delegate from the given managed method and wraps it.
        /// </summary>
        public TypeConverter(Delegate method) : this(DelegateSupport.ConvertDelegate<TypeConverter<TSource, TDestination>>(method).Pointer)
        {
        }

        /// <summary>
        /// Calls the native delegate, passing the source by reference.
        /// </summary>
        public TDestination Invoke(ref TSource value)
        {
            // The single argument slot holds a handle to the source value.
            IntPtr* args = stackalloc IntPtr[] { GCHandle.ToIntPtr(GCHandle.Alloc(value)) };
            IntPtr exc = default;
            // Any native exception pointer is written to exc.
            IntPtr result = IL2CPP.il2cpp_runtime_invoke(NativeMethodInfoPtr_Invoke_Public_Virtual_New_TDestination_byref_TSource_0, Pointer, (void**)args, ref exc);
            // Reading args[0] back gives the caller any change the native side made to the by-ref
            // source.
            value = IL2CPP.PointerToValueGeneric<TSource>(args[0], false, true);
            return IL2CPP.PointerToValueGeneric<TDestination>(result, false, true);
        }
    }
}
