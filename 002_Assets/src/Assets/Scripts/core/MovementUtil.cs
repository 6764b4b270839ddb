using UnityEngine;

/// <summary>
/// A step of an object towards the centre of a tile, turning to it (the object keeps its height)
/// </summary>
public static class MovementUtil
{
    /// <summary>
    /// Moves the object towards the tile; returns the tile until the object has reached it, then null
    /// </summary>
    public static Tile moveTowards(Transform target, Tile tile, float deltaTime, float speed)
    {
        Vector3 destination = pointOf(target, tile);
        target.position = Vector3.MoveTowards(target.position, destination, speed * deltaTime);
        return target.position == destination ? null : tile;
    }

    public static void lookToTile(Transform target, Tile tile)
    {
        target.LookAt(pointOf(target, tile));
    }

    private static Vector3 pointOf(Transform target, Tile tile)
    {
        return new Vector3(tile.transform.position.x, target.position.y, tile.transform.position.z);
    }
}
