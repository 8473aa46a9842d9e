using UnityEngine;
using UnityScript.Lang;
using System;

// Gives each floor tile its own MaterialPropertyBlock, so one floor texture runs on across the tiles:
// a tile shows the part (x mod n, y mod n) of a texture that spans n by n tiles.
[Serializable]
public class FloorMaker : MonoBehaviour
{
	MaterialPropertyBlock[,] tileMPBs;

	public virtual void Set(Floor floor, int tilesPerTexture)
	{
		int sizeX = floor.grid.GetLength(0);
		int sizeY = floor.grid.GetLength(1);
		tileMPBs = new MaterialPropertyBlock[sizeX, sizeY];
		float scale = 1f / tilesPerTexture;
		for (int x = 0; x < sizeX; x++)
		{
			for (int y = 0; y < sizeY; y++)
			{
				// only tiles that are walked on get a block: not empty rock, not walls
				if (floor.grid[x, y] == (int)TileType.Emptyness || floor.grid[x, y] == (int)TileType.WorldSurface)
					continue;
				tileMPBs[x, y] = new MaterialPropertyBlock();
				tileMPBs[x, y].SetVector("_MainTex_ST", new Vector4(scale, scale, (x % tilesPerTexture) * scale, (y % tilesPerTexture) * scale));
			}
		}
	}

	public virtual bool HasMPBForTile(int x, int y)
	{
		return tileMPBs != null && x >= 0 && y >= 0 && x < tileMPBs.GetLength(0) && y < tileMPBs.GetLength(1) && tileMPBs[x, y] != null;
	}

	public virtual MaterialPropertyBlock GetMPBForTile(int x, int y)
	{
		return HasMPBForTile(x, y) ? tileMPBs[x, y] : null;
	}
}
