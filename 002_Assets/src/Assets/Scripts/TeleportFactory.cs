using UnityEngine;

/// <summary>
/// Фабрика клетки телепорта: путь через телепорт не меняет состояние персонажа
/// </summary>
[System.Serializable]
public class TeleportFactory : BasicFactory {

	public override PlayerState proccessState(PlayerState state, GameObject sender, bool isUpdate) {
		return isUpdate ? state : state.clone();
	}
}
