/*
 * Draws fading smoke trails behind ballistic shells as one mesh, rebuilt each time ManualUpdate is
 * called. GetNewTrail reuses or creates a ProjectileTrail, whose OnStart derives its launch
 * velocity through ProjectileMath, and adds it to the live list. The holder later calls
 * OnProjectileDestroyed to start the fade. UpdateTrails places each trail's head on the ballistic
 * curve at its timer's time, then walks back along the curve in time steps, joining each ring of
 * four points to the previous ring with two crossed ribbons. Start picks the step count and length
 * from the graphics level, and fully faded trails return to the pool.
 */
using UnityEngine;
using System.Collections.Generic;

public class Projectile
{
	public Ship mOwnerShip;
	public GamePlaySyncronizedTimer mTimeElapsed = new GamePlaySyncronizedTimer();
	public ShipWeaponType mWeaponType;
	public int mClassIndex;
	public int mTurretIndex;
	public ShellType mShellType;
	public Vector3 mStart; 
	public Vector3 mEnd;
	public Vector3 mLast;
	public int mHeadID;
	public float mDistanceTraveled; 
	public ProjectileTrail mTrail;
	public Vector3 mP1; 
	public Vector3 mP2; 
	public Vector3 mP3; 
	public Vector3 mP4;
	public Vector3 mMaxUP; 
	public Vector3 mMaxRight;
	public Vector3 mDirectionAndSpeed;
	public float mVerticalSpeed;
	public float mDamageMultiplier;
}

public class ProjectileTrail
{
	public GamePlaySyncronizedTimer mTimeElapsed = new GamePlaySyncronizedTimer();
	public float mScale;
	public Vector3 mStart; 
	public Vector3 mEnd;
	public Vector3 mRight;
	public float mSpeed;
	public Vector3 mLastPos;
	public float mDistanceTraveled;
	public bool mProjectileIsDead;
	public float mTimeSinceProjectileDied;
	public float mLastTime;
	public float mWidth;
	public Vector3 mMaxUp;
	public Vector3 mMaxRight;
	public Vector3 mDirectionAndSpeed;
	public float mVerticalSpeed;

	/// <summary>
	/// Resets the timer to startTime and all fade state, so a pooled trail starts clean. Velocity
	/// is split into a part along start-to-end scaled by the cosine of the launch angle and a
	/// vertical part scaled by its sine. UpdateTrails overwrites the y of mDirectionAndSpeed.
	/// </summary>
	public void OnStart(int startTime, float scale, Vector3 start, Vector3 end, Vector3 right, float speed)
	{
		mTimeElapsed.Reset(startTime);
		mScale = scale;
		mStart = mLastPos = start; 
		mEnd = end;
		mRight = right;
		mSpeed = speed;
		mDistanceTraveled = 0;
		mProjectileIsDead = false; 
		mTimeSinceProjectileDied = 0;
		mLastTime = 0;
		// Scale 1 gives a half-width of 2 units on each side of the path.
		mWidth = 2 * mScale;
		mMaxUp = Vector3.up * mWidth;
		mMaxRight = mRight * mWidth;

		Vector3 vec = mEnd - mStart;
		float angle = ProjectileMath.GetProjectileAngleToHitPoint(vec, mSpeed);

		mDirectionAndSpeed = vec.normalized * mSpeed * Mathf.Cos(angle);
		mVerticalSpeed = mSpeed * Mathf.Sin(angle);
	}

	/// <summary>
	/// After this the trail fades for 1.5 s and then returns to the pool, where GetNewTrail may
	/// hand it to another shell.
	/// </summary>
	public void OnProjectileDestroyed()
	{
		mProjectileIsDead = true;
	}
}

public class ProjectileMath
{
	public const float cProjectileGravity = 39.24f; 
	public const float cDefaultProjectileSpeed = 800;

	/// <summary>
	/// Lower of the two launch angles that reach offset vec at this speed under cProjectileGravity,
	/// using vec.magnitude as distance and vec.y as height. With speed 800 and a level target 1000
	/// away, the root is about 638796 and the angle about 0.0307 rad. If the target is out of
	/// reach, the value under the root is negative and Mathf.Sqrt yields NaN.
	/// </summary>
	public static float GetProjectileAngleToHitPoint(Vector3 vec, float speed)
	{
		float v2 = speed * speed;
		float dist = vec.magnitude;
		
		float sqrt = Mathf.Sqrt( v2 * v2 - cProjectileGravity * (cProjectileGravity * dist * dist + 2 * vec.y * v2));
		return Mathf.Atan( (v2 - sqrt) / (cProjectileGravity * dist) );
	}

	/// <summary>
	/// Divides distance by the speed component along vec. The same 800 and 1000 give about 1.25 s.
	/// </summary>
	public static float GetProjectileTimeToFlight(Vector3 vec, float speed)
	{
		float angle = GetProjectileAngleToHitPoint(vec, speed); 
		
		return vec.magnitude / (speed * Mathf.Cos(angle));
	}
	
	/// <summary>
	/// x and z advance linearly toward end, while y follows the launch arc minus the gravity drop.
	/// UpdateTrails inlines the same formula.
	/// </summary>
	public static Vector3 GetProjectilePos(Vector3 start, Vector3 end, float speed, float t)
	{
		Vector3 vec = end - start;
		float angle = GetProjectileAngleToHitPoint(vec, speed);
		
		Vector3 v = vec.normalized * speed * t * Mathf.Cos(angle);
		
		v.y = speed * t * Mathf.Sin(angle) - 0.5f * cProjectileGravity * t * t;
		
		return start + v;
	}
}

public class ProjectileTrailsManager : MonoBehaviour 
{
	private List<ProjectileTrail> mTrails;
	private List<ProjectileTrail> mPool;
	private Mesh mMesh;

	private Vector3[] mVertices;
	private Vector2[] mUVs;
	/// <summary>
	/// Sent as uv2. x carries the fade alpha, and y is 1 only on head vertices whose death fade has
	/// not begun.
	/// </summary>
	private Vector2[] mAlphas;
	private int[] mTriangles;
	private int mVertexIndex;
	private int mTriangleIndex;
	/// <summary>
	/// Index count of the previous call, used to zero leftover indices.
	/// </summary>
	private int mLastTriangleIndex;

	/// <summary>
	/// Segment count behind each head and the time each segment covers. Start sets both, and
	/// graphics levels it does not list keep 0, so every trail gets only its four head vertices and
	/// no triangles.
	/// </summary>
	private float mBackSteps;
	private float mTimeStep;

	void Awake()
	{
		mTrails = new List<ProjectileTrail>();
		mPool = new List<ProjectileTrail>();

		mVertices = new Vector3[0];
		mUVs = new Vector2[0];
		mAlphas = new Vector2[0];
		mTriangles = new int[0];

		mMesh = gameObject.GetComponent<MeshFilter>().mesh;
	}

	private void Start()
	{
		GraphicsLevel level = GameData.Instance.GetSettings().CurrentGraphicsLevel();

		if(level == GraphicsLevel.Low)
		{
			mBackSteps = 1;
			mTimeStep = 0.2f;
		}
		else if(level == GraphicsLevel.Medium)
		{
			mBackSteps = 2;
			mTimeStep = 0.3f;
		}
		else if(level == GraphicsLevel.Max)
		{
			mBackSteps = 3;
			mTimeStep = 0.3f;
		}

	}

	/// <summary>
	/// Unity does not call this by itself, so the mesh only changes when another component calls
	/// it.
	/// </summary>
	public void ManualUpdate()
	{
		mVertexIndex = 0;
		mTriangleIndex = 0;
		UpdateTrails();
		
		// Zeroing indices left over from a larger previous call makes those triangles degenerate
		// at vertex 0.
		int step = mTriangleIndex;
		while(step < mLastTriangleIndex)
			mTriangles[step++] = 0;
		mLastTriangleIndex = mTriangleIndex;
		
		mMesh.vertices = mVertices;
		mMesh.uv = mUVs;
		mMesh.uv2 = mAlphas;
		mMesh.triangles = mTriangles;
		mMesh.RecalculateBounds();
	}

	/// <summary>
	/// The returned trail stays in mTrails until 1.5 s after the caller reports its shell
	/// destroyed.
	/// </summary>
	public ProjectileTrail GetNewTrail(int starTime, float scale, Vector3 start, Vector3 end, Vector3 right, float speed)
	{
		ProjectileTrail trail = null;
		
		if(mPool.Count > 0)
		{
			trail = mPool[mPool.Count - 1];
			mPool.RemoveAt(mPool.Count - 1);
		}
		else
		{
			trail = new ProjectileTrail();
		}
		trail.OnStart(starTime, scale, start, end, right, speed);
		mTrails.Add(trail);

		return trail;
	}

	private void UpdateTrails()
	{
		// Local write cursors. The member cursors are synced to them before each buffer check, so
		// growth is measured from the current write position.
		int currentVertexIndex = mVertexIndex;
		int currentTriangleIndex = mTriangleIndex;

		// Total time drawn behind the head, which sets the linear fade along the trail. Medium
		// gives 2 × 0.3 = 0.6 s.
		float backTimeTrail = mBackSteps * mTimeStep;

		Vector3 p, tp;
		Vector3 up = Vector3.up;
		Vector2 one = Vector2.one;
		for(int i = 0; i < mTrails.Count; i++)
		{
			ProjectileTrail trail = mTrails[i];

			// Stepping i back after RemoveAt keeps the next trail from being skipped.
			if(trail.mProjectileIsDead) 
			{
				trail.mTimeSinceProjectileDied += Time.deltaTime;
				trail.mTimeElapsed.AddOffset(0.0001f);
				if(trail.mTimeSinceProjectileDied >= 1.5f)
				{
					mPool.Add(mTrails[i]);
					mTrails.RemoveAt(i);
					i--;
					continue;
				}
			}
			else
			{
				trail.mTimeElapsed.UpdateTime();
			}
            
			float t = trail.mTimeElapsed.TimeElapsed();

			// d is the time advanced since the previous call. It accumulates distance at the
			// straight-line speed, not along the arc.
			float d = t - trail.mLastTime;
			trail.mLastTime = t;
               
			//first blob
			p = trail.mDirectionAndSpeed * t;
			p.y = trail.mVerticalSpeed * t - (0.5f * ProjectileMath.cProjectileGravity * t * t);
			p += trail.mStart;

			trail.mDistanceTraveled += trail.mSpeed * d;
			trail.mLastPos = p;
			
			float ogDistanceTraveled = trail.mDistanceTraveled;
			float width = trail.mWidth;
			// Distance divided by this gives v, so the texture moves with the shell. Width 2 gives
			// 16, and 800 units traveled give v = 50.
			float uvDenominator = width * width * 4;
			// Equals 1 while the shell lives and drops to 0 over 1.5 s after death. For example,
			// 0.75 s after death gives 0.5.
			float fade = (1 - trail.mTimeSinceProjectileDied / 1.5f);

			mVertexIndex = currentVertexIndex;
			mTriangleIndex = currentTriangleIndex;
			CheckVertexBuffer(4);

			// The head ring has points above, below, left and right of the path and no triangles
			// of its own. The first segment attaches to it.
			mVertices[currentVertexIndex] = p + trail.mMaxUp;
			mVertices[currentVertexIndex + 1] = p - trail.mMaxUp;
			mVertices[currentVertexIndex + 2] = p + trail.mMaxRight;
			mVertices[currentVertexIndex + 3] = p - trail.mMaxRight;
			
			mUVs[currentVertexIndex] = new Vector2(0,ogDistanceTraveled/uvDenominator);
			mUVs[currentVertexIndex + 1] = new Vector2(1,ogDistanceTraveled/uvDenominator);
			mUVs[currentVertexIndex + 2] = new Vector2(0,ogDistanceTraveled/uvDenominator);
			mUVs[currentVertexIndex + 3] = new Vector2(1,ogDistanceTraveled/uvDenominator);

			// Holds only while mTimeSinceProjectileDied is still exactly 0.
			if(fade == 1.0f)
			{
				mAlphas[currentVertexIndex] = one;
				mAlphas[currentVertexIndex + 1] = one;
				mAlphas[currentVertexIndex + 2] = one;
				mAlphas[currentVertexIndex + 3] = one;
			}
			else
			{
				mAlphas[currentVertexIndex] = new Vector2(fade, 0.0f);
				mAlphas[currentVertexIndex + 1] = new Vector2(fade, 0.0f);
				mAlphas[currentVertexIndex + 2] = new Vector2(fade, 0.0f);
				mAlphas[currentVertexIndex + 3] = new Vector2(fade, 0.0f);
			}

			currentVertexIndex += 4;

			float time = 0;
			float b;
			float currentStep = 0;
			float fade2;
			// Medium with t = 0.5: the first step ends at time 0.2 with b = 0.5. The second covers
			// only 0.2 s, ends at time 0 with b of about 0.17, and exits.
			for(int j = 0; j < mBackSteps; j++)
			{
				bool exit = false;

				// Limits the step to the time left before launch, so currentStep and the distance
				// rewind never overshoot.
				time = Mathf.Min(t, mTimeStep);
				currentStep += time;
				b = 1.0f - currentStep / backTimeTrail;

				t -= mTimeStep;
				if(t <= 0.0f) 
				{
					exit = true;
					t = 0;
				}

				tp = trail.mDirectionAndSpeed * t;
				tp.y = trail.mVerticalSpeed * t - (0.5f * ProjectileMath.cProjectileGravity * t * t);
				tp += trail.mStart;

				// Rewinds v by the same straight-line distance used to advance it, which keeps the
				// texture tied to the path.
				ogDistanceTraveled -= trail.mSpeed * time;
				
				mVertexIndex = currentVertexIndex;
				mTriangleIndex = currentTriangleIndex;
				CheckVertexBuffer(4);
				CheckTriangleBuffer(12);
				
				// Rings widen by 3 units per second of rewind, so the smoke spreads toward the
				// tail.
				float renderedWidth = width + currentStep * 3;
				mVertices[currentVertexIndex] = tp + up * renderedWidth;
				mVertices[currentVertexIndex + 1] = tp - up * renderedWidth;
				mVertices[currentVertexIndex + 2] = tp + trail.mRight * renderedWidth;
				mVertices[currentVertexIndex + 3] = tp - trail.mRight * renderedWidth;
				
				mUVs[currentVertexIndex] = new Vector2(0,ogDistanceTraveled/uvDenominator);
				mUVs[currentVertexIndex + 1] = new Vector2(1,ogDistanceTraveled/uvDenominator);
				mUVs[currentVertexIndex + 2] = new Vector2(0,ogDistanceTraveled/uvDenominator);
				mUVs[currentVertexIndex + 3] = new Vector2(1,ogDistanceTraveled/uvDenominator);

				// Segment alpha is the death fade multiplied by the fade along the trail.
				fade2 = fade * b;
				mAlphas[currentVertexIndex] = new Vector2(fade2, 0.0f);
				mAlphas[currentVertexIndex + 1] = new Vector2(fade2, 0.0f);
				mAlphas[currentVertexIndex + 2] = new Vector2(fade2, 0.0f);
				mAlphas[currentVertexIndex + 3] = new Vector2(fade2, 0.0f);
				
				// Joins the previous ring to this one. The first two triangles span the up and
				// down points, and the last two span the left and right points.
				mTriangles[currentTriangleIndex] = currentVertexIndex - 4;
				mTriangles[currentTriangleIndex + 1] = currentVertexIndex;
				mTriangles[currentTriangleIndex + 2] = currentVertexIndex - 3;
				
				mTriangles[currentTriangleIndex + 3] = currentVertexIndex;
				mTriangles[currentTriangleIndex + 4] = currentVertexIndex + 1;
				mTriangles[currentTriangleIndex + 5] = currentVertexIndex - 3;
				
				mTriangles[currentTriangleIndex + 6] = currentVertexIndex - 2;
				mTriangles[currentTriangleIndex + 7] = currentVertexIndex + 2;
				mTriangles[currentTriangleIndex + 8] = currentVertexIndex - 1;

				mTriangles[currentTriangleIndex + 9] = currentVertexIndex + 2;
				mTriangles[currentTriangleIndex + 10] = currentVertexIndex + 3;
				mTriangles[currentTriangleIndex + 11] = currentVertexIndex - 1;

				currentVertexIndex += 4;
				currentTriangleIndex += 12;
				
				// Stopping at launch time keeps the trail from reaching behind the start point.
				if(exit) 
					break;
				p = tp;
			}
		}

		mVertexIndex = currentVertexIndex;
		mTriangleIndex = currentTriangleIndex;
	}

	/// <summary>
	/// Grows to twice the request past the write position, so 4 more at vertex 100 gives 108. This
	/// spares a resize per ring, and all three arrays stay the same length as the mesh requires.
	/// </summary>
	private void CheckVertexBuffer(int needed)
	{
		needed *= 2;
		if(mVertexIndex + needed > mVertices.Length)
			{
				int desiredLenght = mVertexIndex + needed;
				System.Array.Resize(ref mVertices, desiredLenght);
				System.Array.Resize(ref mUVs, desiredLenght);
				System.Array.Resize(ref mAlphas, desiredLenght);
			}
	}

	/// <summary>
	/// Slots past the used count hold zero and form degenerate triangles.
	/// </summary>
	private void CheckTriangleBuffer(int needed)
	{
		needed *= 2;
		if(mTriangleIndex + needed > mTriangles.Length)
		{
			System.Array.Resize(ref mTriangles, mTriangleIndex + needed);
		}
	}
}
