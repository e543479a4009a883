using System;

/// <summary>
/// Marks a static method that reads the server config (InitConfigTool.Init).
/// </summary>
[AttributeUsage(AttributeTargets.Method)]
public class InitConfigAttribute : Attribute
{
}
