using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using VacuumShaders.TextureExtensions;

/// <summary>
/// Editor tool. The intended order is LoadTextures, LoadElevationData, CreateTerrain, Optimize (run
/// repeatedly as the camera moves), Pack, then CreateHQFromPacked or CreateReflectionFromPacked.
/// </summary>
public class TerrainCreator : MonoBehaviour
{
	public Camera mCamera;

	public Material mReferenceMaterial;

	private Texture[,] mTextures;

	private float[,] mElevationData;

	private int mTileSize;

	private List<TerrainRect> mTerrainData;

	private List<AtlasItem> mAtlasItems;

	private List<AtlasItem> mPackedItems;

	private Texture2D mAtlasTexture;

	private const string mTerrainName = "Area1";

	private const int mXTiles = 20;

	private const int mYTiles = 26;

	private const int mAtlasWidth = 2048;

	private const int mAtlasHeight = 2048;

	private const float mAtlasItemsScale = 1.41f;

	private int VertIndex(int xVertices, int y, int x)
	{
		return x + y * xVertices;
	}

	public void LoadTextures()
	{
		// Indexed [y, x], which gives 26 rows by 20 columns, the same order as mElevationData.
		this.mTextures = new Texture[26, 20];
		for (int i = 0; i < 26; i++)
		{
			for (int j = 0; j < 20; j++)
			{
				this.mTextures[i, j] = Resources.Load<Texture>("Island11\\Area1_x" + j + "_y" + i);
			}
		}
		CSLog.Log("LoadTextures - DONE", new object[0]);
	}

	public void LoadElevationData()
	{
		Texture2D texture2D = Resources.Load<Texture2D>("Island11\\Area1");
		// The height map spans 20 tiles across, so with a width of 400 each tile covers 20 height
		// samples. Any remainder from the division is dropped.
		this.mTileSize = texture2D.width / 20;
		this.mElevationData = new float[texture2D.height, texture2D.width];
		for (int i = 0; i < texture2D.height; i++)
		{
			for (int j = 0; j < texture2D.width; j++)
			{
				// Only the red channel is read, and it is treated as a 0..1 height that GetHeight
				// then scales.
				this.mElevationData[i, j] = texture2D.GetPixel(j, i).r;
			}
		}
		CSLog.Log("LoadElevationData - DONE", new object[0]);
	}

	public void CreateTerrain()
	{
		// Tiles from an earlier run are destroyed first so that rebuilding does not leave
		// duplicate GameObjects behind.
		if (this.mTerrainData != null)
		{
			foreach (TerrainRect current in this.mTerrainData)
			{
				UnityEngine.Object.DestroyImmediate(current.transform.gameObject);
			}
		}
		this.mTerrainData = new List<TerrainRect>();
		this.mAtlasItems = new List<AtlasItem>();
		for (int i = 0; i < 26; i++)
		{
			for (int j = 0; j < 20; j++)
			{
				this.CreateTile(j, i);
			}
		}
		CSLog.Log("CreateTerrain - DONE", new object[0]);
	}

	public void Optimize()
	{
		// The screen rectangle in pixels, used to test whether projected tile corners are on
		// screen.
		Rect rect = new Rect(0f, 0f, (float)this.mCamera.pixelWidth, (float)this.mCamera.pixelHeight);
		List<Vector3> list = new List<Vector3>(4);
		List<Vector3> list2 = new List<Vector3>(4);
		for (int i = 0; i < 4; i++)
		{
			list.Add(default(Vector3));
			list2.Add(default(Vector3));
		}
		TerrainCreator.HComparer comparer;
		comparer = new TerrainCreator.HComparer();
		TerrainCreator.VComparer comparer2;
		comparer2 = new TerrainCreator.VComparer();
		// Every tile is re-enabled first so its MeshCollider takes part in the linecasts again. A
		// tile hidden on an earlier pass could otherwise let rays through.
		for (int j = 0; j < this.mTerrainData.Count; j++)
		{
			TerrainRect terrainRect = this.mTerrainData[j];
			terrainRect.disabled = false;
			terrainRect.transform.gameObject.SetActive(true);
		}
		for (int k = 0; k < this.mTerrainData.Count; k++)
		{
			TerrainRect terrainRect2 = this.mTerrainData[k];
			// Tiles that are already optimized keep their texture and atlas entry. This lets
			// repeated calls from different camera positions add tiles without duplicates.
			if (!terrainRect2.optimized)
			{
				for (int l = 0; l < 4; l++)
				{
					list[l] = terrainRect2.transform.TransformPoint(terrainRect2.corners[l]);
					list2[l] = terrainRect2.transform.TransformVector(terrainRect2.cornerNormals[l]);
					list2[l].Normalize();
				}
				bool flag = false;
				for (int m = 0; m < 4; m++)
				{
					// The target is pushed one unit along the corner normal, off the surface, so
					// the tile's own collider does not count as the blocker. If any corner can be
					// seen, the tile is kept.
					if (!Physics.Linecast(this.mCamera.transform.position, list[m] + list2[m]))
					{
						flag = true;
						break;
					}
				}
				if (!flag)
				{
					terrainRect2.disabled = true;
				}
				else if (list[0].y >= 0f || list[1].y >= 0f || list[2].y >= 0f || list[3].y >= 0f)
				{
					for (int n = 0; n < 4; n++)
					{
						list[n] = this.mCamera.WorldToScreenPoint(list[n]);
					}
					// A negative z from WorldToScreenPoint means the point is behind the camera.
					// If all four corners are behind it, the tile is hidden.
					if (list[0].z >= 0f || list[1].z >= 0f || list[2].z >= 0f || list[3].z >= 0f)
					{
						if (!rect.Contains(list[0]) && !rect.Contains(list[1]) && !rect.Contains(list[2]) && !rect.Contains(list[3]))
						{
							terrainRect2.disabled = true;
						}
						else
						{
							// Sorting by x and then by y within each pair gives [left-bottom,
							// left-top, right-bottom, right-top]. The two spans below are then the
							// on-screen width and height in pixels.
							list.Sort(comparer);
							list.Sort(0, 2, comparer2);
							list.Sort(2, 2, comparer2);
							int num = Mathf.FloorToInt(Mathf.Max(Vector2.Distance(list[0], list[2]), Vector2.Distance(list[1], list[3])));
							int num2 = Mathf.FloorToInt(Mathf.Max(Vector2.Distance(list[0], list[1]), Vector2.Distance(list[2], list[3])));
							// A tile spanning 1000 px or more on screen is hidden rather than
							// resized.
							if (num >= 1000 || num2 >= 1000)
							{
								terrainRect2.disabled = true;
							}
							else
							{
								// The texture is oversampled by 1.41 (about √2) so rotated tiles
								// still get enough texels. For example, a 100x60 px footprint
								// becomes 141x84.
								num = Mathf.FloorToInt((float)num * 1.41f);
								num2 = Mathf.FloorToInt((float)num2 * 1.41f);
								Texture2D output = new Texture2D(num, num2);
								TextureResizePro.ResizePro(terrainRect2.texture, num, num2, out output, true);
								terrainRect2.transform.GetComponent<MeshRenderer>().material.mainTexture = output;
								terrainRect2.transform.gameObject.SetActive(true);
								terrainRect2.optimized = true;
								AtlasItem atlasItem = new AtlasItem();
								atlasItem.texture = output;
								atlasItem.terrainRect = terrainRect2;
								this.mAtlasItems.Add(atlasItem);
							}
						}
					}
					else
					{
						terrainRect2.disabled = true;
					}
				}
				else
				{
					terrainRect2.disabled = true;
				}
			}
		}
		for (int num3 = 0; num3 < this.mTerrainData.Count; num3++)
		{
			if (this.mTerrainData[num3].disabled)
			{
				this.mTerrainData[num3].transform.gameObject.SetActive(false);
			}
		}
	}

	public void Pack()
	{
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
		this.mAtlasTexture = new Texture2D(2048, 2048, TextureFormat.RGB24, false);
		int[,] occupied = new int[2048, 2048];
		Color32 background = new Color32(125, 134, 133, 0);
		Color32[] pixels = this.mAtlasTexture.GetPixels32();
		for (int i = 0; i < pixels.Length; i++)
		{
			pixels[i] = background;
		}
		this.mAtlasTexture.SetPixels32(pixels);
		for (int y = 0; y < 2048; y++)
		{
			for (int x = 0; x < 2048; x++)
			{
				occupied[y, x] = -1;
			}
		}
		// Largest area first, which makes first-fit packing place big items while free space is
		// still contiguous.
		this.mAtlasItems.Sort(TerrainCreator.CompareBySize);
		for (int index = 0; index < this.mAtlasItems.Count; index++)
		{
			AtlasItem item = this.mAtlasItems[index];
			int width = item.texture.width;
			int height = item.texture.height;
			bool placed = false;
			for (int y = 0; y < 2048; y++)
			{
				for (int x = 0; x < 2048; x++)
				{
					// occupied holds, for each filled cell, the xMax of the item covering it.
					// Jumping there skips the rest of that item's row, and the loop's x++ then
					// resumes just past it.
					if (occupied[y, x] != -1)
					{
						x = occupied[y, x];
					}
					else
					{
						int xMax = x + width - 1;
						int yMax = y + height - 1;
						if (xMax >= 2048 || yMax >= 2048)
						{
							continue;
						}
						bool overlaps = false;
						for (int p = 0; p < this.mPackedItems.Count; p++)
						{
							AtlasItem packed = this.mPackedItems[p];
							// This is a test on inclusive rectangles. If it overlaps, the scan
							// jumps x to the blocker's right edge.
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
				// The item fits nowhere in the 2048x2048 atlas. Optimize with fewer or smaller
				// visible tiles.
				throw new Exception("Item not done");
			}
			// Every 100 items the coroutine yields a frame so the editor keeps responding during
			// the long scan.
			if (index % 100 == 0)
			{
				CSLog.Log("Packed " + index + "\\" + this.mAtlasItems.Count, new object[0]);
				yield return null;
			}
		}
		File.WriteAllBytes("C:\\Users\\Admin\\Desktop\\w.png", this.mAtlasTexture.EncodeToPNG());
		CSLog.Log("Pack " + this.mAtlasItems.Count + " items - DONE", new object[0]);
	}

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

	private float GetHeight(int vx, int vy, int tileX, int tileY, int relax = 0)
	{
		int num = vx + tileX * this.mTileSize;
		int num2 = vy + tileY * this.mTileSize;
		float num3 = 0f;
		for (int i = -relax; i <= relax; i++)
		{
			for (int j = -relax; j <= relax; j++)
			{
				num3 += this.mElevationData[Mathf.Clamp(num2 + i, 0, this.mElevationData.GetLength(0) - 1), Mathf.Clamp(num + j, 0, this.mElevationData.GetLength(1) - 1)];
			}
		}
		int num4 = 2 * relax + 1;
		// The result is the average over a (2*relax+1)² window, clamped at the map edges, times
		// 200. A sample of 0.5 gives a height of 100.
		return num3 / (float)(num4 * num4) * 200f;
	}

	private void CreateTile(int tileX, int tileY)
	{
		TerrainRect terrainRect = new TerrainRect();
		terrainRect.tileX = tileX;
		terrainRect.tileY = tileY;
		int num = this.mTileSize + 1;
		Vector3[] array = new Vector3[num * num];
		// Each of the mTileSize² quads needs 2 triangles of 3 indices each.
		int[] array2 = new int[this.mTileSize * this.mTileSize * 2 * 3];
		Vector2[] array3 = new Vector2[array.Length];
		int num2 = 0;
		List<int> list = new List<int>(4);
		for (int i = 0; i <= this.mTileSize; i++)
		{
			for (int j = 0; j <= this.mTileSize; j++)
			{
				int num3 = this.VertIndex(num, i, j);
				array[num3].x = (float)j;
				array[num3].y = this.GetHeight(j, i, tileX, tileY, 0);
				array[num3].z = (float)i;
				array3[num3] = new Vector2((float)j / (float)this.mTileSize, (float)i / (float)this.mTileSize);
				if (i < this.mTileSize && j < this.mTileSize)
				{
					// The winding (i,j),(i+1,j),(i,j+1) faces up (+y) with this x/z layout.
					array2[num2++] = this.VertIndex(num, i, j);
					array2[num2++] = this.VertIndex(num, i + 1, j);
					array2[num2++] = this.VertIndex(num, i, j + 1);
					array2[num2++] = this.VertIndex(num, i, j + 1);
					array2[num2++] = this.VertIndex(num, i + 1, j);
					array2[num2++] = this.VertIndex(num, i + 1, j + 1);
				}
				// Corners are added in scan order (0,0), (0,max), (max,0), (max,max). Optimize
				// reads corners[0..3] without depending on that order.
				if ((i == 0 && j == 0) || (i == 0 && j == this.mTileSize) || (i == this.mTileSize && j == 0) || (i == this.mTileSize && j == this.mTileSize))
				{
					list.Add(num3);
				}
			}
		}
		Mesh mesh = new Mesh();
		mesh.vertices = array;
		mesh.triangles = array2;
		mesh.uv = array3;
		mesh.RecalculateNormals();
		Vector3[] normals = mesh.normals;
		for (int k = 0; k < 4; k++)
		{
			terrainRect.corners[k] = array[list[k]];
			terrainRect.cornerNormals[k] = normals[list[k]];
		}
		Material material = new Material(this.mReferenceMaterial);
		material.mainTexture = this.mTextures[tileY, tileX];
		GameObject gameObject = new GameObject(tileX + "_" + tileY);
		gameObject.AddComponent<MeshFilter>().mesh = mesh;
		gameObject.AddComponent<MeshRenderer>().material = material;
		gameObject.AddComponent<MeshCollider>();
		// Neighbouring tiles share their border vertex row, because each tile has mTileSize+1
		// vertices and they are offset by mTileSize.
		gameObject.transform.position = new Vector3((float)(tileX * this.mTileSize), 0f, (float)(tileY * this.mTileSize));
		gameObject.transform.SetParent(base.transform, false);
		terrainRect.transform = gameObject.transform;
		terrainRect.texture = (this.mTextures[tileY, tileX] as Texture2D);
		this.mTerrainData.Add(terrainRect);
	}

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
		// Apply uploads the pixels written by SetPixels during packing. Without it the material
		// would show the background colour.
		this.mAtlasTexture.Apply();
		List<Vector3> list = new List<Vector3>();
		List<int> list2 = new List<int>();
		List<Vector2> list3 = new List<Vector2>();
		// One bucket per height-map grid point, including the far edge, so vertices that coincide
		// across tiles can be found.
		List<int>[,] array = new List<int>[this.mElevationData.GetLength(0) + 1, this.mElevationData.GetLength(1) + 1];
		for (int i = 0; i < array.GetLength(0); i++)
		{
			for (int j = 0; j < array.GetLength(1); j++)
			{
				array[i, j] = new List<int>();
			}
		}
		for (int k = 0; k < this.mPackedItems.Count; k++)
		{
			this.CreatePackedTile(this.mPackedItems[k], vx, ref list, ref list2, ref list3, ref array);
		}
		Mesh mesh = new Mesh();
		if (list.Count > 65535)
		{
			mesh.indexFormat = UnityEngine.Rendering.IndexFormat.UInt32;
		}
		mesh.vertices = list.ToArray();
		mesh.triangles = list2.ToArray();
		mesh.uv = list3.ToArray();
		mesh.RecalculateNormals();
		Vector3[] normals = mesh.normals;
		for (int l = 0; l < array.GetLength(0); l++)
		{
			for (int m = 0; m < array.GetLength(1); m++)
			{
				// The seam vertices of adjacent tiles get separate normals from
				// RecalculateNormals. Averaging them removes lighting seams.
				if (array[l, m].Count > 1)
				{
					Vector3 vector = default(Vector3);
					for (int n = 0; n < array[l, m].Count; n++)
					{
						vector += normals[array[l, m][n]];
					}
					vector.x = vector.x / (float)array[l, m].Count;
					vector.y = vector.y / (float)array[l, m].Count;
					vector.z = vector.z / (float)array[l, m].Count;
					for (int num = 0; num < array[l, m].Count; num++)
					{
						normals[array[l, m][num]] = vector;
					}
				}
			}
		}
		mesh.normals = normals;
		Material material = new Material(this.mReferenceMaterial);
		material.mainTexture = this.mAtlasTexture;
		GameObject gameObject = new GameObject("result");
		gameObject.layer = layer;
		gameObject.AddComponent<MeshFilter>().mesh = mesh;
		gameObject.AddComponent<MeshRenderer>().material = material;
		gameObject.transform.SetParent(base.transform, false);
		gameObject.transform.localPosition = Vector3.zero;
		gameObject.transform.localRotation = Quaternion.identity;
	}

	private void CreatePackedTile(AtlasItem item, int vx, ref List<Vector3> verticesList, ref List<int> trianglesList, ref List<Vector2> UVsList, ref List<int>[,] overlapedVertices)
	{
		int tileX = item.terrainRect.tileX;
		int tileY = item.terrainRect.tileY;
		Vector3[] array = new Vector3[vx * vx];
		int[] array2 = new int[(vx - 1) * (vx - 1) * 2 * 3];
		Vector2[] array3 = new Vector2[array.Length];
		int num = 0;
		int count = verticesList.Count;
		for (int i = 0; i < vx; i++)
		{
			for (int j = 0; j < vx; j++)
			{
				// vx vertices per side spread over mTileSize units. For example, vx=2 gives only
				// the tile's corners, at 0 and mTileSize.
				float num2 = (float)j / ((float)vx - 1f) * (float)this.mTileSize;
				float num3 = (float)i / ((float)vx - 1f) * (float)this.mTileSize;
				int num4 = this.VertIndex(vx, i, j);
				array[num4].x = (float)tileX * (float)this.mTileSize + num2;
				array[num4].y = this.GetHeight(Mathf.RoundToInt(num2), Mathf.RoundToInt(num3), tileX, tileY, 0);
				array[num4].z = (float)tileY * (float)this.mTileSize + num3;
				overlapedVertices[Mathf.RoundToInt(array[num4].z), Mathf.RoundToInt(array[num4].x)].Add(count + num4);
				// The +0.5 texel offset samples texel centres. The UV then spans (xMax - xMin)
				// texels of the item's atlas rectangle.
				float num5 = ((float)item.xMin + 0.5f) / (float)this.mAtlasTexture.width + num2 / (float)this.mTileSize * ((float)(item.xMax - item.xMin) / (float)this.mAtlasTexture.width);
				float num6 = ((float)item.yMin + 0.5f) / (float)this.mAtlasTexture.height + num3 / (float)this.mTileSize * ((float)(item.yMax - item.yMin) / (float)this.mAtlasTexture.height);
				array3[num4].Set(num5, num6);
				if (i < vx - 1 && j < vx - 1)
				{
					array2[num++] = count + this.VertIndex(vx, i, j);
					array2[num++] = count + this.VertIndex(vx, i + 1, j);
					array2[num++] = count + this.VertIndex(vx, i, j + 1);
					array2[num++] = count + this.VertIndex(vx, i, j + 1);
					array2[num++] = count + this.VertIndex(vx, i + 1, j);
					array2[num++] = count + this.VertIndex(vx, i + 1, j + 1);
				}
			}
		}
		verticesList.AddRange(array);
		trianglesList.AddRange(array2);
		UVsList.AddRange(array3);
	}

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
	/// Compares by x only; ties compare equal. Used to split the four projected corners into left
	/// and right pairs.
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
