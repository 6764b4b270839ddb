using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Клетки поля 9x6 (TileMap): клетка (X, Y) стоит в мире в точке (X, 0, Y)
/// </summary>
public static class TileUtil {

	/// <summary>
	/// Клетка под точкой мира; null вне поля
	/// </summary>
	public static Tile tileFromPosition(Vector3 position) {
		int x = Mathf.RoundToInt(position.x);
		int y = Mathf.RoundToInt(position.z);
		if (x < 0 || y < 0 || x >= 9 || y >= 6)
			return null;
		return TileMap.getSingleton().getTileAt((uint) x, (uint) y);
	}

	/// <summary>
	/// Число шагов между клетками без обходов
	/// </summary>
	public static float distanceBetween(Tile from, Tile to) {
		return Mathf.Abs((int) from.locationX - (int) to.locationX) + Mathf.Abs((int) from.locationY - (int) to.locationY);
	}

	/// <summary>
	/// Открывает или закрывает проход между соседними клетками списка (клетки по обе стороны двери)
	/// </summary>
	public static void lockTransitionBetweenTiles(List<Tile> tiles, bool isAccessible) {
		foreach (Tile tile in tiles) {
			foreach (Tile neighbour in tiles) {
				if (tile && neighbour && tile != neighbour && tile.isSuccessor(neighbour)) {
					int direction = directionTo(tile, neighbour);
					tile.accessibilityMask = isAccessible ? tile.accessibilityMask | direction : tile.accessibilityMask & ~direction;
				}
			}
		}
	}

	private static int directionTo(Tile tile, Tile neighbour) {
		if (neighbour.locationX != tile.locationX)
			return neighbour.locationX > tile.locationX ? Tile.RIGHT_TILE : Tile.LEFT_TILE;
		return neighbour.locationY > tile.locationY ? Tile.TOP_TILE : Tile.BOTTOM_TILE;
	}
}
