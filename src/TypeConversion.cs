using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Unity.Properties
{
    /// <summary>
    /// Describes the entry point for type conversions.
    /// </summary>
    public abstract partial class TypeConversion
    {
        [StructLayout(LayoutKind.Explicit)]
        public struct Unsafe
        {
        }

        /// <summary>
        /// Contains all primitive type conversion converters, such as primitive to string and vice-versa.
        /// </summary>
        public abstract class PrimitivesConverters
        {
        }

        /// <summary>
        /// Global converter registry. 
        /// </summary>
        public static ConversionRegistry s_GlobalConverters;
        
        /// <summary>
        /// Converts the given source to the requested destination type. 
        /// </summary>
        /// <param name="value"></param>
        /// <typeparam name="TSource"></typeparam>
        /// <typeparam name="TDestination"></typeparam>
        /// <returns></returns>
        public static TDestination Convert<TSource, TDestination>(ref TSource value)
        {
            // The source is passed by reference and forwarded unchanged, so converters receive the
            // caller's variable rather than a copy.
            if (TryConvert(ref value, out TDestination converted))
            {
                return converted;
            }

            // Reaching this point means TryConvert reported failure, so Convert never hands back a
            // default value silently; the message names both the source and destination types so
            // the missing registration can be identified.
            throw new System.InvalidOperationException($"{nameof(TypeConversion)} no converter has been registered for SrcType=[{typeof(TSource)}] to DstType=[{typeof(TDestination)}]");
        }
    }
}
