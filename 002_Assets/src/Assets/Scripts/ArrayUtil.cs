/// <summary>
/// Поиск в массиве: найденный элемент или null
/// </summary>
public static class ArrayUtil {

	public static object containsObject(System.Array array, object item) {
		int index = System.Array.IndexOf(array, item);
		return index < 0 ? null : array.GetValue(index);
	}
}
