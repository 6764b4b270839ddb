using UnityEngine;

/// <summary>
/// Фабрика клетки (Tile.currentFactory): как клетка меняет состояние рисуемого пути и снимает свою подсветку
/// </summary>
public interface ITileFactory {
	ITileFactory create();
	/// <summary>
	/// isUpdate is false when a tile is added to the path and true when a tile is re-checked.
	/// </summary>
	PlayerState proccessState(PlayerState state, GameObject sender, bool isUpdate);
	void deselectTile();
}
