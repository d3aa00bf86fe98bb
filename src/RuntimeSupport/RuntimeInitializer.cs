/*
 * Both the static Initialize method and the static constructor have empty bodies. The instance
 * constructor only passes itself to the partial method bnn, and the compiler removes that call
 * when no part implements it.
 */
namespace RuntimeSupport
{
    using RuntimeHandles;
    using System.Runtime.CompilerServices;

    internal partial class RuntimeInitializer
    {
        private static bool initialized;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void Initialize()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public RuntimeInitializer()
        {
            bnn(this);
        }

        static partial void bnn(RuntimeInitializer initializer);

        [MethodImpl(MethodImplOptions.NoInlining)]
        static RuntimeInitializer()
        {
        }
    }
}
