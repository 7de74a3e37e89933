/*
 * Sets up a loaded map in the scene. Init copies the given map data and spots, creates level
 * boundaries sized from that data, and builds a path finder for the same size. It then applies the
 * map's sky, fog and ambient lighting to the global render settings. The getters return these
 * copies, so they are meaningful only after Init has run.
 */
using UnityEngine;

public class MapInstance : MonoBehaviour
{
	[SerializeField] private LevelBoundaries mLevelBoundaries;

	private MapData   mMapData;
	private MapSpots  mMapSpots;
	private MapPathFinder mPathFinder;

	

	public void Init(MapData data , MapSpots spots)
	{
		transform.position = Vector3.zero;

		mMapData = Instantiate<MapData>(data);
		mMapSpots = Instantiate<MapSpots>(spots);

		mMapSpots.transform.position = Vector3.zero;


		// Replaces the serialized reference with its scene copy.
		mLevelBoundaries = Instantiate<LevelBoundaries>(mLevelBoundaries);
		mLevelBoundaries.SetSize(mMapData.GetSize());

		mPathFinder = new MapPathFinder();
		mPathFinder.Init(mMapData.GetSize());

		
		RenderSettings.skybox = mMapData.GetSky();
		RenderSettings.ambientSkyColor = mMapData.GetAmbientColor();
		RenderSettings.fogColor = mMapData.GetFogColor();
		RenderSettings.fogDensity = mMapData.GetFogDensity();

		GraphicsLevel level = GameData.Instance.GetSettings().CurrentGraphicsLevel();


		
		// Only the max graphics level switches ambient lighting to three colors, which overrides
		// the sky color set above.
		if (level == GraphicsLevel.Max)
		{
			RenderSettings.ambientMode = UnityEngine.Rendering.AmbientMode.Trilight;
			
			RenderSettings.ambientSkyColor = mMapData.GetAmbientSkyColor();
			RenderSettings.ambientEquatorColor = mMapData.GetAmbientEquatorColor();
			RenderSettings.ambientGroundColor = mMapData.GetAmbientGroundColor();
		}
	}
	

	public LevelBoundaries	GetLevelBoundaries()	{ return mLevelBoundaries; }
	public MapData			GetMapData()			{ return mMapData; }
	public MapSpots			GetMapSpots()			{ return mMapSpots; }
	public MapPathFinder	GetMapPathFinder()		{ return mPathFinder; }

}
