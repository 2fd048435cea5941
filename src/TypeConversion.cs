using System;
using System.Collections.Generic;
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
        public static ConversionRegistry s_GlobalConverters = new ConversionRegistry();
        
        /// <summary>
        /// Registers the converter for its source and destination types, replacing any earlier one.
        /// </summary>
        public static void Register<TSource, TDestination>(TypeConverter<TSource, TDestination> converter)
        {
            s_GlobalConverters.Register(typeof(TSource), typeof(TDestination), converter);
        }

        /// <summary>
        /// Converts through the converter registered for both types, if there is one.
        /// </summary>
        public static bool TryConvert<TSource, TDestination>(ref TSource value, out TDestination destination)
        {
            if (s_GlobalConverters.TryGetConverter(typeof(TSource), typeof(TDestination), out var converter))
            {
                destination = ((TypeConverter<TSource, TDestination>)converter).Invoke(ref value);
                return true;
            }

            destination = default;
            return false;
        }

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

    /// <summary>
    /// Holds one converter for each pair of source and destination types.
    /// </summary>
    public class ConversionRegistry
    {
        private readonly Dictionary<(Type, Type), object> m_Converters = new Dictionary<(Type, Type), object>();

        /// <summary>
        /// Registers the converter for the given types.
        /// </summary>
        public void Register(Type source, Type destination, object converter)
        {
            m_Converters[(source, destination)] = converter;
        }

        /// <summary>
        /// Gets the converter registered for the given types.
        /// </summary>
        public bool TryGetConverter(Type source, Type destination, out object converter)
        {
            return m_Converters.TryGetValue((source, destination), out converter);
        }
    }
}
