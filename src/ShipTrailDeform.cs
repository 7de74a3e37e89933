/*
 * Bends a trail mesh along the path its object has travelled. Awake folds the object's scale into
 * the vertices and sizes a table with one Data slot per unit of mesh depth along -z. Update
 * records horizontal world points at least 1 unit apart, newest first, maps each slot to the
 * segment covering it, then places every vertex along its segment, shifted sideways by its
 * original x, with height fading past the current wake length. While that length is small the
 * trail stays static: straight and flat. SetShipSpeedRatio sets the target length.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShipTrailDeform : MonoBehaviour 
{
	private const float mGradientRatio = 0.25f;
	private const float mRecalculateBoundsInterval = 1.0f;

	private LinkedList<Vector3> mPoints;      

	private MeshRenderer mMeshRenderer;
	private MeshFilter mMeshFilter;
	private Vector3[] mOriginalVertices;
	private Vector3[] mNewVertices;  
	private Data[] mData;

	private float mWakeLen;
	private bool mIsStatic;
	private float mShipSpeedRatio;
	private float mRecalculateBoundsTime;

	private class Data  
	{  
		public Vector3 mStart;  
		public Vector3 mOffset;  
		public Vector3 mOffsetPerp; 
		public float mOffsetMagnitude;  
		public float mDistance;  
	}  

	private void Awake() 
	{
		mRecalculateBoundsTime = MyMath.GetRandomFloat(0, mRecalculateBoundsInterval);

		Vector3 localScale = transform.localScale;
		// Scale is folded into the vertices below, so the transform is reset to avoid applying it
		// twice.
		transform.localScale = Vector3.one;

		mPoints = new LinkedList<Vector3> ();
		mMeshRenderer = GetComponent<MeshRenderer>();  
		mMeshFilter = GetComponent<MeshFilter>();  
		mOriginalVertices = mMeshFilter.mesh.vertices;  
		mNewVertices = new Vector3[mOriginalVertices.Length];  

		float maximumZ = 0;

		for (int i = 0; i < mOriginalVertices.Length; i++)  
		{
			mOriginalVertices[i] = Vector3.Scale(mOriginalVertices[i], localScale);

			// The mesh is laid out along negative z: a deepest vertex at z -40.3 gives 41 slots.
			if (-mOriginalVertices[i].z > maximumZ)
			{
				maximumZ = -mOriginalVertices[i].z;
			}    
		}

		mMeshFilter.mesh.vertices = mOriginalVertices;
		mMeshFilter.mesh.RecalculateBounds();

		mData = new Data [(int)maximumZ + 1];

		for (int i = 0; i < mData.Length; i++)  
		{
			mData[i] = new Data();  
		}

		// Starts collapsed: 41 slots give -10.25, below the static limit of -6.15, so the trail
		// begins static.
		mWakeLen = -mData.Length * mGradientRatio;
	}  

	private void Update() 
	{  
		Transform myTransform = transform;

		if (mWakeLen < (-mData.Length * mGradientRatio * 0.6f))
		{
			if (!mIsStatic)
			{
				mIsStatic = true;
				mPoints.Clear();

				for (int i = 1; i < mData.Length; i++)
				{
					// Reseeds a straight trail one unit apart behind the object whenever the mode
					// switches, so old history is not reused.
					mPoints.AddLast (myTransform.TransformPoint (new Vector3 (0, 0, -i)));
				}

				for (int i = 0; i < mOriginalVertices.Length; i++)  
				{
					mNewVertices[i] = mOriginalVertices[i];
					mNewVertices[i].y = 0;
				}

				mMeshFilter.mesh.vertices = mNewVertices;
				mMeshFilter.mesh.RecalculateBounds();
			}
		}
		else
		{
			if (mIsStatic)
			{
				mIsStatic = false;
				mPoints.Clear();

				for (int i = 1; i < mData.Length; i++)
				{
					mPoints.AddLast (myTransform.TransformPoint (new Vector3 (0, 0, -i)));
				}
			}

			Vector3 newPos = Vector3.Scale (myTransform.position, new Vector3 (1, 0, 1));

			// A point is added only after moving at least 1 unit from the newest one, keeping
			// segments about a slot long.
			if (Vector3.Distance (mPoints.First.Value, newPos) >= 1)
			{
				mPoints.AddFirst (newPos);
			}

			// Optimization happens here
			if (mMeshRenderer.enabled && mMeshRenderer.isVisible)
			{
				float currentDistance = 0;

				Vector3 currentPoint = Vector3.zero;

				// The walk starts at the local origin, so the first segment runs from the object
				// to the newest point.
				for (LinkedListNode<Vector3> node = mPoints.First; node != null; node = node.Next)
				{
					Vector3 pos = myTransform.InverseTransformPoint(node.Value);                    
					Vector3 diff = pos - currentPoint;
					currentPoint = pos;

					float currentMagnitude = Mathf.Sqrt(diff.x * diff.x + diff.z * diff.z);
					float oldDistance = currentDistance;

					currentDistance += currentMagnitude;

					int distance = (int)currentDistance;

					// Once the walk passes the table's end, older points beyond this node are
					// dropped.
					if (distance >= mData.Length)
					{
						distance = mData.Length - 1;

						while (mPoints.Last != node)
						{
							mPoints.RemoveLast();
						}
					}

					// Slots from the floor of the old distance to the floor of the new one take
					// this segment: 2.4 to 3.6 fills slots 2 and 3, and later segments overwrite
					// shared slots.
					for (int i = (int)oldDistance; i <= distance; i++)  
					{
						mData[i].mStart = pos;
						mData[i].mOffset = diff;
						mData[i].mOffsetPerp = new Vector3(-diff.z / currentMagnitude, 0, diff.x / currentMagnitude);
						mData[i].mOffsetMagnitude = currentMagnitude;
						mData[i].mDistance = oldDistance;
					}
				}
				
				for (int i = 0; i < mOriginalVertices.Length; i++) 
				{ 
					int iInZ =  Mathf.Min (mData.Length - 1, (int)-mOriginalVertices[i].z); 
					Data data = mData [iInZ]; 
					// Fraction along the segment for this vertex's depth: depth 3.0, slot distance
					// 2.4 and length 1.2 give 0.5.
					float t = (-mOriginalVertices [i].z - data.mDistance) / data.mOffsetMagnitude;
					mNewVertices [i] = data.mStart + (data.mOffset * t) +(data.mOffsetPerp * mOriginalVertices [i].x);
					float heightAddition = mOriginalVertices[i].y;

					if (iInZ > mWakeLen)
					{
						// Height fades linearly over a quarter of the slots past the wake length:
						// 41 slots, length 10 and slot 15 leave about 0.51.
						heightAddition *= Mathf.Clamp01(1.0f - ((iInZ - mWakeLen) / (mData.Length * mGradientRatio)));
					}

					mNewVertices[i].y = heightAddition;
				}

				mMeshFilter.mesh.vertices = mNewVertices;

				mRecalculateBoundsTime -= Time.deltaTime;

				// Bounds are recalculated about once a second; the random start in Awake staggers
				// this across trails.
				if (mRecalculateBoundsTime <= 0)
				{
					mRecalculateBoundsTime = mRecalculateBoundsInterval + mRecalculateBoundsTime;
					mMeshFilter.mesh.RecalculateBounds();
				}
			}
		}  

		// Eases toward -0.25×slots at ratio 0 and the full slot count at ratio 1, unclamped
		// beyond, e.g. 41 slots at ratio 0.5 target 15.375.
		mWakeLen = Mathf.Lerp (mWakeLen, Mathf.LerpUnclamped(-mData.Length * mGradientRatio, mData.Length, mShipSpeedRatio), Time.deltaTime);
	}

	public void SetShipSpeedRatio (float ratio)
	{
		mShipSpeedRatio = ratio;
	}
}
