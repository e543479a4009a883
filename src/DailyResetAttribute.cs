using System;

/// <summary>
/// Marks a static method that runs when a new day starts.
/// </summary>
[AttributeUsage(AttributeTargets.Method)]
public class DailyResetAttribute : Attribute
{
}
