/*
 * Global map manager that records the chosen map and weather and loads each map's assets from
 * Resources by the map's resource name. SetCurrentMap only stores the choice and loads nothing.
 * InstantiateMap loads the map's instance prefab, clones it, and calls Init on the clone with
 * freshly loaded map data and spots. The clone is kept for later lookups.
 */
using System.Collections.Generic;
using UnityEngine;

public class MapsManager : MonoBehaviour
{
	private static MapsManager		sInstance;
	private Map						mCurrentMap = Map.DangerousCliffs;
	private Weather					mCurrentWeather;
	private MapInstance				mCurrentInstantiatedMap;

	//Initialization

	public static MapsManager Instance
	{
		// Created lazily on first access, on a new GameObject that persists across scene loads.
		get
		{
			if (sInstance == null)
			{
				GameObject go = new GameObject(typeof(MapsManager).Name);
				sInstance = go.AddComponent<MapsManager>();
				DontDestroyOnLoad(go);
			}
			return sInstance;
		}
	}

	public void SetCurrentMap(Map map , Weather weather)
	{
		mCurrentMap = map;
		mCurrentWeather = weather;
	}

	public int PlayersNeeded(Map map)
	{
		MapSpots spots = GetMapSpots(map);
		// Doubles the team spot count: for example, 4 team spots give 8 players.
		return spots.TeamSpotsCount()*2;
	}

	public Texture2D GetMapThumbnail(Map map)
	{
		return Resources.Load<Texture2D>("Maps/MapsThumbnail/" + MapMethods.GetResourceName(map));
	}

	public void InstantiateMap(Map map , Weather weather)
	{
		mCurrentInstantiatedMap = Resources.Load<MapInstance>("Maps/Instances/" + MapMethods.GetResourceName(map));
		mCurrentInstantiatedMap = Instantiate<MapInstance>(mCurrentInstantiatedMap);
		mCurrentInstantiatedMap.name = MapMethods.GetResourceName(map);

		mCurrentInstantiatedMap.Init(GetMapData(map), GetMapSpots(map));
	}

	public MapInstance	GetCurrentMapInstance() { return mCurrentInstantiatedMap; }
	public Map			GetCurrentMap()			{ return mCurrentMap; }
	public Weather		GetCurrentWeather()		{ return mCurrentWeather; }

	public Map GetRandomMap()
	{
		List<Map> maps = MapMethods.GetAllMaps();
		return maps[MyMath.GetRandomInt(0,maps.Count-1)];
	}

	/// <summary>
	/// Despite the name, each listed map always gets the same fixed weather.
	/// </summary>
	public Weather GetRandomWeather(Map map)
	{
		switch (map)
		{
			case Map.GreenHills:		return Weather.Evening;
			case Map.Islands:			return Weather.Sunny;
			case Map.ForgottenIslands:	return Weather.Rain;
			case Map.Icebergs:			return Weather.Evening;
			case Map.NorthMountains:	return Weather.Snow;
			case Map.Canals:			return Weather.Cloudy;
			case Map.DangerousCliffs:	return Weather.Sunny;
		}

		// Maps missing from the switch reach this point; the Evening return is used only if this
		// call returns.
		CSLog.ThrowException("Unknown map:" + (int)map);
		return Weather.Evening;
	}

	public MapData GetMapData(Map map)
	{
		return Resources.Load<MapData>("Maps/MapsData/" + MapMethods.GetResourceName(map));
	}

	public MapSpots GetMapSpots(Map map)
	{
		return Resources.Load<MapSpots>("Maps/MapsSpots/" + MapMethods.GetResourceName(map));
	}

}
