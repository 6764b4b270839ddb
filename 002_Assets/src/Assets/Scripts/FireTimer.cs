using UnityEngine;

/// <summary>
/// Таймер огня персонажа: пока он горит, идёт время, которое показывает HUD;
/// сообщение «isFireEnabled» зажигает и гасит огонь (выход с уровня его гасит)
/// </summary>
[System.Serializable]
public class FireTimer : MonoBehaviour {

	public bool isOnFire;
	public float elapsedTime;

	public virtual void Update() {
		if (isOnFire)
			elapsedTime += Time.deltaTime;
	}

	public virtual void isFireEnabled(bool value) {
		isOnFire = value;
	}
}
