using System.Collections.Generic;
using SmartLocalization;

public static class MapMethods
{
    /// <summary>
    /// Every playable map, GreenHills to DangerousCliffs; InvalidMap is left out.
    /// </summary>
    public static List<Map> GetAllMaps()
    {
        List<Map> maps = new List<Map>();
        for (int i = (int)Map.GreenHills; i <= (int)Map.DangerousCliffs; i++)
        {
            maps.Add((Map)i);
        }
        return maps;
    }

    /// <summary>
    /// Name of the map's assets under Maps/Instances, Maps/MapsData, Maps/MapsSpots and
    /// Maps/MapsThumbnail in Resources.
    /// </summary>
    public static string GetResourceName(this Map map)
    {
        switch (map)
        {
            case Map.GreenHills:        return "GreenHills";
            case Map.Islands:           return "Islands";
            case Map.ForgottenIslands:  return "ForgottenIslands";
            case Map.Icebergs:          return "Icebergs";
            case Map.NorthMountains:    return "NorthMountains";
            case Map.Canals:            return "Canals";
            case Map.DangerousCliffs:   return "DangerousCliffs";
            default:
                CSLog.ThrowException("Unknown map:" + (int)map);
                return null;
        }
    }

    /// <summary>
    /// Text keys follow the port ones: "Map" + name + "Name", e.g. "MapGreenHillsName".
    /// </summary>
    public static string GetTranslatedName(this Map map)
    {
        return LanguageManager.Instance.GetTextValue("Map" + map.GetResourceName() + "Name");
    }
}
