using System;
using System.Reflection;
using LitJson;
using UnityEngine;

public static class InitConfigTool
{
    /// <summary>
    /// Runs every static method of the game marked with attribute, handing it data when it takes a
    /// parameter. Each runs on its own, so one that throws does not stop the rest.
    /// </summary>
    public static void Init(Type attribute, JsonData data)
    {
        foreach (Type type in typeof(InitConfigTool).Assembly.GetTypes())
        {
            foreach (MethodInfo method in type.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (!method.IsDefined(attribute, false)) continue;
                try
                {
                    method.Invoke(null, method.GetParameters().Length > 0 ? new object[] { data } : null);
                }
                catch (Exception e)
                {
                    Debug.LogError($"{type.Name}.{method.Name}执行失败--{e.InnerException ?? e}");
                }
            }
        }
    }
}
