/*
 * Registers primitive converters, then prints each argument with its Guid conversion.
 */
using System;
using Unity.Properties;

TypeConversion.PrimitiveConverters.Register();
foreach (string argument in args)
{
    string value = argument;
    Console.WriteLine($"{argument} -> {TypeConversion.Convert<string, Guid>(ref value)}");
}
