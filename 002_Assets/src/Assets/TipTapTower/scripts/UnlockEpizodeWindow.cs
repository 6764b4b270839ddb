using System;
using UnityEngine;

// Component of prefab "Core/prefabs/UI/UnlockEpizodeWindow", which LevelMapItem opens under itself for an episode
// to buy (epizodeIndex). With gold enough it asks: Back pays (LevelMapItem.btnBackClick), Forward cancels
// (btnForwardClick); without, it says so and Next closes it. Start hands BaseChoiceWindow what it draws.
[Serializable]
public class UnlockEpizodeWindow : BaseChoiceWindow
{
	public int epizodeIndex;
	public Rect windowRect;
	public Rect backButtonRect;
	public Rect forwardButtonRect;
	public Rect nextButtonRect;
	public GUIStyle wndStyle;
	public GUIStyle messageStyle;
	public GUIStyle backButtonStyle;
	public GUIStyle forwardButtonStyle;
	public GUIStyle nextButtonStyle;
	public float messageOffsetY;

	public override void Start()
	{
		int cost = MapManager.sharedInstance.getUnlockCostInGoldFor(epizodeIndex);
		bool canPay = StatisticManager.sharedInstance.haveMoney(cost);
		setRect(windowRect);
		setBackButtonRect(backButtonRect);
		setForwardButtonRect(forwardButtonRect);
		setNextButtonRect(nextButtonRect);
		setWndStyle(wndStyle);
		setMessageStyle(messageStyle);
		setBackButtonStyle(backButtonStyle);
		setForwardButtonStyle(forwardButtonStyle);
		setNextButtonStyle(nextButtonStyle);
		setMessageOffsetY(messageOffsetY);
		setMessageText(canPay ? string.Format(LocalizationText.GetText("unlockEpizodeMsg"), cost) : LocalizationText.GetText("noMoneyText"));
		setIsNextBtn(!canPay);
		base.Start();
	}
}
