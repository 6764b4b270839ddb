using UnityEngine;

/// <summary>
/// Просьба оценить игру: открывает её страницу в магазине приложений
/// </summary>
public static class RateApplication {

	public static void applicationRate() {
		Services.StoreRating.Open(Application.bundleIdentifier);
	}
}
