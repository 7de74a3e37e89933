/*
 * Runs every torpedo in a match: torpedoes falling through the air ("tubes"), torpedoes running
 * underwater, and one shared trail mesh drawn for all underwater torpedoes. Each frame, Update
 * moves and retires falling tubes, then moves underwater torpedoes and raycasts them against
 * terrain and ship colliders, then rebuilds the trail mesh, then checks for enemy torpedoes
 * closing on the player. When a tube drops below the surface over water, its launcher is notified
 * with the tube's position and angle. A dead underwater torpedo stays in the active list for a
 * two-second trail fade before it returns to its pool. Start must run before the first Update
 * because it creates the layer masks and the mesh buffers.
 */
using UnityEngine;
using System.Collections.Generic;

public class GamePlayTorpedoesManager : MonoBehaviour
{
	#region Singleton
	
	/// <summary>
	/// Set in Awake, so it is null until this component has woken; a second instance would replace
	/// the first.
	/// </summary>
	private static GamePlayTorpedoesManager sInstance;
	
	public static GamePlayTorpedoesManager Instance
	{
		get
		{
			return sInstance;
		}
	}
	
	#endregion
	
	#region Variables

	/// <summary>
	/// Prefab cloned only when the matching pool is empty.
	/// </summary>
	[SerializeField]
	private TorpedoTubeInstance mTorpedoTubeInstance;

	[SerializeField]
	private UnderwaterTorpedoInstance mUnderwaterTorpedoInstance;

	/// <summary>
	/// Tubes still in the air; an entry leaves this list once its y drops below -0.5.
	/// </summary>
	private List<TorpedoTubeInstance> mTorpedoTubesInstances;

	/// <summary>
	/// Holds live and dead torpedoes; dead ones are removed only by UpdateUnderwaterTorpedoTrails,
	/// after their fade ends.
	/// </summary>
	private List<UnderwaterTorpedoInstance> mUnderwaterTorpedoesInstances;

	/// <summary>
	/// Deactivated instances waiting for reuse; spawning takes from the end of the list.
	/// </summary>
	private List<TorpedoTubeInstance> mTorpedoTubeInstancePool;

	private List<UnderwaterTorpedoInstance> mUnderwaterTorpedoesPool;

	/// <summary>
	/// One hit buffer shared by every raycast here, so each RaycastNonAlloc call overwrites the
	/// previous results and reports at most 10 hits.
	/// </summary>
	private RaycastHit[] mRayCastHits;
	private int mShipHullColliderLayerMask;
	private int mShipDeckAndTowerColliderLayerMask;
	private int mTerrainColliderLayerMask;

	/// <summary>
	/// Trail mesh buffers; they only grow, and mLastTriangleIndex records how many triangle indices
	/// the previous frame wrote.
	/// </summary>
	private Mesh mMesh;
	private Vector3[] mVertices;
	private Vector2[] mUVs;
	private Vector2[] mAlphas;
	private int[] mTriangles;
	private int mVertexIndex;
	private int mTriangleIndex;
	private int mLastTriangleIndex;

	/// <summary>
	/// Time of the last approach check, used to run that check at most every half second.
	/// </summary>
	private float mLastApproachingTorpedoesCheckTime;

	#endregion

	#region Awake
	
	void Awake()
	{
		sInstance = this;

		mTorpedoTubesInstances = new List<TorpedoTubeInstance>();
		mUnderwaterTorpedoesInstances = new List<UnderwaterTorpedoInstance>();

		mTorpedoTubeInstancePool = new List<TorpedoTubeInstance>();
		mUnderwaterTorpedoesPool = new List<UnderwaterTorpedoInstance>();

		mRayCastHits = new RaycastHit[10];
	}

	void Start()
	{
		// Each mask holds a single layer bit; the hull, deck and terrain masks are ORed together
		// for the torpedo raycast.
		mShipHullColliderLayerMask = 1 << LayerMask.NameToLayer("ShipHullCollider");
		mShipDeckAndTowerColliderLayerMask = 1 << LayerMask.NameToLayer("ShipDeckAndTowerCollider");
		mTerrainColliderLayerMask = 1 << LayerMask.NameToLayer("TerrainBorderCollider");

		mVertices = new Vector3[0];
		mUVs = new Vector2[0];
		mAlphas = new Vector2[0];
		mTriangles = new int[0];
		// Requires a MeshFilter on the same GameObject; the trail geometry is written into this
		// mesh each frame.
		mMesh = this.gameObject.GetComponent<MeshFilter>().mesh;
	}
	
	#endregion

	#region Update
	
	/// <summary>
	/// Trails are built after torpedoes move, so a torpedo that dies this frame already has its
	/// mDieTime set and its trail uses this frame's position.
	/// </summary>
	void Update()
	{
		UpdateTorpedoTubes();
		UpdateUnderwaterTorpedoes();
		UpdateUnderwaterTorpedoTrails();

		CheckAproachingTorpedoes();
	}

	#endregion

	#region Public Methods

	/// <summary>
	/// Reuses the last pooled tube when there is one, otherwise clones the prefab; Init runs in
	/// both cases, so pooled state is replaced.
	/// </summary>
	public void SpawnTorpedoTube(Ship owner, 
	                             TorpedoInstance launcher,
	                             float angle,
	                             float scale)
	{
		TorpedoTubeInstance instance = null;

		if(mTorpedoTubeInstancePool.Count > 0)
		{
			int index = mTorpedoTubeInstancePool.Count - 1;
			instance = mTorpedoTubeInstancePool[index];

			instance.gameObject.SetActive(true);
			mTorpedoTubeInstancePool.RemoveAt(index);
		}
		else
		{
			instance = (TorpedoTubeInstance)Object.Instantiate(mTorpedoTubeInstance);
		}
		
		instance.Init(owner, launcher, angle, scale);
		mTorpedoTubesInstances.Add(instance);
	}
	
	public void SpawnUnderwaterTorpedo(Ship ownerShip,
	                                   ShipWeaponType weaponType,
	                                   int classIndex,
	                                   int spotID,
	                                   Vector3 startPos,
	                                   float angle,
	                                   int startTime)
	{
		UnderwaterTorpedoInstance instance = null;

		if(mUnderwaterTorpedoesPool.Count > 0)
		{
			int index = mUnderwaterTorpedoesPool.Count - 1;
			instance = mUnderwaterTorpedoesPool[index];

			instance.gameObject.SetActive(true);
			mUnderwaterTorpedoesPool.RemoveAt(index);
		}
		else
		{
			instance = (UnderwaterTorpedoInstance)Object.Instantiate(mUnderwaterTorpedoInstance);
		}
		
		// The weapon type picks the init path: ship launchers pass class and spot data, while
		// carrier warplanes pass only owner, position, angle and start time.
		if(weaponType == ShipWeaponType.Torpedo)
		{
			instance.InitAsTorpedoLaunched(ownerShip,
			                               classIndex,
			                               spotID,
			                               startPos,
			                               angle,
			                               startTime);
		}
		else if(weaponType == ShipWeaponType.CarrierWarplane)
		{
			instance.InitAsWarplaneLaunched(ownerShip,
			                                startPos,
			                                angle,
			                                startTime);
		}
		else
		{
			CSLog.ThrowException("Unknown weapon type:" + (int)weaponType);
		}

		mUnderwaterTorpedoesInstances.Add(instance);

		// Indicators are told only after the torpedo is in the active list;
		// UpdateUnderwaterTorpedoes sends the matching die call.
		GamePlayTorpedoIndicators.Instance.OnUnderwaterTorpedoInstanceSpawned(instance);
		GamePlayTorpedoDirectionIndicators.Instance.OnUnderwaterTorpedoInstanceSpawned(instance);
	}

	/// <summary>
	/// Casts straight down from y = 10000 for 20000 units, so any terrain border collider between y
	/// = 10000 and y = -10000 under the point counts, whatever the input height.
	/// </summary>
	public bool PositionIsTerrain(Vector3 position)
	{
		Vector3 rayCastPos = new Vector3(position.x, 10000, position.z);
		int c = Physics.RaycastNonAlloc(rayCastPos,
		                                Vector3.down, 
		                                mRayCastHits,
		                                20000.0f,
		                                mTerrainColliderLayerMask, 
		                                QueryTriggerInteraction.Ignore);
		
		return c > 0;
	}
	
	public bool TorpedoCanReachPosition(Vector3 start, Vector3 end)
	{
		// start and end are value copies, so flattening them to y = 0 does not change the caller's
		// vectors.
		start.y = end.y = 0;

		Vector3 dir = end - start;

		// Example: start (0,5,0) and end (0,0,4000) flatten to a 4000-unit run and return false
		// before any raycast; 3000 is also the range at which an underwater torpedo dies.
		if(dir.magnitude > 3000.0f)
		{
			return false;
		}

		int c = Physics.RaycastNonAlloc(start,
		                                dir.normalized, 
		                                mRayCastHits,
		                                dir.magnitude,
		                                mTerrainColliderLayerMask,
		                                QueryTriggerInteraction.Ignore);
		
		// Reachable only if nothing on the terrain layer crosses the flat path and neither
		// endpoint lies over terrain.
		return c <= 0 && !PositionIsTerrain(start) && !PositionIsTerrain(end);
	}

	#endregion

	#region Private Methods
	
	/// <summary>
	/// Visibility is measured from the player ship, or from the world camera once that ship is
	/// dead; allied tubes show within 1300 units, enemy tubes within 800.
	/// </summary>
	void UpdateTorpedoTubes()
	{
		Ship mainShip = GamePlayShipsManager.Instance.GetPlayerShip();

		for(int i = 0; i < mTorpedoTubesInstances.Count; i++)
		{
			TorpedoTubeInstance torpedoTubeIns = mTorpedoTubesInstances[i];

			// Tubes owned by the player's own ship, and every tube when there is no player ship,
			// keep this false, so their renderer is off and they make no impact effects.
			bool isVisible = false;
			
			if(mainShip &&
			   torpedoTubeIns.mOwnerShip != mainShip)
			{
				bool gameEnd = mainShip.GetState() == ShipState.Dead;
				bool currentPlayerIsAlly = torpedoTubeIns.mOwnerShip.GetShipGamePlayData().GetTeam() == 
					mainShip.GetShipGamePlayData().GetTeam();
				
				Vector3 targetPos = gameEnd ? GamePlayGlobalData.Instance.GetWorldCameraPos():
					mainShip.transform.position;

				// Only the target is flattened, so the tube's own height still adds to the
				// measured distance.
				targetPos.y = 0;
				
				float visibleDistance = currentPlayerIsAlly ? 1300 : 800;
				
				float dis = Vector3.Distance(torpedoTubeIns.transform.position, targetPos);
				isVisible = dis < visibleDistance;
			}

			// Below -0.5 the tube has landed: over terrain it may show an explosion at y = 0 and
			// the launcher is not told; over water it may show a splash and the launcher is told.
			if(torpedoTubeIns.transform.position.y < -0.5f)
			{
				if(PositionIsTerrain(torpedoTubeIns.transform.position))
				{
					if(isVisible)
					{
						GamePlayBombHitFXManager.Instance.InstantiateExplosion
						(new Vector3(torpedoTubeIns.transform.position.x, 0, torpedoTubeIns.transform.position.z));
					}
				}
				else
				{
					if(isVisible)
					{
						GamePlayWaterImpactManager.Instance.InstantiateWaterImpact
						(torpedoTubeIns.transform.position, 
						 0.6f);
					}

					torpedoTubeIns.mLauncher.OnLocalTorpedoTubeUnderwater(torpedoTubeIns.transform.position, 
					                                                      torpedoTubeIns.mAngle);
				}

				mTorpedoTubeInstancePool.Add(torpedoTubeIns);
				torpedoTubeIns.gameObject.SetActive(false);

				// Removing shifts the next tube into index i, so i is stepped back to avoid
				// skipping it.
				mTorpedoTubesInstances.RemoveAt(i);
				i--;
			}	
			else if(torpedoTubeIns.mMeshRenderer.enabled != isVisible)
			{
				torpedoTubeIns.mMeshRenderer.enabled = isVisible;
			}
		}
	}

	void UpdateUnderwaterTorpedoes()
	{
		float deltaTime = Time.deltaTime;

		for(int i = 0; i < mUnderwaterTorpedoesInstances.Count; i++)
		{
			UnderwaterTorpedoInstance torpedoInstance = mUnderwaterTorpedoesInstances[i];

			if(torpedoInstance.mIsDead)
			{
				continue;
			}

			// The angle is in radians measured from +z toward +x; for example, angle π/2 gives
			// direction (1,0,0).
			Vector3 movingDir = new Vector3(Mathf.Sin(torpedoInstance.mAngle), 0, Mathf.Cos(torpedoInstance.mAngle));

			// Position is recomputed from the start point and total elapsed time, not stepped by
			// deltaTime, so errors do not build up over frames.
			float distance = torpedoInstance.mSpeed * torpedoInstance.mTimeElapsed.TimeElapsed();
			torpedoInstance.transform.position = torpedoInstance.mStartPos + movingDir * distance;

			Vector3 warheadPos = torpedoInstance.mWarhead.position;
			// The ray covers the 10 units behind the warhead, so a collider crossed within that
			// stretch is found even if the warhead has already passed into it.
			Vector3 rayCastStart = warheadPos - movingDir * 10;
			Vector3 rayCastEnd = warheadPos;
			Vector3 rayCastDir = rayCastEnd - rayCastStart;

			int layerMask = mTerrainColliderLayerMask | mShipHullColliderLayerMask | mShipDeckAndTowerColliderLayerMask;

			int collisionCounts = Physics.RaycastNonAlloc(rayCastStart,
			                                              rayCastDir.normalized,
			                                              mRayCastHits,
			                                              rayCastDir.magnitude, 
			                                              layerMask, 
			                                              QueryTriggerInteraction.Ignore);

			bool dieDueToCollision = false;

			if(collisionCounts > 0)
			{
				// RaycastNonAlloc returns hits in no set order, so the nearest hit is found by
				// scanning distances.
				int minDistanceIndex = 0;

				for(int k = 1; k < collisionCounts; k++)
				{
					if(mRayCastHits[k].distance < mRayCastHits[minDistanceIndex].distance)
					{
						minDistanceIndex = k;
					}
				}
				
				Vector3 hitPoint = mRayCastHits[minDistanceIndex].point;
				// The explosion sits 4 units back along the path from the hit and is then
				// flattened to y = 0.
				Vector3 explosionPoint = hitPoint - rayCastDir.normalized * 4.0f;

				// The hull collider is checked before the deck collider; a terrain hit matches
				// neither, so it only makes an explosion.
				ShipHullCollider hullCollider = mRayCastHits[minDistanceIndex].transform.GetComponent<ShipHullCollider>();

				if(hullCollider)
				{
					if(torpedoInstance.mWeaponType == ShipWeaponType.Torpedo)
					{
						hullCollider.OnTorpedoHit(torpedoInstance.mOwnerShip,
						                          torpedoInstance.mClassIndex, 
						                          torpedoInstance.mTorpedoIndex,
						                          hitPoint);
					}
					else if(torpedoInstance.mWeaponType == ShipWeaponType.CarrierWarplane)
					{
						hullCollider.OnWarplaneTorpedoHit(torpedoInstance.mOwnerShip,
						                                  hitPoint);
					}
					else
					{
						CSLog.ThrowException("Unknown weapon type:" + (int)torpedoInstance.mWeaponType);
					}
				}
				else
				{
					ShipDeckAndTowerCollider shipDeckCollider = mRayCastHits[minDistanceIndex].transform.GetComponent<ShipDeckAndTowerCollider>();
					
					if(shipDeckCollider)
					{
						if(torpedoInstance.mWeaponType == ShipWeaponType.Torpedo)
						{
							shipDeckCollider.OnTorpedoHit(torpedoInstance.mOwnerShip,
							                              torpedoInstance.mClassIndex, 
							                              torpedoInstance.mTorpedoIndex,
							                              hitPoint);
						}
						else if(torpedoInstance.mWeaponType == ShipWeaponType.CarrierWarplane)
						{
							shipDeckCollider.OnWarplaneTorpedoHit(torpedoInstance.mOwnerShip,
							                                      hitPoint);
						}
						else
						{
							CSLog.ThrowException("Unknown weapon type:" + (int)torpedoInstance.mWeaponType);
						}
					}
				}
				
				GamePlayTorpedoHitFXManager.Instance.InstantiateExplosion
					(new Vector3(explosionPoint.x, 0.0f, explosionPoint.z));

				dieDueToCollision = true;
			}
			else if(distance >= 3000.0f)
			{
				dieDueToCollision = true;
			}
		
			if(dieDueToCollision)
			{
				GamePlayTorpedoIndicators.Instance.OnUnderwaterTorpedoInstanceDie(torpedoInstance);
				GamePlayTorpedoDirectionIndicators.Instance.OnUnderwaterTorpedoInstanceDie(torpedoInstance);
				
				// The dead torpedo is hidden but stays in the list; mDieTime drives its trail
				// fade.
				torpedoInstance.mIsDead = true;
				torpedoInstance.mDieTime = Time.time;
				
				torpedoInstance.gameObject.SetActive(false);
			}
			else
			{
				// Only live torpedoes advance their timer, so position uses the elapsed time from
				// before this update and a dead torpedo's travelled distance freezes.
				torpedoInstance.mTimeElapsed.UpdateTime();
				torpedoInstance.mLODController.ManualUpdate();
			}
		}
	}

	/// <summary>
	/// Each visible torpedo adds 8 vertices, forming three quads behind it, and 18 triangle
	/// indices. Because the indices restart at 0, the buffer checks grow the arrays to count × 8
	/// and count × 18 when they are too small.
	/// </summary>
	void UpdateUnderwaterTorpedoTrails()
	{
		mVertexIndex = 0;
		mTriangleIndex = 0;
		
		CheckVertexBuffer(mUnderwaterTorpedoesInstances.Count * 8);
		CheckTriangleBuffer(mUnderwaterTorpedoesInstances.Count * 6 * 3);

		int initialVertexIndex = 0;
		int initialTriangleIndex = 0;
		
		Vector3 height = new Vector3(0, 0.3f, 0);

		for(int i = 0; i < mUnderwaterTorpedoesInstances.Count; i++)
		{
			UnderwaterTorpedoInstance instance = mUnderwaterTorpedoesInstances[i];

			float alphaMultipler = 1.0f;

			if(instance.mIsDead)
			{
				// The fade lasts two seconds after death; after that the torpedo, already
				// inactive, goes back to the pool and is dropped from the list.
				float normalizedDieTime = (Time.time - instance.mDieTime) / 2.0f;
				
				if(normalizedDieTime > 1.0f)
				{
					mUnderwaterTorpedoesPool.Add(instance);
					mUnderwaterTorpedoesInstances.RemoveAt(i);
					i--;
					continue;
				}
				
				alphaMultipler = 1.0f - Easing.Cubic.In(normalizedDieTime);
			}

			// Hidden torpedoes write no geometry, so visible ones stay packed from index 0.
			if(!instance.IsVisible())
			{
				continue;
			}
			
			// The strip is 8 units wide, 4 on each side of the torpedo.
			Vector3 instanceRightDir = instance.transform.right * 4.0f;

			Vector3 basePosition = instance.transform.position + height;
			Vector3 tailDir = -instance.transform.forward;
			
			// Trail length caps at 200 and its scale factor at 70. Example: at 35 travelled, n =
			// 0.5 gives a first stretch of 10, a last stretch of 25 and a middle of 0; at 200, the
			// stretches are 20, 50 and 130.
			float distance = Mathf.Min(instance.mSpeed * instance.mTimeElapsed.TimeElapsed(), 200.0f);

			float normalizedDis = Mathf.Min(distance / 70.0f, 1.0f);

			float faddinType = normalizedDis * 20.0f;
			float solidType = normalizedDis * 50.0f;
			float fadedOutType = distance - faddinType - solidType;
			
			mVertices[initialVertexIndex    ] = basePosition + instanceRightDir;
			mVertices[initialVertexIndex + 1] = basePosition - instanceRightDir;
			mVertices[initialVertexIndex + 2] = basePosition + tailDir * faddinType + 
				instanceRightDir;
			mVertices[initialVertexIndex + 3] = basePosition + tailDir * faddinType - 
				instanceRightDir;
			mVertices[initialVertexIndex + 4] = basePosition + tailDir * (faddinType + fadedOutType) + 
				instanceRightDir;
			mVertices[initialVertexIndex + 5] = basePosition + tailDir * (faddinType + fadedOutType) - 
				instanceRightDir;
			mVertices[initialVertexIndex + 6] = basePosition + tailDir * (faddinType + fadedOutType + solidType) + 
				instanceRightDir;
			mVertices[initialVertexIndex + 7] = basePosition + tailDir * (faddinType + fadedOutType + solidType) - 
				instanceRightDir;

			//UVs
			float uvLength = 16.0f;
			// V shifts by distance travelled over 16, so the texture scrolls as the torpedo
			// advances.
			float v = (instance.mSpeed * instance.mTimeElapsed.TimeElapsed()) / uvLength;
			
			mUVs[initialVertexIndex    ] = new Vector2(1.0f, -v);
			mUVs[initialVertexIndex + 1] = new Vector2(0.0f, -v);
			mUVs[initialVertexIndex + 2] = new Vector2(1.0f, faddinType / uvLength - v);
			mUVs[initialVertexIndex + 3] = new Vector2(0.0f, faddinType / uvLength - v);
			mUVs[initialVertexIndex + 4] = new Vector2(1.0f, (faddinType + fadedOutType) / uvLength - v);
			mUVs[initialVertexIndex + 5] = new Vector2(0.0f, (faddinType + fadedOutType) / uvLength - v);
			mUVs[initialVertexIndex + 6] = new Vector2(1.0f, (faddinType + fadedOutType + solidType) / uvLength - v);
			mUVs[initialVertexIndex + 7] = new Vector2(0.0f, (faddinType + fadedOutType + solidType) / uvLength - v);

			// The alpha goes in uv2.x: 0 at the head and tail pairs, and n times the fade
			// multiplier at the two middle pairs.
			mAlphas[initialVertexIndex    ] = new Vector2(0.0f, 0.0f);
			mAlphas[initialVertexIndex + 1] = new Vector2(0.0f, 0.0f);
			mAlphas[initialVertexIndex + 2] = new Vector2(normalizedDis * alphaMultipler, 0.0f);
			mAlphas[initialVertexIndex + 3] = new Vector2(normalizedDis * alphaMultipler, 0.0f);
			mAlphas[initialVertexIndex + 4] = new Vector2(normalizedDis * alphaMultipler, 0.0f);
			mAlphas[initialVertexIndex + 5] = new Vector2(normalizedDis * alphaMultipler, 0.0f);
			mAlphas[initialVertexIndex + 6] = new Vector2(0.0f, 0.0f);
			mAlphas[initialVertexIndex + 7] = new Vector2(0.0f, 0.0f);
			
			// Each quad is two triangles: 0-3-1 and 0-2-3, then the same pattern for vertices 2–5
			// and 4–7.
			mTriangles[initialTriangleIndex] = initialVertexIndex;
			mTriangles[initialTriangleIndex + 1] = initialVertexIndex + 3;
			mTriangles[initialTriangleIndex + 2] = initialVertexIndex + 1;
			
			mTriangles[initialTriangleIndex + 3] = initialVertexIndex;
			mTriangles[initialTriangleIndex + 4] = initialVertexIndex + 2;
			mTriangles[initialTriangleIndex + 5] = initialVertexIndex + 3;
			
			mTriangles[initialTriangleIndex + 6] = initialVertexIndex + 2;
			mTriangles[initialTriangleIndex + 7] = initialVertexIndex + 5;
			mTriangles[initialTriangleIndex + 8] = initialVertexIndex + 3;
			
			mTriangles[initialTriangleIndex + 9] = initialVertexIndex + 2;
			mTriangles[initialTriangleIndex + 10] = initialVertexIndex + 4;
			mTriangles[initialTriangleIndex + 11] = initialVertexIndex + 5;
			
			mTriangles[initialTriangleIndex + 12] = initialVertexIndex + 4;
			mTriangles[initialTriangleIndex + 13] = initialVertexIndex + 7;
			mTriangles[initialTriangleIndex + 14] = initialVertexIndex + 5;

			mTriangles[initialTriangleIndex + 15] = initialVertexIndex + 4;
			mTriangles[initialTriangleIndex + 16] = initialVertexIndex + 6;
			mTriangles[initialTriangleIndex + 17] = initialVertexIndex + 7;
		
			initialVertexIndex += 8;
			initialTriangleIndex += 6 * 3;
		}
		
		mVertexIndex = initialVertexIndex;
		mTriangleIndex = initialTriangleIndex;

		// The buffers never shrink, so indices left from a frame with more torpedoes are zeroed
		// into degenerate triangles rather than drawing old geometry.
		while(initialTriangleIndex < mLastTriangleIndex)
		{
			mTriangles[initialTriangleIndex++] = 0;
		}

		mLastTriangleIndex = mTriangleIndex; //squash all the unsued triangles

		// All buffers are assigned whole, including unused tail vertices; only the triangles
		// written this frame point at filled ones.
		mMesh.vertices = mVertices;
		mMesh.uv = mUVs;
		mMesh.uv2 = mAlphas;
		mMesh.triangles = mTriangles;
		mMesh.RecalculateBounds();
	}

	/// <summary>
	/// With no player ship nothing is sent; with a dead player ship 999999 is sent every frame as
	/// "no threat".
	/// </summary>
	void CheckAproachingTorpedoes()
	{
		Ship player = GamePlayShipsManager.Instance.GetPlayerShip();

		if(!player)
		{
			return;
		}

		float minDis = 999999.0f;

		if(player.GetState() == ShipState.Dead)
		{
			GamePlayTorpedoWarning.Instance.SetNearestEnemyTorpedo(minDis);
			return;
		}

		// Sampling every 0.5 s makes the closing test compare distances half a second apart.
		if(Time.time - mLastApproachingTorpedoesCheckTime > 0.5f)
		{
			mLastApproachingTorpedoesCheckTime = Time.time;

			Vector3 playerPos = Vector3.Scale(player.transform.position, new Vector3(1, 0, 1));

			for(int i = 0; i < mUnderwaterTorpedoesInstances.Count; i++)
			{
				UnderwaterTorpedoInstance instance = mUnderwaterTorpedoesInstances[i];

				// Only torpedoes from other teams are measured, including dead ones still fading
				// in the list.
				if(instance.mOwnerShip.GetShipGamePlayData().GetTeam() != player.GetShipGamePlayData().GetTeam())
				{
					float dis = Vector3.Distance(playerPos, instance.transform.position);
					
					// The first sample only stores a distance, because mLastDistnaceFromPlayer
					// must already be above 0; Mathf.Sign gives 1 for an unchanged distance, so
					// only a shrinking distance counts.
					if(instance.mLastDistnaceFromPlayer > 0.0f && Mathf.Sign(dis - instance.mLastDistnaceFromPlayer) < 0.0f)
					{
						minDis = Mathf.Min(dis, minDis);
					}
					
					instance.mLastDistnaceFromPlayer = dis;
				}
			}

			// 999999 is sent when no enemy torpedo is closing.
			GamePlayTorpedoWarning.Instance.SetNearestEnemyTorpedo(minDis);
		}
	}

	/// <summary>
	/// Grows to the exact size needed and never shrinks; all three per-vertex arrays are resized
	/// together so their lengths stay equal, as the mesh requires.
	/// </summary>
	void CheckVertexBuffer(int needed)
	{
		if(mVertexIndex + needed > mVertices.Length)
		{
			int newSize = mVertexIndex + needed;

			System.Array.Resize<Vector3>(ref mVertices, newSize);
			System.Array.Resize<Vector2>(ref mUVs, newSize);
			System.Array.Resize<Vector2>(ref mAlphas, newSize);
		}
	}

	/// <summary>
	/// Same exact-size growth for the triangle index array; entries past the used count are cleared
	/// by UpdateUnderwaterTorpedoTrails.
	/// </summary>
	void CheckTriangleBuffer(int needed)
	{
		if(mTriangleIndex + needed > mTriangles.Length)
		{
			System.Array.Resize<int>(ref mTriangles, mTriangleIndex + needed);
		}
	}
	#endregion
}
