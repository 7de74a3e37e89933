using System;
using UnityEngine;

/// <summary>
/// The game's log. ThrowException logs the message as an error and then throws, so a caller's
/// dummy return after it is reached only if the exception is caught further up.
/// </summary>
public static class CSLog
{
    public static void Log(string message, params object[] args)
    {
        // The message is formatted only when arguments are given, so text with braces logs as is.
        Debug.Log(args != null && args.Length > 0 ? string.Format(message, args) : message);
    }

    public static void LogWarning(string message)
    {
        Debug.LogWarning(message);
    }

    public static void LogError(string message)
    {
        Debug.LogError(message);
    }

    public static void ThrowException(string message)
    {
        Debug.LogError(message);
        throw new Exception(message);
    }
}
