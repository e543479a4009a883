using System;

/// <summary>
/// Marks a static method that reads the player's saved game_data from the server.
/// </summary>
[AttributeUsage(AttributeTargets.Method)]
public class InitGameDataAttribute : Attribute
{
}
