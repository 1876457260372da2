using System;

/// <summary>
/// Ties an eUI value to the GUIBase class that it stands for.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class aUIAttribute : Attribute
{
    public Type ClassType { get; private set; }

    public aUIAttribute(Type classType)
    {
        ClassType = classType;
    }

    /// <summary>
    /// Null for a value with no attribute, such as eUI.None.
    /// </summary>
    public static Type GetClassType(eUI ui)
    {
        var attribute = (aUIAttribute)GetCustomAttribute(typeof(eUI).GetField(ui.ToString()), typeof(aUIAttribute));
        return attribute == null ? null : attribute.ClassType;
    }
}
