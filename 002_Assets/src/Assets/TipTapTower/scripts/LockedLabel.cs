/*
 * Draws a lock badge for an episode on the level map, choosing one of three layouts from its ruby
 * and gold unlock costs. Positions are nested: the lock button sits at an offset from parentRect,
 * and every icon and label sits at an offset from the button. The owning script sets the cost,
 * index, style and parentRect fields. OnValidate then builds the text and rectangles that OnGUI
 * draws. A click on the button broadcasts unlockBtnClick to the parent object's hierarchy.
 */
using System;
using UnityEngine;


[Serializable]
public class LockedLabel : MonoBehaviour {
	
	public int			epizodeIndex;
	public int			unlockRubinCost;
	public int			unlockGoldCost;
      
    public Rect			parentRect;
    /// <summary>
    /// Design-space offset and size relative to parentRect; the rectangles below are offsets from
    /// this button's top-left corner.
    /// </summary>
    public Rect		  	buttonLockRect			 = new Rect(0,0,100,140);
    
    public GUIStyle		textStyle;
    public GUIStyle		buttonLockStyle;
    
    public Rect		  	rubinRect			 	 = new Rect(10,63,28,28);
    public Rect		  	moneyRect			 	 = new Rect(10,108,25,25);
    public Rect		  	moneyOnlyRect			 = new Rect(30,65,45,45);
    
    public Rect		  	labelRubinRect			 = new Rect(40,61,60,27);
    public Rect		  	labelGoldRect			 = new Rect(35,105,60,25);
    public Rect		  	labelOnlyGoldRect		 = new Rect(20,105,60,25);
     
    public Texture2D	rubinTexture;
    public Texture2D	backgroundTexture;
    public Texture2D	moneyTexture;
    		
    private Rect		mBgRect;
    private Rect        mRubinRect;
    private Rect		mMoneyRect;
    private Rect		mMoneyOnlyRect;
    
    private Rect        mLabelRubinRect;
    private Rect        mLabelGoldRect;
    private Rect        mLabelOnlyGoldRect;
    
    private Rect     	mBtnLockRect;
    
    private String		mLockedRubinText;
    private String		mLockedGoldText;
    private String		mLockedText;
    
    public virtual void Start () {
		OnValidate();
	}
	
	public virtual void OnValidate() 
	{
		mBtnLockRect 		 = ScreenController.convertRect(buttonLockRect);
		// parentRect is used without conversion, so it must already be in screen coordinates; only
		// the design-space offsets are scaled.
		mBtnLockRect.x 		 = parentRect.x + mBtnLockRect.x;
		mBtnLockRect.y 		 = parentRect.y + mBtnLockRect.y;
		
		mRubinRect			 = ScreenController.convertRect(rubinRect);
		mRubinRect.x		 = mBtnLockRect.x + mRubinRect.x;
		mRubinRect.y		 = mBtnLockRect.y + mRubinRect.y;
		
		mMoneyRect			 = ScreenController.convertRect(moneyRect);
		mMoneyRect.x		 = mBtnLockRect.x + mMoneyRect.x;
		mMoneyRect.y		 = mBtnLockRect.y + mMoneyRect.y;
		
		mMoneyOnlyRect		 = ScreenController.convertRect(moneyOnlyRect);
		mMoneyOnlyRect.x	 = mBtnLockRect.x + mMoneyOnlyRect.x;
		mMoneyOnlyRect.y	 = mBtnLockRect.y + mMoneyOnlyRect.y;
		
		mLabelRubinRect		 = ScreenController.convertRect(labelRubinRect);
		mLabelRubinRect.x	 = mBtnLockRect.x + mLabelRubinRect.x;
		mLabelRubinRect.y	 = mBtnLockRect.y + mLabelRubinRect.y;
		
		mLabelGoldRect		 = ScreenController.convertRect(labelGoldRect);
		mLabelGoldRect.x	 = mBtnLockRect.x + mLabelGoldRect.x;
		mLabelGoldRect.y	 = mBtnLockRect.y + mLabelGoldRect.y;
		
		mLabelOnlyGoldRect		 = ScreenController.convertRect(labelOnlyGoldRect);
		mLabelOnlyGoldRect.x	 = mBtnLockRect.x + mLabelOnlyGoldRect.x;
		mLabelOnlyGoldRect.y	 = mBtnLockRect.y + mLabelOnlyGoldRect.y;
		
		// Textures left unassigned in the inspector are loaded from Resources instead.
		if (rubinTexture==null)
			rubinTexture = Resources.Load("Core/UI/LevelMap/Lock_label/diamond") as Texture2D;
		if (backgroundTexture==null)
			backgroundTexture = Resources.Load("Core/UI/LevelMap/Lock_label/lock") as Texture2D;
		if (moneyTexture==null)
			moneyTexture = Resources.Load("Core/UI/LevelMap/Lock_label/money") as Texture2D;
		
		// For example, ruby 0 and gold 50 gives the gold-only text " 50". Ruby 5 and gold 0 falls
		// through to the coming-soon text, because the first branch needs both costs positive.
		if (unlockRubinCost > 0 && unlockGoldCost > 0) {
			mLockedRubinText = " " + unlockRubinCost + " ";
			mLockedGoldText  = " " + unlockGoldCost + " ";
		} else if (unlockGoldCost > 0) {
			mLockedGoldText = " " + unlockGoldCost;
		} else {
			// Episode index 4 uses its own localization key.
			if (epizodeIndex == 4)
				mLockedText = LocalizationText.GetText("ComingSoonUnlock");
			else
				mLockedText = LocalizationText.GetText("ComingSoon");
			
			// GUIStyle is a reference type, so this font size also applies anywhere else the same
			// style object is shared.
			textStyle.fontSize = ScreenController.convertFontSize(30);
		}
	}

	public virtual void OnGUI () {
		GUI.depth = 0;
	
		// These conditions mirror OnValidate, so each branch draws only strings that were built
		// for it; later cost changes need another OnValidate call.
		if (unlockRubinCost > 0 && unlockGoldCost > 0) {
			if (GUI.Button(mBtnLockRect, "", buttonLockStyle)) {
				// BroadcastMessage reaches the parent and all of its children, and
				// DontRequireReceiver avoids an error when none handles the message.
				gameObject.transform.parent.BroadcastMessage("unlockBtnClick", SendMessageOptions.DontRequireReceiver);
			}
			GUI.DrawTexture (mRubinRect, rubinTexture, ScaleMode.StretchToFill, true, 10);
			GUI.DrawTexture (mMoneyRect, moneyTexture, ScaleMode.StretchToFill, true, 10);
			
			GUI.Label (mLabelRubinRect, mLockedRubinText, textStyle);
			GUI.Label (mLabelGoldRect, mLockedGoldText, textStyle);
			
		} else if (unlockGoldCost > 0) {
			if (GUI.Button(mBtnLockRect, "", buttonLockStyle)) {
				gameObject.transform.parent.BroadcastMessage("unlockBtnClick", SendMessageOptions.DontRequireReceiver);
			}
			GUI.DrawTexture (mMoneyOnlyRect, moneyTexture, ScaleMode.StretchToFill, true, 10);
			GUI.Label (mLabelOnlyGoldRect, mLockedGoldText, textStyle);
		} else {
			GUI.Label(mBtnLockRect, mLockedText, textStyle);
		}
	}
	
}
