using UnityEngine;

/// <summary>
/// Шаг объекта к центру клетки и поворот к ней (высота объекта не меняется)
/// </summary>
public static class MovementUtil
{
    /// <summary>
    /// Сдвигает объект к клетке; возвращает клетку, пока объект до неё не дошёл, и null, когда дошёл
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
