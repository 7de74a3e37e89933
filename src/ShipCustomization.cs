/*
 * Applies a ship's flag, signal and camouflage, and hides the flag and signal when the camera is
 * far off in the gameplay scene. Init takes three names, each name-based setter resolves an option
 * from the ship's data (falling back to the default), and the texture-based setters apply it. Flag
 * and signal objects are created lazily through the Flag and Signal properties and destroyed when
 * the texture is missing or the option is the default. Camouflage instead swaps the shader on the
 * ship's body renderers.
 */
using UnityEngine;
using Utility;
using System.Collections.Generic;

public class ShipCustomization : MonoBehaviour
{
    /// <summary>
    /// Distance threshold in world units, scaled by field of view in Update.
    /// </summary>
    public const float FLAG_RENDER_DISTANCE = 500.0f;

    public ShipFlagInstance mFlagPrefab;
    public ShipFlagInstance mSignalPrefab;

    private ShipFlagInstance mFlagInstance;
    private ShipFlagInstance mSignalInstance;

    private Camera mCamera;

    /// <summary>
    /// Starts false, so on the first gameplay frame within range the change is detected and
    /// existing flags are told to show.
    /// </summary>
    private bool mVisibility;

    /// <summary>
    /// Reading Flag creates the flag object from the prefab if none exists yet.
    /// </summary>
    private ShipFlagInstance Flag { get { if(null == mFlagInstance) InstantiateFlag(); return mFlagInstance; } }
    private ShipFlagInstance Signal { get { if(null == mSignalInstance) InstantiateSignal(); return mSignalInstance; } }

    private void Start()
    {
        // In gameplay the world camera is used; elsewhere the main camera.
        if (MySceneManager.ActiveScene() == Scenes.GAME_PLAY_SCENE)
        {
            mCamera = GamePlayGlobalData.Instance.GetWorldCamera();
        }
        else
        {
            mCamera = Camera.main;
        }
    }

    private void Update ()
    {
        // Visibility culling runs only in the gameplay scene.
        if (mCamera == null || MySceneManager.ActiveScene() != Scenes.GAME_PLAY_SCENE)
        {
            return;
        }

        float distanceToBorder = Vector3.Distance(mCamera.transform.position, transform.position);
        // A wider field of view stretches the effective distance. Example: at 400 units with a 90
        // degree view, 400 × 1.5 = 600, which is not under 500, so the flags are hidden.
        float ratio = mCamera.fieldOfView / 60.0f;

        bool visibility = distanceToBorder * ratio < FLAG_RENDER_DISTANCE;
        // Visibility is pushed to the flag objects only when it flips, not every frame.
        if (mVisibility != visibility)
        {
            mVisibility = visibility;
            
            if (mFlagInstance != null)
            {
                mFlagInstance.SetVisibility(mVisibility);
            }
            
            if (mSignalInstance != null)
            {
                mSignalInstance.SetVisibility(mVisibility);
            }
        }
    }

    public void Init(string flagName, string signalName, string camouflageName)
    {
        SetFlag(flagName);
        SetSignal(signalName);
        SetCamouflage(camouflageName);
    }

    public void SetFlag(string flagName)
    {
        Ship ship = GetComponent<Ship>();
        ShipData shipData = ship.GetShipData();
        ShipFlagCustomization shipFlagCustomization = shipData.GetShipFlagCustomization();

        //Trying to find needed flag
        ShipFlagCustomizationOption custom = shipFlagCustomization.GetFlagByName(flagName);

        //If can't find will try to get default from ship customization options.
        if (null == custom)
        {
            custom = shipFlagCustomization.GetDefaultFlag();
        }

        SetFlag(custom.GetTexture(), custom.IsDefault());
    }

    public void SetSignal(string signalName)
    {
        Ship ship = GetComponent<Ship>();
        ShipData shipData = ship.GetShipData();
        ShipSignalCustomization shipSignalCustomization = shipData.GetShipSignalCustomization();

        //Trying to find needed signal
        ShipSignalCustomizationOption custom = shipData.GetShipSignalCustomization().GetFlagByName(signalName);

        //If can't find will try to get default from ship customization options.
        if (null == custom)
        {
            custom = shipSignalCustomization.GetDefaultFlag();
        }

        SetSignal(custom.GetTexture(), custom.IsDefault());
    }

    public void SetCamouflage(string camouflage)
    {
        Ship ship = GetComponent<Ship>();
        ShipData shipData = ship.GetShipData();
        ShipCamouflageCustomization shipCamouflageCustomization = shipData.GetShipCamouflageCustomization();
        // A ship without camouflage data is left untouched.
        if (null == shipCamouflageCustomization)
            return;

        //Trying to find needed camouflage
        ShipCamouflageCustomizationOption custom = shipCamouflageCustomization.GetCamouflageByName(camouflage);

        //If can't find will try to get default from ship customization options.
        if (null == custom)
        {
            custom = shipCamouflageCustomization.GetDefaultCamouflage();
        }

        SetCamouflage(custom.GetTexture(), custom.IsDefault());
    }

    public void SetFlag(Texture texture, bool isDefault = false)
    {
        Flag.SetFlagTexture(texture);
        // The object is made first so the texture can be set, then removed if the texture is null
        // or the option is the default.
        if (mFlagInstance.GetFlagTexture() == null || isDefault)
            RemoveFlag();
    }

    public void SetSignal(Texture texture, bool isDefault = false)
    {
        Signal.SetFlagTexture(texture);
        if (mSignalInstance.GetFlagTexture() == null || isDefault)
            RemoveSignal();
    }

    public void SetCamouflage(Texture texture, bool isDefault = false)
    {
        // The plain ship shader and its camouflage variant are both looked up so renderers can be
        // switched between them.
        Shader defaultShader = Shader.Find("FenneRo/ShipShader");
        Shader camouflageShader = Shader.Find("FenneRo/ShipShaderCamo");

        Ship ship = GetComponent<Ship>();
        List<MeshRenderer> meshRenderers = ship.GetShipBodyMeshRenderers();
        if (null == meshRenderers)
        {
            CSLog.LogError("Ship renders is null!");
            return;
        }

        // A null texture means no camouflage: the plain shader is chosen.
        Shader desiredShader = (null == texture) ? defaultShader : camouflageShader;

        foreach (var renderer in meshRenderers)
        {
            Shader currentShader = renderer.material.shader;

            // Renderers using any other shader are skipped entirely.
            if ((currentShader == defaultShader) || (currentShader == camouflageShader))
            {
                if (currentShader != desiredShader)
                {
                    renderer.material.shader = desiredShader;
                }

                if (desiredShader == camouflageShader)
                {
                    // The camouflage texture goes into the material's _CamoTex slot only when the
                    // camouflage shader is in use.
                    renderer.material.SetTexture("_CamoTex", texture);
                }
            }
        }
    }
  
    void InstantiateFlag()
    {
        GameObject instance = Instantiate(mFlagPrefab.gameObject, transform.position, transform.rotation) as GameObject;
        // Parented to the ship so it follows it, spawned at the ship's position and rotation.
        instance.transform.SetParent(transform);
        mFlagInstance = instance.GetComponent<ShipFlagInstance>(); 
	}
	
	void InstantiateSignal()
	{
        GameObject instance = Instantiate(mSignalPrefab.gameObject, transform.position, transform.rotation) as GameObject;
        instance.transform.SetParent(transform);
        mSignalInstance = instance.GetComponent<ShipFlagInstance>(); 
	}
    
    /// <summary>
    /// Destroy is deferred by Unity, so the object disappears at the end of the frame.
    /// </summary>
    void RemoveFlag()
    {
        if(mFlagInstance != null)
            Destroy(mFlagInstance.gameObject);
    }
    
    void RemoveSignal()
    {
        if(mSignalInstance != null)
            Destroy(mSignalInstance.gameObject);
    }
}
