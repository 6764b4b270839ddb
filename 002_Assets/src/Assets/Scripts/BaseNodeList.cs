/// <summary>
/// Список клеток (узлов) для поиска пути
/// </summary>
public interface BaseNodeList {
	/// <summary>
	/// Implementers return their whole node set as one array.
	/// </summary>
	Tile[] getNodeList();
}
