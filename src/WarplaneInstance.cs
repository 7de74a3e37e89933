/*
 * Weapon instance for a warplane model. Awake finds the Mesh child, its Blades and an optional
 * Shadow. In the gameplay scene, Start builds two LOD controllers, one for the body and one for
 * the blades and shadow, and Update drives them by hand. The class also swaps the body material
 * for outlines, sets the local facing from a spot direction, and toggles the shadow.
 */
using System;
using UnityEngine;

public class WarplaneInstance : WeaponInstance
{
    [NonSerialized]
    private Transform mPlane;
    [NonSerialized]
    private Transform mBlades;
    [NonSerialized]
    private Transform mShadow;
    [NonSerialized]
    private ShipWeaponInstanceLODController mBodyLODConstroller;
    [NonSerialized]
    private ShipWeaponInstanceLODController mPartsLODConstroller;

    protected override void Awake()
    {
        this.mPlane = base.transform.Find("Mesh");
        this.mBlades = this.mPlane.Find("Blades");
        this.mShadow = this.mPlane.Find("Shadow");
    }

    protected override void Start()
    {
        if (MySceneManager.ActiveScene() == Scenes.GAME_PLAY_SCENE)
        {
            // sqrMagForOneLOD receives the product of the scaled mesh bounds: bounds of 2×1×3 at
            // scale 10 give 20 × 10 × 30 = 6000.
            Vector3 vector = Vector3.Scale(this.mPlane.GetComponent<MeshFilter>().mesh.bounds.size, base.transform.localScale);
            float sqrMagForOneLOD = (vector.x * vector.y) * vector.z;
            MeshRenderer[] renderers = new MeshRenderer[] { this.mPlane.GetComponent<MeshRenderer>() };
            this.mBodyLODConstroller = new ShipWeaponInstanceLODController(base.transform, renderers, sqrMagForOneLOD);
            MeshRenderer[] rendererArray2 = null;
            // Unity's object-to-bool test. A plane without a Shadow child gets only its blades in
            // the parts controller.
            if (this.mShadow)
            {
                rendererArray2 = new MeshRenderer[] { this.mBlades.GetComponent<MeshRenderer>(), this.mShadow.GetComponent<MeshRenderer>() };
            }
            else
            {
                rendererArray2 = new MeshRenderer[] { this.mBlades.GetComponent<MeshRenderer>() };
            }
            // The parts controller uses a fixed 30 rather than a value derived from the mesh.
            this.mPartsLODConstroller = new ShipWeaponInstanceLODController(base.transform, rendererArray2, 30f);
        }
    }

    protected override void Update()
    {
        // The controllers are null outside the gameplay scene, so nothing is updated there.
        if (this.mBodyLODConstroller != null)
        {
            this.mBodyLODConstroller.ManualUpdate();
        }
        if (this.mPartsLODConstroller != null)
        {
            this.mPartsLODConstroller.ManualUpdate();
        }
    }

    public override void SetOutlineMaterial(Material mat)
    {
        // Only the body renderer changes; the blades and shadow keep their materials.
        this.mPlane.GetComponent<MeshRenderer>().material = mat;
    }

    public override void SetSpotLookDirection(ShipWeaponSpotLookDirection direction)
    {
        // Each direction is a yaw about local up. FromParent copies the spot's rotation.
        switch (direction)
        {
            case ShipWeaponSpotLookDirection.Forward:
                base.transform.localRotation = Quaternion.AngleAxis(0f, Vector3.up);
                return;

            case ShipWeaponSpotLookDirection.Backward:
                base.transform.localRotation = Quaternion.AngleAxis(180f, Vector3.up);
                return;

            case ShipWeaponSpotLookDirection.Left:
                base.transform.localRotation = Quaternion.AngleAxis(-90f, Vector3.up);
                return;

            case ShipWeaponSpotLookDirection.Right:
                base.transform.localRotation = Quaternion.AngleAxis(90f, Vector3.up);
                return;

            case ShipWeaponSpotLookDirection.FromParent:
                base.transform.localRotation = this.GetSpot().GetRotation();
                return;
        }
        // Reached only for a value that none of the cases handle.
        CSLog.ThrowException("Unknown direction:" + ((int) direction));
    }

    public void SetShadowEnabled(bool state)
    {
        // Does nothing for planes without a Shadow child.
        if (this.mShadow)
        {
            this.mShadow.gameObject.SetActive(state);
        }
    }
}
