using System;

namespace Unity.Properties
{
    partial class TypeConversion
    {
        /// <summary>
        /// Contains all the converters for primitive conversions.
        /// </summary>
        public abstract class PrimitiveConverters
        {
            /// <summary>
            /// Will register all the primitive converters.
            /// </summary>
            /// <remarks>
            /// These are intended to work in the player only. The editor will do this automatically.
            /// </remarks>
            public static void Register()
            {
                // Guid
                TypeConversion.Register(new TypeConverter<string, Guid>((ref string x) => Guid.TryParse(x, out var v) ? v : Guid.Empty));
            }
        }
    }
}
