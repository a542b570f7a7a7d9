using System;

/// <summary>
/// Marks a field as shown but not editable in the inspector; it does nothing at run time.
/// </summary>
public class ReadOnlyAttribute : Attribute
{
}
