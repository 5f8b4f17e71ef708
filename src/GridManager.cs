/*
 * Places copies of the Cube prefab on a grid spaced 4 units apart and names each copy "Tile col
 * row", where col and row are coordinates divided by 4. Start calls only GenerateEdges, which
 * builds a raised border ring at height 4 around a width × height tile area. Spiral and
 * GenerateMap are alternative layouts that are not called from this class.
 */
using UnityEngine;

public class GridManager : MonoBehaviour
{
    public GameObject Cube;
    public int width;
    public int height;

    void Start()
    {
        // Tile counts are scaled to world units (4 per tile) before building the ring.
        GenerateEdges(width*4, height*4);
    }
    public void Spiral(int X, int Y)
    {
        int x = 0;
        int y = 0;
        int dirX = 0;
        int dirY = -4;
        int maxD = Mathf.Max(X, Y);
        int maxI = maxD * maxD;
        // Each step advances 4 units along the current direction; the loop runs until the counter
        // reaches the square of the larger dimension.
        for (int i = 0; i < maxI; i += 4)
        {
            if (-X / 2 <= x && x <= X / 2 && -Y / 2 <= y && y <= Y / 2)
            {
                GameObject newOBJ = Instantiate(Cube, new Vector3(x, 0, y), Quaternion.identity);
                newOBJ.name = "Tile " + x + " " + y;
            }
            // When a diagonal or corner condition is met, the direction turns 90° by swapping
            // (dirX, dirY) to (-dirY, dirX).
            if (x == y || (x < 0 && x == -y) || (x > 0 && x == 4 - y))
            {
                int helper = dirX;
                dirX = -dirY;
                dirY = helper;
            }
            x += dirX;
            y += dirY;
        }
    }
    public void GenerateMap(int width, int height)
    {
        // The outer loop walks z and the inner loop walks x, so tiles fill row by row from the
        // origin.
        for (int x = 0; x < height; x += 4)
        {
            for (int y = 0; y < width; y += 4)
            {
                GameObject newOBJ = Instantiate(Cube, new Vector3(y, 0, x), Quaternion.identity);
                newOBJ.name = "Tile " + (y / 4) + " " + (x / 4);
            }
        }
    }
    public void GenerateEdges(int width, int height)
    {
        // The four sides are placed at x=-4, z=height, x=width and z=-4, and each corner is placed
        // only once; for example, width=height=8 gives 12 cubes around the 2×2 tiles at 0 and 4.
        for (int i = 0; i <= height; i += 4)
        {
            GameObject newOBJ = Instantiate(Cube, new Vector3(-4, 4, i), Quaternion.identity);
            newOBJ.name = "Tile " + -1 + " " + (i / 4);

        }
        for (int i = 0; i <= width; i += 4)
        {
            GameObject newOBJ = Instantiate(Cube, new Vector3(i, 4, height), Quaternion.identity);
            newOBJ.name = "Tile " + (i / 4) + " " + (height / 4);
        }
        for (int i = height - 4; i >= -4; i -= 4)
        {
            GameObject newOBJ = Instantiate(Cube, new Vector3(width, 4, i), Quaternion.identity);
            newOBJ.name = "Tile " + width / 4 + " " + (i / 4);
        }
        for (int i = width - 4; i >= -4; i -= 4)
        {
            GameObject newOBJ = Instantiate(Cube, new Vector3(i, 4, -4), Quaternion.identity);
            newOBJ.name = "Tile " + (i / 4) + " " + -1;
        }
    }
}
