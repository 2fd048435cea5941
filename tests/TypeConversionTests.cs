/*
 * Checks TypeConversion's static registry: primitive converters parse strings into Guids, a later
 * registration for the same pair replaces the earlier one, and an unregistered pair fails.
 * Registrations persist across tests, so the last test relies on none registering a
 * byte-to-DateTime converter.
 */
using System;
using Unity.Properties;
using Xunit;

public class TypeConversionTests
{
    [Fact]
    public void PrimitiveConvertersParseGuids()
    {
        TypeConversion.PrimitiveConverters.Register();
        string text = "0f8fad5b-d9cb-469f-a165-70867728950e", malformed = "not a guid";
        Assert.Equal(new Guid(text), TypeConversion.Convert<string, Guid>(ref text));
        // Unparsable text is expected to give Guid.Empty, not an exception.
        Assert.Equal(Guid.Empty, TypeConversion.Convert<string, Guid>(ref malformed));
    }

    [Fact]
    public void LaterConverterIsUsedAlsoThroughItsPointerAndChangesCallersVariable()
    {
        TypeConversion.Register(new TypeConverter<int, string>((ref int x) => "earlier"));
        var later = new TypeConverter<int, string>((ref int x) => (x++).ToString());
        TypeConversion.Register(later);
        int value = 41;
        Assert.Equal("41", TypeConversion.Convert<int, string>(ref value));
        Assert.Equal("42", new TypeConverter<int, string>(later.Pointer).Invoke(ref value));
        // Both calls pass value by ref and the converter post-increments it: 41 is read and
        // becomes 42, then 42 is read and becomes 43.
        Assert.Equal(43, value);
    }

    [Fact]
    public void MissingConverterFails()
    {
        byte value = 1;
        Assert.False(TypeConversion.TryConvert(ref value, out DateTime _));
        var error = Assert.Throws<InvalidOperationException>(() => TypeConversion.Convert<byte, DateTime>(ref value));
        Assert.Contains("SrcType=[System.Byte] to DstType=[System.DateTime]", error.Message);
    }
}
