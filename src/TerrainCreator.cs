/*
 * Builds a terrain from a heightmap and a grid of per-tile textures in Resources, in steps called
 * from outside in this order. LoadTextures and LoadElevationData come first, then CreateTerrain,
 * which makes one mesh object with a collider per tile. Optimize then hides tiles the camera can't
 * see and shrinks each visible tile's texture to about its on-screen size, and Pack copies those
 * textures into one 2048 atlas over several frames. Once packing has finished, CreateHQFromPacked
 * or CreateReflectionFromPacked replaces the tiles with one merged mesh mapped onto the atlas. The
 * packed list survives that step, so both meshes can be built from one pack.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using VacuumShaders.TextureExtensions;

public class TerrainCreator : MonoBehaviour
{
	public Camera mCamera;

	public Material mReferenceMaterial;

	private Texture[,] mTextures;

	/// <summary>
	/// Red channel of the heightmap, indexed [row, column], from 0 to 1; GetHeight scales it by
	/// 200.
	/// </summary>
	private float[,] mElevationData;

	/// <summary>
	/// Heightmap width divided by the 20 tile columns, rounded down: a width of 2048 gives 102, and
	/// the tiles then cover 2040 columns.
	/// </summary>
	private int mTileSize;

	/// <summary>
	/// One entry per tile from CreateTerrain; set to null once the merged mesh is built.
	/// </summary>
	private List<TerrainRect> mTerrainData;

	/// <summary>
	/// Resized textures of visible tiles, added by Optimize; this is the input to packing.
	/// </summary>
	private List<AtlasItem> mAtlasItems;

	/// <summary>
	/// Items placed by InternalPack, with their atlas bounds; kept after the merged mesh is built.
	/// </summary>
	private List<AtlasItem> mPackedItems;

	private Texture2D mAtlasTexture;

	private const string mTerrainName = "Area1";

	private const int mXTiles = 20;

	private const int mYTiles = 26;

	private const int mAtlasWidth = 2048;

	private const int mAtlasHeight = 2048;

	/// <summary>
	/// Enlarges each tile's measured on-screen size before its texture is resized.
	/// </summary>
	private const float mAtlasItemsScale = 1.41f;

	/// <summary>
	/// Row-major vertex index: with 103 vertices per row, row 2, column 3 gives 209.
	/// </summary>
	private int VertIndex(int xVertices, int y, int x)
	{
		return x + y * xVertices;
	}

	public void LoadTextures()
	{
		this.mTextures = new Texture[mYTiles, mXTiles];
		for (int i = 0; i < mYTiles; i++)
		{
			for (int j = 0; j < mXTiles; j++)
			{
				// Stored [row, column], matching the y and x in the resource name.
				this.mTextures[i, j] = Resources.Load<Texture>("Island11\\Area1_x" + j + "_y" + i);
			}
		}
		CSLog.Log("LoadTextures - DONE", new object[0]);
	}

	public void LoadElevationData()
	{
		Texture2D heightMap = Resources.Load<Texture2D>("Island11\\Area1");
		this.mTileSize = heightMap.width / mXTiles;
		this.mElevationData = new float[heightMap.height, heightMap.width];
		for (int i = 0; i < heightMap.height; i++)
		{
			for (int j = 0; j < heightMap.width; j++)
			{
				// GetPixel takes column then row, so the array is filled [row, column].
				this.mElevationData[i, j] = heightMap.GetPixel(j, i).r;
			}
		}
		CSLog.Log("LoadElevationData - DONE", new object[0]);
	}

	public void CreateTerrain()
	{
		// Removes the tiles of an earlier run so that rebuilding doesn't stack duplicates.
		if (this.mTerrainData != null)
		{
			foreach (TerrainRect current in this.mTerrainData)
			{
				UnityEngine.Object.DestroyImmediate(current.transform.gameObject);
			}
		}
		this.mTerrainData = new List<TerrainRect>();
		// Atlas items start empty; only Optimize adds to them.
		this.mAtlasItems = new List<AtlasItem>();
		for (int i = 0; i < mYTiles; i++)
		{
			for (int j = 0; j < mXTiles; j++)
			{
				this.CreateTile(j, i);
			}
		}
		CSLog.Log("CreateTerrain - DONE", new object[0]);
	}

	public void Optimize()
	{
		Rect rect = new Rect(0f, 0f, (float)this.mCamera.pixelWidth, (float)this.mCamera.pixelHeight);
		List<Vector3> cornerPoints = new List<Vector3>(4);
		List<Vector3> cornerWorldNormals = new List<Vector3>(4);
		// The lists get four slots so the loop below can assign by index.
		for (int i = 0; i < 4; i++)
		{
			cornerPoints.Add(default(Vector3));
			cornerWorldNormals.Add(default(Vector3));
		}
		TerrainCreator.HComparer xComparer;
		xComparer = new TerrainCreator.HComparer();
		TerrainCreator.VComparer yComparer;
		yComparer = new TerrainCreator.VComparer();
		// Every tile is reactivated first, because colliders on inactive objects would not block
		// the line casts below. Tiles found hidden are only deactivated after all tests.
		for (int j = 0; j < this.mTerrainData.Count; j++)
		{
			TerrainRect terrainRect = this.mTerrainData[j];
			terrainRect.disabled = false;
			terrainRect.transform.gameObject.SetActive(true);
		}
		for (int k = 0; k < this.mTerrainData.Count; k++)
		{
			TerrainRect terrainRect = this.mTerrainData[k];
			// Tiles resized in an earlier call keep their texture and atlas entry and aren't
			// tested again, so repeated calls add only newly visible tiles.
			if (!terrainRect.optimized)
			{
				for (int l = 0; l < 4; l++)
				{
					cornerPoints[l] = terrainRect.transform.TransformPoint(terrainRect.corners[l]);
					cornerWorldNormals[l] = terrainRect.transform.TransformVector(terrainRect.cornerNormals[l]);
					cornerWorldNormals[l].Normalize();
				}
				bool anyCornerVisible = false;
				for (int m = 0; m < 4; m++)
				{
					// A corner counts as visible when nothing lies between the camera and a point
					// lifted off the surface along the corner's normal. If all four segments are
					// blocked, the tile is hidden.
					if (!Physics.Linecast(this.mCamera.transform.position, cornerPoints[m] + cornerWorldNormals[m]))
					{
						anyCornerVisible = true;
						break;
					}
				}
				if (!anyCornerVisible)
				{
					terrainRect.disabled = true;
				}
				else if (cornerPoints[0].y >= 0f || cornerPoints[1].y >= 0f || cornerPoints[2].y >= 0f || cornerPoints[3].y >= 0f)
				{
					for (int n = 0; n < 4; n++)
					{
						// Screen position in pixels, with z the distance in front of the camera; a
						// negative z means behind it.
						cornerPoints[n] = this.mCamera.WorldToScreenPoint(cornerPoints[n]);
					}
					if (cornerPoints[0].z >= 0f || cornerPoints[1].z >= 0f || cornerPoints[2].z >= 0f || cornerPoints[3].z >= 0f)
					{
						// Only corners are tested, so a tile is hidden unless at least one corner
						// projects inside the screen.
						if (!rect.Contains(cornerPoints[0]) && !rect.Contains(cornerPoints[1]) && !rect.Contains(cornerPoints[2]) && !rect.Contains(cornerPoints[3]))
						{
							terrainRect.disabled = true;
						}
						else
						{
							// After sorting by x and then each pair by y, slots 0 and 1 hold the
							// left corners and slots 2 and 3 the right, each lower first. For
							// example, (10,10), (110,12), (12,90), (108,95) become (10,10),
							// (12,90), (110,12), (108,95). Width is the longer left-to-right span,
							// about 100, and height the longer bottom-to-top span, about 83.
							cornerPoints.Sort(xComparer);
							cornerPoints.Sort(0, 2, yComparer);
							cornerPoints.Sort(2, 2, yComparer);
							int width = Mathf.FloorToInt(Mathf.Max(Vector2.Distance(cornerPoints[0], cornerPoints[2]), Vector2.Distance(cornerPoints[1], cornerPoints[3])));
							int height = Mathf.FloorToInt(Mathf.Max(Vector2.Distance(cornerPoints[0], cornerPoints[1]), Vector2.Distance(cornerPoints[2], cornerPoints[3])));
							// Tiles spanning 1000 or more screen pixels in either direction are
							// hidden rather than resized.
							if (width >= 1000 || height >= 1000)
							{
								terrainRect.disabled = true;
							}
							else
							{
								// For example, 100 by 83 becomes 141 by 117.
								width = Mathf.FloorToInt((float)width * mAtlasItemsScale);
								height = Mathf.FloorToInt((float)height * mAtlasItemsScale);
								Texture2D output = new Texture2D(width, height);
								// The tile's texture is resized to that size with TextureResizePro
								// and put on the tile's material, and the result becomes an atlas
								// item.
								TextureResizePro.ResizePro(terrainRect.texture, width, height, out output, true);
								terrainRect.transform.GetComponent<MeshRenderer>().material.mainTexture = output;
								terrainRect.transform.gameObject.SetActive(true);
								terrainRect.optimized = true;
								AtlasItem atlasItem = new AtlasItem();
								atlasItem.texture = output;
								atlasItem.terrainRect = terrainRect;
								this.mAtlasItems.Add(atlasItem);
							}
						}
					}
					else
					{
						// No corner is in front of the camera.
						terrainRect.disabled = true;
					}
				}
				else
				{
					// All four corners lie below world height 0.
					terrainRect.disabled = true;
				}
			}
		}
		// Hidden tiles are deactivated last, after every line cast has run with all colliders
		// active.
		for (int tileIndex = 0; tileIndex < this.mTerrainData.Count; tileIndex++)
		{
			if (this.mTerrainData[tileIndex].disabled)
			{
				this.mTerrainData[tileIndex].transform.gameObject.SetActive(false);
			}
		}
	}

	public void Pack()
	{
		// Started by name as a coroutine, so packing spreads over frames and the packed build
		// steps must wait for its final log.
		base.StartCoroutine("InternalPack");
	}

	public void CreateHQFromPacked()
	{
		this.CreateTerrainFromPackedData(this.mTileSize + 1, 0);
	}

	public void CreateReflectionFromPacked()
	{
		this.CreateTerrainFromPackedData(2, LayerMask.NameToLayer("Reflection"));
	}

	private IEnumerator InternalPack()
	{
		this.mPackedItems = new List<AtlasItem>();
		this.mAtlasTexture = new Texture2D(mAtlasWidth, mAtlasHeight, TextureFormat.RGB24, false);
		// One entry per atlas pixel: -1 when free, otherwise the right edge of the item covering
		// it, which lets the scan skip over that item.
		int[,] occupied = new int[mAtlasHeight, mAtlasWidth];
		// Fill colour for atlas space that no tile uses; RGB24 keeps no alpha.
		Color32 background = new Color32(125, 134, 133, 0);
		Color32[] pixels = this.mAtlasTexture.GetPixels32();
		for (int i = 0; i < pixels.Length; i++)
		{
			pixels[i] = background;
		}
		this.mAtlasTexture.SetPixels32(pixels);
		for (int y = 0; y < mAtlasHeight; y++)
		{
			for (int x = 0; x < mAtlasWidth; x++)
			{
				occupied[y, x] = -1;
			}
		}
		// Largest area first, so big textures claim space before small ones fill the gaps.
		this.mAtlasItems.Sort(TerrainCreator.CompareBySize);
		for (int index = 0; index < this.mAtlasItems.Count; index++)
		{
			AtlasItem item = this.mAtlasItems[index];
			int width = item.texture.width;
			int height = item.texture.height;
			bool placed = false;
			// First fit: rows are scanned from the bottom and each row from the left, and the item
			// goes at the first free pixel where it fits.
			for (int y = 0; y < mAtlasHeight; y++)
			{
				for (int x = 0; x < mAtlasWidth; x++)
				{
					if (occupied[y, x] != -1)
					{
						// Jumps to the covering item's right edge; the loop's increment then moves
						// just past it.
						x = occupied[y, x];
					}
					else
					{
						int xMax = x + width - 1;
						int yMax = y + height - 1;
						if (xMax >= mAtlasWidth || yMax >= mAtlasHeight)
						{
							// Too wide here, or too tall from this row; scanning goes on to the
							// right and then to the next rows.
							continue;
						}
						bool overlaps = false;
						// The occupied grid only shows that the start pixel is free, so the whole
						// rectangle is tested against every placed item. On overlap, the scan
						// resumes past that item's right edge.
						for (int p = 0; p < this.mPackedItems.Count; p++)
						{
							AtlasItem packed = this.mPackedItems[p];
							if (packed.xMin <= xMax && packed.xMax >= x && packed.yMin <= yMax && packed.yMax >= y)
							{
								overlaps = true;
								x = packed.xMax;
								break;
							}
						}
						if (overlaps)
						{
							continue;
						}
						for (int py = y; py <= yMax; py++)
						{
							for (int px = x; px <= xMax; px++)
							{
								// Bounds are inclusive: a 141-wide item at x 0 covers 0 to 140.
								occupied[py, px] = xMax;
							}
						}
						item.xMin = x;
						item.yMin = y;
						item.xMax = xMax;
						item.yMax = yMax;
						this.mPackedItems.Add(item);
						this.mAtlasTexture.SetPixels(x, y, width, height, item.texture.GetPixels());
						placed = true;
						break;
					}
				}
				if (placed)
				{
					break;
				}
			}
			if (!placed)
			{
				// An item that fits nowhere ends the coroutine with this exception.
				throw new Exception("Item not done");
			}
			// Every hundredth item, starting with the first, logs progress and waits a frame.
			if (index % 100 == 0)
			{
				CSLog.Log("Packed " + index + "\\" + this.mAtlasItems.Count, new object[0]);
				yield return null;
			}
		}
		// The atlas is also written to a fixed file as a PNG.
		File.WriteAllBytes("C:\\Users\\Admin\\Desktop\\w.png", this.mAtlasTexture.EncodeToPNG());
		CSLog.Log("Pack " + this.mAtlasItems.Count + " items - DONE", new object[0]);
	}

	/// <summary>
	/// Orders by descending pixel area, so 141 by 117 (16497) comes before 100 by 100 (10000);
	/// equal areas compare as 0.
	/// </summary>
	private static int CompareBySize(AtlasItem a, AtlasItem b)
	{
		int areaA = a.texture.width * a.texture.height;
		int areaB = b.texture.width * b.texture.height;
		if (areaA == areaB)
		{
			return 0;
		}
		return (areaA > areaB) ? -1 : 1;
	}

	/// <summary>
	/// Averages the heights in a (2·relax+1) square around the vertex's heightmap position,
	/// clamping indices at the map edges, and scales 0 to 1 into 0 to 200. With relax 0, which both
	/// callers pass, it is one sample times 200; with relax 1 it sums nine samples and divides by
	/// 9.
	/// </summary>
	private float GetHeight(int vx, int vy, int tileX, int tileY, int relax = 0)
	{
		int sampleX = vx + tileX * this.mTileSize;
		int sampleY = vy + tileY * this.mTileSize;
		float heightSum = 0f;
		for (int i = -relax; i <= relax; i++)
		{
			for (int j = -relax; j <= relax; j++)
			{
				heightSum += this.mElevationData[Mathf.Clamp(sampleY + i, 0, this.mElevationData.GetLength(0) - 1), Mathf.Clamp(sampleX + j, 0, this.mElevationData.GetLength(1) - 1)];
			}
		}
		int windowSize = 2 * relax + 1;
		return heightSum / (float)(windowSize * windowSize) * 200f;
	}

	/// <summary>
	/// Builds one tile mesh with (mTileSize+1)² vertices, one per heightmap sample, so its last row
	/// and column sit at the same world spots as the next tile's first. Each grid cell gets two
	/// triangles, and UVs run from 0 to 1 over the tile. For example, mTileSize 100 gives 10201
	/// vertices and 60000 triangle indices.
	/// </summary>
	private void CreateTile(int tileX, int tileY)
	{
		TerrainRect terrainRect = new TerrainRect();
		terrainRect.tileX = tileX;
		terrainRect.tileY = tileY;
		int verticesPerSide = this.mTileSize + 1;
		Vector3[] vertices = new Vector3[verticesPerSide * verticesPerSide];
		int[] triangles = new int[this.mTileSize * this.mTileSize * 2 * 3];
		Vector2[] uvs = new Vector2[vertices.Length];
		int triangleIndex = 0;
		List<int> cornerIndices = new List<int>(4);
		for (int i = 0; i <= this.mTileSize; i++)
		{
			for (int j = 0; j <= this.mTileSize; j++)
			{
				int vertexIndex = this.VertIndex(verticesPerSide, i, j);
				vertices[vertexIndex].x = (float)j;
				vertices[vertexIndex].y = this.GetHeight(j, i, tileX, tileY, 0);
				vertices[vertexIndex].z = (float)i;
				uvs[vertexIndex] = new Vector2((float)j / (float)this.mTileSize, (float)i / (float)this.mTileSize);
				if (i < this.mTileSize && j < this.mTileSize)
				{
					triangles[triangleIndex++] = this.VertIndex(verticesPerSide, i, j);
					triangles[triangleIndex++] = this.VertIndex(verticesPerSide, i + 1, j);
					triangles[triangleIndex++] = this.VertIndex(verticesPerSide, i, j + 1);
					triangles[triangleIndex++] = this.VertIndex(verticesPerSide, i, j + 1);
					triangles[triangleIndex++] = this.VertIndex(verticesPerSide, i + 1, j);
					triangles[triangleIndex++] = this.VertIndex(verticesPerSide, i + 1, j + 1);
				}
				// Corners are found in loop order: local origin, +x end, +z end, far corner.
				if ((i == 0 && j == 0) || (i == 0 && j == this.mTileSize) || (i == this.mTileSize && j == 0) || (i == this.mTileSize && j == this.mTileSize))
				{
					cornerIndices.Add(vertexIndex);
				}
			}
		}
		Mesh mesh = new Mesh();
		mesh.vertices = vertices;
		mesh.triangles = triangles;
		mesh.uv = uvs;
		// Normals come from this tile alone; the corner normals feed Optimize's visibility test.
		mesh.RecalculateNormals();
		Vector3[] normals = mesh.normals;
		for (int k = 0; k < 4; k++)
		{
			terrainRect.corners[k] = vertices[cornerIndices[k]];
			terrainRect.cornerNormals[k] = normals[cornerIndices[k]];
		}
		Material material = new Material(this.mReferenceMaterial);
		material.mainTexture = this.mTextures[tileY, tileX];
		GameObject gameObject = new GameObject(tileX + "_" + tileY);
		gameObject.AddComponent<MeshFilter>().mesh = mesh;
		gameObject.AddComponent<MeshRenderer>().material = material;
		// The collider is what Optimize's line casts hit.
		gameObject.AddComponent<MeshCollider>();
		gameObject.transform.position = new Vector3((float)(tileX * this.mTileSize), 0f, (float)(tileY * this.mTileSize));
		// Parented without keeping world position, so the offset set just above becomes the local
		// position under this object.
		gameObject.transform.SetParent(base.transform, false);
		terrainRect.transform = gameObject.transform;
		// Null when the loaded resource isn't a Texture2D.
		terrainRect.texture = (this.mTextures[tileY, tileX] as Texture2D);
		this.mTerrainData.Add(terrainRect);
	}

	/// <summary>
	/// vx is the number of vertices per tile side: mTileSize+1 for the full build, 2 for the
	/// reflection build, which keeps only four corners and two triangles per tile. All packed tiles
	/// go into one mesh on the given layer, textured with the atlas.
	/// </summary>
	private void CreateTerrainFromPackedData(int vx, int layer)
	{
		if (this.mTerrainData != null)
		{
			foreach (TerrainRect current in this.mTerrainData)
			{
				UnityEngine.Object.DestroyImmediate(current.transform.gameObject);
			}
		}
		this.mTerrainData = null;
		this.mAtlasItems = null;
		// Uploads the pixels copied in by InternalPack before the atlas is used as a texture.
		this.mAtlasTexture.Apply();
		List<Vector3> vertices = new List<Vector3>();
		List<int> triangles = new List<int>();
		List<Vector2> uvs = new List<Vector2>();
		// One list per whole world position [z, x], one larger than the heightmap so the far edge
		// fits; it collects vertices of different tiles that land on the same spot.
		List<int>[,] coincidentVertices = new List<int>[this.mElevationData.GetLength(0) + 1, this.mElevationData.GetLength(1) + 1];
		for (int i = 0; i < coincidentVertices.GetLength(0); i++)
		{
			for (int j = 0; j < coincidentVertices.GetLength(1); j++)
			{
				coincidentVertices[i, j] = new List<int>();
			}
		}
		for (int k = 0; k < this.mPackedItems.Count; k++)
		{
			this.CreatePackedTile(this.mPackedItems[k], vx, ref vertices, ref triangles, ref uvs, ref coincidentVertices);
		}
		Mesh mesh = new Mesh();
		// Past 65535 vertices, 16-bit indices can't address them all; at 10201 vertices per tile,
		// the seventh tile crosses that limit.
		if (vertices.Count > 65535)
		{
			mesh.indexFormat = UnityEngine.Rendering.IndexFormat.UInt32;
		}
		mesh.vertices = vertices.ToArray();
		mesh.triangles = triangles.ToArray();
		mesh.uv = uvs.ToArray();
		mesh.RecalculateNormals();
		Vector3[] normals = mesh.normals;
		// Vertices sharing a position get the mean of their normals, so shading doesn't break
		// along tile seams.
		for (int l = 0; l < coincidentVertices.GetLength(0); l++)
		{
			for (int m = 0; m < coincidentVertices.GetLength(1); m++)
			{
				if (coincidentVertices[l, m].Count > 1)
				{
					Vector3 averageNormal = default(Vector3);
					for (int n = 0; n < coincidentVertices[l, m].Count; n++)
					{
						averageNormal += normals[coincidentVertices[l, m][n]];
					}
					averageNormal.x = averageNormal.x / (float)coincidentVertices[l, m].Count;
					averageNormal.y = averageNormal.y / (float)coincidentVertices[l, m].Count;
					averageNormal.z = averageNormal.z / (float)coincidentVertices[l, m].Count;
					for (int n = 0; n < coincidentVertices[l, m].Count; n++)
					{
						normals[coincidentVertices[l, m][n]] = averageNormal;
					}
				}
			}
		}
		mesh.normals = normals;
		Material material = new Material(this.mReferenceMaterial);
		material.mainTexture = this.mAtlasTexture;
		GameObject gameObject = new GameObject("result");
		// Layer 0 for the full build, the Reflection layer for the other.
		gameObject.layer = layer;
		gameObject.AddComponent<MeshFilter>().mesh = mesh;
		gameObject.AddComponent<MeshRenderer>().material = material;
		gameObject.transform.SetParent(base.transform, false);
		gameObject.transform.localPosition = Vector3.zero;
		gameObject.transform.localRotation = Quaternion.identity;
	}

	/// <summary>
	/// Appends one tile's vertices, UVs and triangles to the shared lists. It offsets indices by
	/// the vertices already there and records each vertex under its rounded world position.
	/// </summary>
	private void CreatePackedTile(AtlasItem item, int vx, ref List<Vector3> verticesList, ref List<int> trianglesList, ref List<Vector2> UVsList, ref List<int>[,] overlapedVertices)
	{
		int tileX = item.terrainRect.tileX;
		int tileY = item.terrainRect.tileY;
		Vector3[] vertices = new Vector3[vx * vx];
		int[] triangles = new int[(vx - 1) * (vx - 1) * 2 * 3];
		Vector2[] uvs = new Vector2[vertices.Length];
		int triangleIndex = 0;
		int count = verticesList.Count;
		for (int i = 0; i < vx; i++)
		{
			for (int j = 0; j < vx; j++)
			{
				// Spreads vx points evenly across the tile: vx 2 with mTileSize 100 gives 0 and
				// 100. vx must be at least 2.
				float localX = (float)j / ((float)vx - 1f) * (float)this.mTileSize;
				float localZ = (float)i / ((float)vx - 1f) * (float)this.mTileSize;
				int vertexIndex = this.VertIndex(vx, i, j);
				vertices[vertexIndex].x = (float)tileX * (float)this.mTileSize + localX;
				vertices[vertexIndex].y = this.GetHeight(Mathf.RoundToInt(localX), Mathf.RoundToInt(localZ), tileX, tileY, 0);
				vertices[vertexIndex].z = (float)tileY * (float)this.mTileSize + localZ;
				overlapedVertices[Mathf.RoundToInt(vertices[vertexIndex].z), Mathf.RoundToInt(vertices[vertexIndex].x)].Add(count + vertexIndex);
				// Maps the tile onto its atlas rectangle starting from the centre of its first
				// pixel. With xMin 0, xMax 140 and width 2048, u runs from 0.5/2048 ≈ 0.00024 to
				// 140.5/2048 ≈ 0.0686, the centre of its last pixel.
				float u = ((float)item.xMin + 0.5f) / (float)this.mAtlasTexture.width + localX / (float)this.mTileSize * ((float)(item.xMax - item.xMin) / (float)this.mAtlasTexture.width);
				float v = ((float)item.yMin + 0.5f) / (float)this.mAtlasTexture.height + localZ / (float)this.mTileSize * ((float)(item.yMax - item.yMin) / (float)this.mAtlasTexture.height);
				uvs[vertexIndex].Set(u, v);
				if (i < vx - 1 && j < vx - 1)
				{
					triangles[triangleIndex++] = count + this.VertIndex(vx, i, j);
					triangles[triangleIndex++] = count + this.VertIndex(vx, i + 1, j);
					triangles[triangleIndex++] = count + this.VertIndex(vx, i, j + 1);
					triangles[triangleIndex++] = count + this.VertIndex(vx, i, j + 1);
					triangles[triangleIndex++] = count + this.VertIndex(vx, i + 1, j);
					triangles[triangleIndex++] = count + this.VertIndex(vx, i + 1, j + 1);
				}
			}
		}
		verticesList.AddRange(vertices);
		trianglesList.AddRange(triangles);
		UVsList.AddRange(uvs);
	}

	/// <summary>
	/// Per-tile state: local corner positions and normals for the visibility test, the optimized
	/// flag set once the tile is resized, and the disabled flag for hiding.
	/// </summary>
	private class TerrainRect
	{
		public bool optimized;

		public bool disabled;

		public Transform transform;

		public int tileX;

		public int tileY;

		public Texture2D texture;

		public Vector3[] corners = new Vector3[4];

		public Vector3[] cornerNormals = new Vector3[4];
	}

	/// <summary>
	/// A resized tile texture and, once packed, its inclusive pixel bounds in the atlas.
	/// </summary>
	private class AtlasItem
	{
		public int xMin;

		public int yMin;

		public int xMax;

		public int yMax;

		public Texture2D texture;

		public TerrainRect terrainRect;
	}

	/// <summary>
	/// Orders by x; Optimize uses it on screen positions.
	/// </summary>
	private struct HComparer : IComparer<Vector3>
	{
		public int Compare(Vector3 a, Vector3 b)
		{
			if (a.x == b.x)
			{
				return 0;
			}
			return (a.x < b.x) ? -1 : 1;
		}
	}

	/// <summary>
	/// Orders by y; applied to each pair after the x sort.
	/// </summary>
	private struct VComparer : IComparer<Vector3>
	{
		public int Compare(Vector3 a, Vector3 b)
		{
			if (a.y == b.y)
			{
				return 0;
			}
			return (a.y < b.y) ? -1 : 1;
		}
	}
}
