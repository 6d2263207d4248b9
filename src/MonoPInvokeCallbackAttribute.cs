using System;

// ReSharper disable once CheckNamespace

/// <summary>
/// Metadata attribute adding a requirement that the given function can be
/// called from unmanaged code.
///
/// Specifying this allows using the function as a callback for a native
/// library.
/// </summary>
public sealed class MonoPInvokeCallbackAttribute : Attribute
{
    /// <summary>
    /// Initializes a new instance of the <see cref="MonoPInvokeCallbackAttribute"/> class.
    /// </summary>
    /// <param name="type">Type.</param>
    public MonoPInvokeCallbackAttribute(Type type)
    {
    }
}
