/*
 * Fills a mazeWidth × mazeHeight grid with random wall blocks, or rebuilds walls from saved
 * positions. Both methods first destroy the children of Labyrinth and create new blocks as
 * children of this object. The new blocks are placed from this object's local position.
 */
using System;
using UnityEngine;

public class MazeGenerator : MonoBehaviour
{
    public int mazeWidth = 10;
    public int mazeHeight = 10;
    public float blockWidth = 1f;
    public float blockHeight = 1f;
    public float SpawnChance;
    public GameObject wallPrefab;
    public GameObject Labyrinth;

    /// <summary>
    /// This cell is skipped during generation, so no wall is ever placed there.
    /// </summary>
    public Vector2Int invalidSpawnPosition = new Vector2Int(0, 12);

    public void GenerateMaze()
    {
        Vector3 startPosition = gameObject.transform.localPosition;

        foreach (Transform wall in Labyrinth.transform)
        {
            // Destroy takes effect at the end of the frame, so the old walls still exist during
            // the rest of this call.
            Destroy(wall.gameObject);
        }

        for (int x = 0; x < mazeWidth; x++)
        {
            for (int z = 0; z < mazeHeight; z++)
            {
                if (new Vector2Int(x, z) == invalidSpawnPosition) continue;
                // Each cell is decided independently: SpawnChance 0 places no walls, and values
                // above 1 fill every cell except the skipped one.
                if (UnityEngine.Random.Range(0f, 1f) < SpawnChance)
                {
                    GameObject newBlock = Instantiate(wallPrefab, new Vector3(startPosition.x + x * blockWidth, startPosition.y, startPosition.z + z * blockHeight), Quaternion.identity, gameObject.transform);
                    newBlock.name = "Wall [" + x + ", " + z + "]";
                }
            }
        }
    }


    public void LoadMaze(Vector3[] savedMaze)
    {

        Vector3 startPosition = gameObject.transform.localPosition;

        foreach (Transform wall in Labyrinth.transform)
        {
            Destroy(wall.gameObject);
        }

        for (int i = 0; i < savedMaze.Length; i++)
        {
            // Saved positions are scaled by a fixed 4, not by blockWidth; for example, (2,0,3) is
            // placed at start+(8,0,12).
            GameObject newBlock = Instantiate(wallPrefab, startPosition + (savedMaze[i] * 4), Quaternion.identity, gameObject.transform);
            newBlock.name = "Wall [" + savedMaze[i].x + ", " + savedMaze[i].z + "]";
        }
    }
}
