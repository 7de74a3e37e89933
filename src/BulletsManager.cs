/*
 * Simulates and draws straight-flying tracer bullets aimed at warplanes, batching every live
 * bullet into one mesh that is rebuilt on each Update. The two spawn methods take a Bullet from a
 * recycle pool, set its damage source and fill the rest through InitBullet, which adds it to the
 * live list. Update advances each live bullet. A bullet marked to hit damages its target when its
 * time to live runs out. Other bullets fade briefly and go back to the pool. Bullets still flying
 * append two crossed quads to the shared vertex, UV and triangle arrays, which are then pushed to
 * the mesh. Instance stays null until Awake runs.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Per-shot state. The spawn methods set exactly one of mTurretInstance and
/// mInterceptorWarplaneInstance, and Update computes damage from whichever is non-null.
/// </summary>
public class Bullet
{
	public TurretInstance mTurretInstance;
	public InAirInterceptorWarplaneInstance mInterceptorWarplaneInstance;
	public InAirWarplaneInstance mTargetWarplane;
	/// <summary>
	/// When true and the target can still be shot, the bullet deals damage at mTimeToLive instead
	/// of fading out.
	/// </summary>
	public bool mMustHit;
	public Vector3 mStartPos;
	public Vector3 mDirection;
	public Vector3 mRight;
	public Vector3 mUp;
	public float mSpeed;
	public float mTimeToLive;
	public float mTimeElapsed;
	public float mScale;
	/// <summary>
	/// Selects a band of the texture, since u runs from mHeadID to mHeadID + 1.
	/// </summary>
	public int mHeadID;
}

public class BulletsManager : MonoBehaviour 
{
	private const int cHeadsCount = 1;
	/// <summary>
	/// Seconds a bullet stays visible after mTimeToLive while its trail shrinks to nothing.
	/// </summary>
	private const float cTimeToDissappear = 0.2f;

	public static BulletsManager Instance
	{
		get { return sInstance; }
	}

	private static BulletsManager sInstance;

	private List<Bullet> mBullets;
	private List<Bullet> mPool;
	private Mesh mMesh;
	private Vector3[] mVertices;
	private Vector2[] mUVs;
	private int[] mTriangles;

	/// <summary>
	/// Index count written in the previous Update, used to zero indices that this Update no longer
	/// writes.
	/// </summary>
	private int mLastTriangleIndex;

	private int mVertexIndex;
	private int mTriangleIndex;

	void Awake()
	{
		sInstance = this;
		mBullets = new List<Bullet>();
		mPool = new List<Bullet>();
		
		// The mesh accessor gives this object its own mesh instance, which Update overwrites
		// wholesale.
		mMesh = gameObject.GetComponent<MeshFilter>().mesh;
		mVertices = new Vector3[0];
		mUVs = new Vector2[0];
		mTriangles = new int[0];
	}

	void Update()
	{
		mVertexIndex = 0;
		mTriangleIndex = 0;

		// Reserves the worst case of 8 vertices and 12 indices per bullet before the loop,
		// including bullets removed this frame. The cursors are 0 here, so the arrays grow to
		// exactly that size and never shrink.
		CheckVertexBuffer(8 * mBullets.Count);
		CheckTriangleBuffer(12 * mBullets.Count);

		float delatTimeFloat = Time.deltaTime;
		for(int i = 0; i < mBullets.Count; i++)
		{
			Bullet bullet = mBullets[i];

			bullet.mTimeElapsed += delatTimeFloat;

			// Both removal branches step i back, because RemoveAt shifts the next bullet into slot
			// i. A must-hit bullet whose target can no longer be shot falls through to the fade
			// branches instead.
			if(bullet.mTargetWarplane.CanBeShoted() && bullet.mMustHit && bullet.mTimeElapsed >= bullet.mTimeToLive)
			{
				// damage warplane
				InAirWarplaneDamagedBy damagedBy = InAirWarplaneDamagedBy.ByAntiAircraftGun;
				Ship inflicterShip = null;
				float damage = 0;
				if(bullet.mTurretInstance != null)
				{
					damagedBy = InAirWarplaneDamagedBy.ByAntiAircraftGun;

					ShipWeaponClassOptions secondaryWeaponClassOptions = bullet.mTurretInstance.GetSpot().GetShipWeaponClassOptions();
					inflicterShip = secondaryWeaponClassOptions.GetShipData().GetShip();
					// For example, turret damage 71 on a weapon class with SpotsCount 2 gives 71 /
					// 0.71 / 2 = 50 per bullet.
					damage = bullet.mTurretInstance.GetDamage() / 0.71f / secondaryWeaponClassOptions.SpotsCount();
				}
				else if(bullet.mInterceptorWarplaneInstance != null)
				{
					damagedBy = InAirWarplaneDamagedBy.ByInterceptors;
					inflicterShip = bullet.mInterceptorWarplaneInstance.GetOwner();
					// For example, interceptor damage 20 gives 4 per bullet.
					damage = bullet.mInterceptorWarplaneInstance.GetDamage() / 5.0f;
				}
				else
				{
					// Reached only when a bullet has neither damage source set.
					CSLog.ThrowException("No damage getter");
				}

				bullet.mTargetWarplane.OnDamaged(damagedBy, inflicterShip, damage);

				mPool.Add(bullet);
				mBullets.RemoveAt(i);
				i--;
			}
			else if(bullet.mTimeElapsed >= bullet.mTimeToLive + cTimeToDissappear)
			{
				mPool.Add(bullet);
				mBullets.RemoveAt(i);
				i--;
			}
			else 
			{
				// Before mTimeToLive the factor exceeds 1 and clamps to 1, capping the trail at 50
				// units. After it, the trail shrinks to zero over cTimeToDissappear, so 0.1 s past
				// mTimeToLive gives a length of 25.
				float reduceFactor = 1 - (bullet.mTimeElapsed - bullet.mTimeToLive) / cTimeToDissappear;
				float reducedTrail = 50.0f * Mathf.Clamp01(reduceFactor);
				float scale = (bullet.mScale) * 10.0f;
				float trailLength = bullet.mSpeed * bullet.mTimeElapsed;
				Vector3 pos = bullet.mStartPos + bullet.mDirection * trailLength;
				// The tail never goes behind the start point. With speed 100 and 0.2 s elapsed,
				// trailLength is 20, below the cap, so the trail reaches back to mStartPos.
				Vector3 trailPos = pos - bullet.mDirection * Mathf.Min(reducedTrail, trailLength);

				float headFrom = (float)cHeadsCount * bullet.mHeadID;
				float headTo = (float)headFrom + 1.0f;

				//top
				mVertices[mVertexIndex] = pos + bullet.mUp * scale;
				mVertices[mVertexIndex + 1] = pos - bullet.mUp * scale;
				mVertices[mVertexIndex + 2] = trailPos + bullet.mUp * scale;
				mVertices[mVertexIndex + 3] = trailPos - bullet.mUp * scale;
				
				// The head end maps to v = 1 and the tail to v = 0, so the texture stretches over
				// the trail's current length.
				mUVs[mVertexIndex] = new Vector2(headFrom, 1.0f);
				mUVs[mVertexIndex + 1] = new Vector2(headTo, 1.0f);
				mUVs[mVertexIndex + 2] = new Vector2(headFrom, 0.0f);
				mUVs[mVertexIndex + 3] = new Vector2(headTo, 0.0f);
				
				// The quad is the triangles 0-2-1 and 2-3-1, which share the edge from vertex 2 to
				// vertex 1.
				mTriangles[mTriangleIndex] = mVertexIndex;
				mTriangles[mTriangleIndex + 1] = mVertexIndex + 2;
				mTriangles[mTriangleIndex + 2] = mVertexIndex + 1;
				mTriangles[mTriangleIndex + 3] = mVertexIndex + 2;
				mTriangles[mTriangleIndex + 4] = mVertexIndex + 3;
				mTriangles[mTriangleIndex + 5] = mVertexIndex + 1;
				// Advancing 4 vertices and 6 indices per quad, twice per bullet, matches the 8 and
				// 12 reserved before the loop.
				mVertexIndex += 4;
				mTriangleIndex += 6;
				
				//right
				mVertices[mVertexIndex] = pos + bullet.mRight * scale;
				// The second quad spreads along mRight instead of mUp, crossing the first so the
				// tracer keeps width when viewed along either axis.
				mVertices[mVertexIndex + 1] = pos - bullet.mRight * scale;
				mVertices[mVertexIndex + 2] = trailPos + bullet.mRight * scale;
				mVertices[mVertexIndex + 3] = trailPos - bullet.mRight * scale;
				
				mUVs[mVertexIndex] = new Vector2(headFrom, 1.0f);
				mUVs[mVertexIndex + 1] = new Vector2(headTo, 1.0f);
				mUVs[mVertexIndex + 2] = new Vector2(headFrom, 0.0f);
				mUVs[mVertexIndex + 3] = new Vector2(headTo, 0.0f);
				
				mTriangles[mTriangleIndex] = mVertexIndex;
				mTriangles[mTriangleIndex + 1] = mVertexIndex + 2;
				mTriangles[mTriangleIndex + 2] = mVertexIndex + 1;
				mTriangles[mTriangleIndex + 3] = mVertexIndex + 2;
				mTriangles[mTriangleIndex + 4] = mVertexIndex + 3;
				mTriangles[mTriangleIndex + 5] = mVertexIndex + 1;
				mVertexIndex += 4;
				mTriangleIndex += 6;
			}
		}

		// Leftover indices from a frame with more bullets are set to 0, collapsing those triangles
		// onto vertex 0. Only slots up to last frame's count need clearing, since slots beyond it
		// are already zero.
		int step = mTriangleIndex;
		while(step < mLastTriangleIndex)
			mTriangles[step++] = 0;
		mLastTriangleIndex = mTriangleIndex;

		// Whole arrays are assigned, so unused trailing vertices are uploaded too, but no triangle
		// refers to them.
		mMesh.vertices = mVertices;
		mMesh.uv = mUVs;
		mMesh.triangles = mTriangles;
		mMesh.RecalculateBounds();
	}

	/// <summary>
	/// Clears the interceptor field because a pooled bullet may still hold one from an earlier
	/// flight.
	/// </summary>
	public void SpawnTurretBullet(TurretInstance turretInstance, InAirWarplaneInstance targetWarplane, bool mustHit, Vector3 startPos, Vector3 direction, Vector3 right, Vector3 up, float speed, float timeToLive, float scale)
	{
		Bullet newBullet = GetBullet();
		newBullet.mTurretInstance = turretInstance;
		newBullet.mInterceptorWarplaneInstance = null;
		InitBullet(newBullet, targetWarplane, mustHit, startPos, direction, right, up, speed, timeToLive, scale);
	}

	public void SpawnInterceptorWarplaneBullet(InAirInterceptorWarplaneInstance interceptorWarplaneInstance, InAirWarplaneInstance targetWarplane, bool mustHit, 
	                                           Vector3 startPos, Vector3 direction, Vector3 right, Vector3 up, float speed, float timeToLive, float scale)
	{
		Bullet newBullet = GetBullet();
		newBullet.mTurretInstance = null;
		newBullet.mInterceptorWarplaneInstance = interceptorWarplaneInstance;
		InitBullet(newBullet, targetWarplane, mustHit, startPos, direction, right, up, speed, timeToLive, scale);
	}

	/// <summary>
	/// Resets every per-flight field, including elapsed time and head ID, so nothing carries over
	/// from the pooled object's last use, and then makes the bullet live.
	/// </summary>
	private void InitBullet(Bullet bullet, InAirWarplaneInstance targetWarplane, bool mustHit,
	                        Vector3 startPos, Vector3 direction, Vector3 right, Vector3 up, float speed, float timeToLive, float scale)
	{
		bullet.mTargetWarplane = targetWarplane;
		bullet.mMustHit = mustHit;
		bullet.mStartPos = startPos;
		bullet.mDirection = direction;
		bullet.mRight = right;
		bullet.mUp = up;
		bullet.mSpeed = speed;
		bullet.mTimeToLive = timeToLive;
		bullet.mTimeElapsed = 0;
		bullet.mScale = scale;
		bullet.mHeadID = 0;
		mBullets.Add(bullet);
	}

	/// <summary>
	/// Takes from the end of the pool, so the removal shifts no elements. Allocates only when the
	/// pool is empty.
	/// </summary>
	private Bullet GetBullet()
	{
		Bullet bullet = null;
		if(mPool.Count > 0)
		{
			bullet = mPool[mPool.Count - 1];
			mPool.RemoveAt(mPool.Count - 1);
		}
		else
		{
			bullet = new Bullet();
		}
		return bullet;
	}

	/// <summary>
	/// Grows vertices and UVs together, keeping them the same length as the mesh requires.
	/// </summary>
	private void CheckVertexBuffer(int needed)
	{
		if(mVertexIndex + needed > mVertices.Length)
		{
			int desiredLenght = mVertexIndex + needed;
			System.Array.Resize(ref mVertices, desiredLenght);
			System.Array.Resize(ref mUVs, desiredLenght);
		}
	}

	private void CheckTriangleBuffer(int needed)
	{
		if(mTriangleIndex + needed > mTriangles.Length)
		{
			System.Array.Resize(ref mTriangles, mTriangleIndex + needed);
		}
	}
}
