/*
 * Stores the chosen port in saved data as a string and converts between Port values and their
 * strings. GetCurrentPort reads the saved value, defaulting to London when nothing is saved, and
 * parses it with FromString. SetCurrentPort writes the AsString form, so AsString and FromString
 * must keep the same spellings.
 */
using System.Collections.Generic;
using UnityEngine;

public class PortsManager
{
  public Port GetCurrentPort()
  {
    string savePortKey = SaveKeys.GetCurrentPortKey();
    string savedPort = SavedData.Instance.GetString(savePortKey, Port.London.AsString());
    return PortMethods.FromString(savedPort);
  }

  public void SetCurrentPort(Port port)
  {
    string savePortKey = SaveKeys.GetCurrentPortKey();
    SavedData.Instance.SetString(savePortKey, port.AsString());
  }
}

public static class PortMethods
{
  public static List<Port> GetAllSpecifications()
  {
    List<Port> allPorts = new List<Port>();
    // The loop relies on Empty being the first enum value and London the last; a port added after
    // London would be left out.
    for (int i = (int)Port.Empty; i <= (int)Port.London; i++)
    {
      allPorts.Add((Port)i);
    }
    return allPorts;
  }

  public static string GetNameKey(this Port port)
  {
    switch (port)
    {
      case Port.Empty: return "PortEmptyName";
      case Port.Italy: return "PortItalyName";
      case Port.London: return "PortLondonName";
    }
    // Reached only for a value outside the three named ports, such as an integer cast to Port.
    CSLog.ThrowException("Unknown port:" + (int)port);
    return null;
  }

  public static string GetResourceName(this Port port)
  {
    switch (port)
    {
      case Port.Empty: return "Empty";
      case Port.Italy: return "Italy";
      case Port.London: return "London";
    }
    CSLog.ThrowException("Unknown port:" + (int)port);
    return null;
  }

  public static string AsString(this Port port)
  {
    switch (port)
    {
      case Port.Empty: return "PortEmpty";
      case Port.Italy: return "PortItaly";
      case Port.London: return "PortLondon";
    }
    CSLog.ThrowException("Unknown port:" + (int)port);
    return null;
  }

  public static Port FromString(string s)
  {
    if (s == Port.Empty.AsString()) { return Port.Empty; }
    if (s == Port.Italy.AsString()) { return Port.Italy; }
    if (s == Port.London.AsString()) { return Port.London; }

    // If reporting returns instead of throwing, an unrecognized saved string maps to Empty.
    CSLog.ThrowException("Unable to convert string to Port:" + s);

    return Port.Empty;
  }
}
