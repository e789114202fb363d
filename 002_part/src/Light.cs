/*
 * Holds the RPC target modes and a reflection check for whether an object's type has a method of
 * the given name, public or non-public, instance or static.
 */
using UnityEngine;
using System;
using System.Reflection;

public static class Light
{
    public enum Mode
    {
        All,
        Server,
        Others,
        Self
    }

    public static bool HasMethod(UnityEngine.Object objectToCheck, string methodName)
    {
        Type type = objectToCheck.GetType();
        return type.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic) != null;
    }
}
