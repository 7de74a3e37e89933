/*
 * Rebuilds one mesh every frame from flat discs, one around each living enemy ship, to show weapon
 * ranges. The disc radius depends on the weapon set through SetWeapon. Vertex and triangle arrays
 * only grow and are reused across frames, so the write positions restart at zero each Update.
 */
using UnityEngine;
using System;

public class GamePlayShipsGunsRange : MonoBehaviour {

	Mesh mMesh;

	Vector3[] mVertices;
	int[] mTriangles;
	int mLastTriangleIndex;

	int mVertexIndex;
	int mTriangleIndex;

	CarrierWarplaneTargetWeapon mWeapon;


	void Awake() {
		mMesh = GetComponent<MeshFilter>().mesh;
		mVertices = new Vector3[0];
		mTriangles = new int[0];
	}

	void Update() {
		mVertexIndex = 0;
		mTriangleIndex = 0;

		CreateShipRanges();

		// optimization, prevent from arrays resizes
		for (int i = mTriangleIndex; i < mLastTriangleIndex; ) {
			mTriangles[i++] = 0;
		}
		mLastTriangleIndex = mTriangleIndex;

		mMesh.vertices = mVertices;
		mMesh.triangles = mTriangles;
		mMesh.RecalculateBounds();
	}

	public void SetWeapon(CarrierWarplaneTargetWeapon weapon) {
		mWeapon = weapon;
	}

	void CreateShipRanges() {
		float radius = 0;
		// Torpedoes use an 800-unit radius and bombs 500. Any other value goes to
		// CSLog.ThrowException.
		if (mWeapon == CarrierWarplaneTargetWeapon.Torpedoes) {
			radius = 800;
		} else if (mWeapon == CarrierWarplaneTargetWeapon.Bombs) {
			radius = 500;
		} else {
			CSLog.ThrowException("Unknown target weapon:" + (int)mWeapon);
		}

		int layer = 0;
		GamePlayShipsManager gamePlayShipsManager = GamePlayShipsManager.Instance;
		for (int i = 0; i < gamePlayShipsManager.EnemyTeamShipsCount(); i++) {
			Ship ship = gamePlayShipsManager.GetEnemyTeamShip(i);
			if (ship.GetState() == ShipState.Dead) {
				continue;
			}
			AddShipGunsRange(ship.transform.position, layer, 24, radius);
			// Each living ship gets the next layer, so dead ships leave no gap in the heights.
			layer++;
		}
	}

	void AddShipGunsRange(Vector3 position, int layer, int segments, float radius) {
		// Discs are flattened to y = 0 and lifted 0.15 plus 0.1 per layer, so overlapping discs
		// sit at distinct heights.
		position.y = 0;
		Vector3 addedRange = new Vector3(0, 0.15F + layer * 0.1F, 0);
		
		// With 24 segments the step is 15 degrees, so i runs 0, 15 … 360. That gives 25 rim
		// vertices plus the centre (26 = segments + 2) and 24 triangles (72 indices).
		CheckVertexBuffer(segments + 2);
		CheckTriangleBuffer(3 * segments);

		int segmentToAxisBaseIndex = mVertexIndex;
		mVertices[mVertexIndex] = position + addedRange;
		mVertexIndex++;

		for (int i = 0; i <= 360; i += 360 / segments) {
			float ang = i * Mathf.Deg2Rad;
			Vector3 localOffset = new Vector3(Mathf.Sin(ang), 0, Mathf.Cos(ang));
			mVertices[mVertexIndex] = position + localOffset * radius + addedRange;
			if (i > 0) {
				// Each triangle joins the current rim vertex, the centre and the previous rim
				// vertex. The first rim vertex has no predecessor, so no triangle is made for it.
				mTriangles[mTriangleIndex] = mVertexIndex;
				mTriangles[mTriangleIndex + 1] = segmentToAxisBaseIndex;
				mTriangles[mTriangleIndex + 2] = mVertexIndex - 1;
				mTriangleIndex += 3;
			}
			mVertexIndex++;
		}
	}

	/// <summary>
	/// Grows to exactly the size needed, so the array stabilises at the largest vertex count seen.
	/// </summary>
	void CheckVertexBuffer(int needed) {
		if (mVertexIndex + needed > mVertices.Length) {
			int newArraySize = mVertexIndex + needed;
			Array.Resize(ref mVertices, newArraySize);
		}
	}

	void CheckTriangleBuffer(int needed) {
		if (mTriangleIndex + needed > mTriangles.Length) {
			Array.Resize(ref mTriangles, mTriangleIndex + needed);
		}
	}

}
