using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Analytics events, written as one log line each with their parameters.
/// </summary>
public static class LogManager
{
    public static void LogCustom(string eventName, Dictionary<string, object> parameters = null)
    {
        string line = "Event " + eventName;
        if (parameters != null)
        {
            foreach (var parameter in parameters)
                line += " " + parameter.Key + "=" + parameter.Value;
        }
        Debug.Log(line);
    }
}
