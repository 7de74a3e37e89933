/*
 * Keeps one persistent instance of a port-specific menu environment prefab and applies its sky,
 * ambient light and fog to the global render settings. Load creates the prefab for the saved port
 * only when no instance exists, but it reapplies the lighting on every call, so the graphics level
 * and fog setting in effect at that moment decide the result. Unload destroys the instance and
 * releases unused assets, and UpdatePort runs the two in turn to swap ports. Each frame the
 * instance shows its content only in the menu-family scenes and turns the warplanes on once.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuEvironmentContent : MonoBehaviour
{
  private static MenuEvironmentContent sInstance;

  [SerializeField]
  private GameObject mContent;

  [SerializeField]
  private Transform mPortMeshParent;

  [SerializeField]
  private Material mSky;

  [SerializeField]
  [Header("Default color type")]
  private Color mAmbientColor;

  [SerializeField]
  [Header("Gradient color type")]
  private bool mIsTricolor;

  [SerializeField]
  private Color mAmbientSkyColor;

  [SerializeField]
  private Color mAmbientEquatorColor;

  [SerializeField]
  private Color mAmbientGroundColor;

  [SerializeField]
  [Header("Gradient color type")]
  private bool mHasFog;

  [SerializeField]
  private bool mExponentialFog;

  [SerializeField]
  private Color mFogColor;

  [SerializeField]
  private float mFogNear;

  [SerializeField]
  private float mFogFar;

  [SerializeField]
  private float mFogDensity;

  [SerializeField]
  private GameObject mWarplanes;

  /// <summary>
  /// This flag is static, so the warplanes turn on only the first time any instance sees the main
  /// menu, even after Unload and a later Load.
  /// </summary>
  private static bool mWarplanesFlied;

  public static MenuEvironmentContent Instance
  {
    get
    {
      return sInstance;
    }
  }

  public Transform GetMeshParent()
  {
    return mPortMeshParent;
  }

  public static void Load()
  {
    if (!sInstance)
    {
      string resourcePath = GameData.Instance.GetPortsManager().GetCurrentPort().GetResourceName();
      // The prefab path is built from the saved port, for example London gives "Ports/London".
      sInstance = Instantiate(Resources.Load<MenuEvironmentContent>("Ports/" + resourcePath));
      // The environment survives scene changes this way; only Unload removes it.
      DontDestroyOnLoad(sInstance.gameObject);
    }
    RenderSettings.skybox = sInstance.mSky;
    GraphicsLevel graphicsLevel = GameData.Instance.GetSettings().CurrentGraphicsLevel();
    // Trilight is used only when the prefab asks for it and graphics are at Max; every lower level
    // falls back to flat ambient with mAmbientColor.
    if (sInstance.mIsTricolor && graphicsLevel == GraphicsLevel.Max)
    {
      RenderSettings.ambientMode = UnityEngine.Rendering.AmbientMode.Trilight;
      RenderSettings.ambientSkyColor = sInstance.mAmbientSkyColor;
      RenderSettings.ambientEquatorColor = sInstance.mAmbientEquatorColor;
      RenderSettings.ambientGroundColor = sInstance.mAmbientGroundColor;
    }
    else
    {
      RenderSettings.ambientMode = UnityEngine.Rendering.AmbientMode.Flat;
      // In Flat mode the single ambient color is carried by ambientSkyColor.
      RenderSettings.ambientSkyColor = sInstance.mAmbientColor;
    }
    bool fogTurnedOn = GameData.Instance.GetSettings().IsFogEnabled();
    // Fog needs both the prefab flag and the user setting; if either is off, fog is switched off
    // so an earlier port's fog does not stay on.
    if (sInstance.mHasFog && fogTurnedOn)
    {
      RenderSettings.fog = true;
      if (sInstance.mExponentialFog)
      {
        RenderSettings.fogMode = FogMode.Exponential;
        RenderSettings.fogColor = sInstance.mFogColor;
        RenderSettings.fogDensity = sInstance.mFogDensity;
      }
      else
      {
        RenderSettings.fogMode = FogMode.Linear;
        RenderSettings.fogColor = sInstance.mFogColor;
        RenderSettings.fogStartDistance = sInstance.mFogNear;
        RenderSettings.fogEndDistance = sInstance.mFogFar;
      }
    }
    else
    {
      RenderSettings.fog = false;
    }
  }

  public static void Unload()
  {
    if (sInstance)
    {
      // The object is removed at once, so a Load straight afterwards, as in UpdatePort, finds
      // sInstance empty and instantiates the new port's prefab.
      DestroyImmediate(sInstance.gameObject);
      sInstance = null;
      // Frees assets that are no longer referenced once the old environment is gone.
      Resources.UnloadUnusedAssets();
    }
  }

  public static void UpdatePort()
  {
    Unload();
    Load();
  }

  private void Update()
  {
    Scenes currentScene = MySceneManager.ActiveScene();
    if (mWarplanes && !mWarplanesFlied && currentScene == Scenes.MAIN_MENU_SCENE)
    {
      mWarplanesFlied = true;
      mWarplanes.SetActive(true);
    }
    bool contentEnabled = currentScene == Scenes.CUSTOMIZE_SCENE ||
                          currentScene == Scenes.MAIN_MENU_SCENE ||
                          currentScene == Scenes.SETTINGS_SCENE ||
                          currentScene == Scenes.STORE_SCENE ||
                          currentScene == Scenes.WORK_SHOP_SCENE;
    // Comparing first means SetActive is called only when the state actually changes.
    if (mContent.activeSelf != contentEnabled)
    {
      mContent.SetActive(contentEnabled);
    }
  }
}
