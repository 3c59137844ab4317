// Stand-ins for the obfuscator's call proxies: each forwards to the WPF call its call sites show.
using System;
using System.Windows;
using System.Windows.Media;

/// <summary>Reads a dependency property.</summary>
public sealed class SharedHolderB14
{
    public static readonly SharedHolderB14 Instance = new SharedHolderB14();

    public static object tsjMlQ3dj(DependencyObject target, DependencyProperty property, SharedHolderB14 holder) => target.GetValue(property);
}

/// <summary>Writes a dependency property.</summary>
public sealed class SlotHolder134
{
    public static readonly SlotHolder134 Instance = new SlotHolder134();

    public static void tsjMlQ3dj(DependencyObject target, DependencyProperty property, object value, SlotHolder134 holder) => target.SetValue(property, value);
}

/// <summary>Registers a dependency property.</summary>
public sealed class SharedHolderB20
{
    public static readonly SharedHolderB20 Instance = new SharedHolderB20();

    public static DependencyProperty tsjMlQ3dj(string name, Type propertyType, Type ownerType, PropertyMetadata metadata, SharedHolderB20 holder) =>
        DependencyProperty.Register(name, propertyType, ownerType, metadata);
}

/// <summary>Turns a type handle into its type.</summary>
public sealed class SharedHolderA89
{
    public static readonly SharedHolderA89 Instance = new SharedHolderA89();

    public static Type tsjMlQ3dj(RuntimeTypeHandle handle, SharedHolderA89 holder) => Type.GetTypeFromHandle(handle);
}

/// <summary>Parses a colour.</summary>
public sealed class SharedHolderB43
{
    public static readonly SharedHolderB43 Instance = new SharedHolderB43();

    public static object tsjMlQ3dj(string text, SharedHolderB43 holder) => ColorConverter.ConvertFromString(text);
}
