/*
 * Resolves integer metadata tokens into runtime type and field handles, working against the module
 * of the assembly that holds this class. The static constructor fills the shared moduleHandle
 * once, before any static member runs, and the two resolve methods then read it. The other helpers
 * each wrap a single reflection call, and every member is kept out of inlining.
 */
namespace RuntimeHandles
{
    using RuntimeSupport;
    using System;
    using System.Reflection;
    using System.Runtime.CompilerServices;

    internal partial class MetadataResolver
    {
        /// <summary>
        /// Shared by both resolve methods; it is assigned only in the static constructor.
        /// </summary>
        internal static ModuleHandle moduleHandle;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static RuntimeTypeHandle ResolveTypeHandle(int token)
        {
            // The token must come from this module's metadata, or the lookup throws.
            return moduleHandle.GetRuntimeTypeHandleFromMetadataToken(token);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static RuntimeFieldHandle ResolveFieldHandle(int token)
        {
            return moduleHandle.GetRuntimeFieldHandleFromMetadataToken(token);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public MetadataResolver()
        {
            // If no part of the class implements bnt, the compiler removes this call.
            bnt(this);
        }

        static partial void bnt(MetadataResolver resolver);

        [MethodImpl(MethodImplOptions.NoInlining)]
        static MetadataResolver()
        {
            // Chain: type handle to Type, then its Assembly, then the Module array, then the first
            // module's handle.
            moduleHandle = GetModuleHandle(((object[]) GetModules(GetTypeFromHandle(typeof(MetadataResolver).TypeHandle).Assembly))[0]);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool ReturnTrue()
        {
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool ReturnFalse()
        {
            return false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Type GetTypeFromHandle(RuntimeTypeHandle handle)
        {
            return Type.GetTypeFromHandle(handle);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetModules(object assembly)
        {
            return ((Assembly) assembly).GetModules();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static ModuleHandle GetModuleHandle(object module)
        {
            return ((Module) module).ModuleHandle;
        }
    }
}
