using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Отложенный вызов: метод по имени на объекте владельца (на любом его компоненте, сопрограммой,
/// если метод её возвращает) или делегат. Ждёт игровое время, как WaitForSeconds.
/// </summary>
public static class CoroutineUtil {

	public static void runWithDelay(MonoBehaviour owner, float seconds, string methodName) {
		runWithDelay(owner, seconds, () => owner.gameObject.SendMessage(methodName));
	}

	public static void runWithDelay(MonoBehaviour owner, float seconds, Action action) {
		owner.StartCoroutine(delayed(seconds, action));
	}

	private static IEnumerator delayed(float seconds, Action action) {
		yield return new WaitForSeconds(seconds);
		action();
	}
}
