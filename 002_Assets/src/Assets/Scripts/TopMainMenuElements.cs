/*
 * Draws the top menu bar with Unity's immediate-mode GUI: a logo button that opens the bank
 * window, the money count, a row of five idol slots and a row of three with partial fill, Facebook
 * friend portraits under some slots, a countdown to the next idol, and either an idol plus button
 * or a rubin counter. OnValidate converts the design-space rects set in the inspector into screen
 * rects kept in the private m-fields, and most of them are offset from the logo background, which
 * is pinned to the right screen edge. Start records the style fonts and runs OnValidate once, so
 * the cached rects exist before the first OnGUI. OnGUI then rescales the fonts and calls
 * topMenuElements on every GUI event, with the visibility flags held in private fields behind
 * virtual properties.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
[ExecuteInEditMode]
[RequireComponent(typeof(AudioSource))]
public class TopMainMenuElements : MonoBehaviour
{
    
    public GUIStyle clickableLogoStyle;
    public GUIStyle currencyLabelStyle;
    public GUIStyle scoreLabelStyle;
    public GUIStyle btnIdolStyle;
    public GUIStyle btnRubinStyle;

    public GUIStyle rubinTextStyle;
    public GUIStyle idolTextStyle;
    
    public Rect topMainMenuElementRect;
    /// <summary>
    /// Default size of 70x70 in design units; the constructor also copies its height into
    /// topMainMenuElementRect.
    /// </summary>
    public Rect clickableLogoRect = new Rect(0,0,70,70);

    public Sprite clickableLogoSpriteNormal;
    public Sprite clickableLogoSpriteDown;

    public Rect logoBgRect;
    public Rect currencyLabelRect;
    public Rect scoreLabelRect;
    
    public Texture logoBgTexture;

    public Texture littleIdolBgTexture;
    public Sprite littleIdolBgSprite;

    public Texture littleIdolTexture;
    public Sprite littleIdolSprite;

    public Texture littleNotFullIdolTexture;
    public Sprite littleNotFullIdolSprite;

    public Texture littleFBIdolTexture;
    public Sprite littleFBIdolSprite;

    public Texture fbFriendBorderTexture;
    public Sprite fbFriendBorderSprite;

    public Texture treasureIconTexture;
    public Sprite treasureIconSprite;

    public Rect idolsRect;
    public Rect btnIdolPlusRect;
    public Sprite btnIdolPlusSprite;

    public Rect rubinIconRect;
    public Rect rubinTextRect;

    public Rect bgLittleIdolRect;
    public Rect littleIdolRect;
    public Rect littleIdolLabelRect;

    public Rect fbFriendRect;

    //Private
     Rect mLogoBgRect;
     /// <summary>
     /// Screen-space copies of the public rects, filled by OnValidate; all drawing reads these, so
     /// edits to a public rect show up only after OnValidate runs again.
     /// </summary>
     Rect mTopMainMenuElementRect;
     Rect mClickableLogoRect;
     Rect mScoreLabelRect;
     Rect mCurrencyLabelRect;
     Rect mIdolsRect;
     Rect mBtnIdolPlusRect;
     Rect mRubinIconRect;
     Rect mRubinTextRect;

     Rect mBgLittleIdolRect;
     Rect mLittleIdolRect;
     Rect mFBFriendRect;
     Rect mLittleIdolLabelRect;
    
     bool mShowLogo = true;
     bool mShowCurrency = true;
     bool mShowScore = true;
     bool mShowIdols = true;
    
     List<Font> mSavedFonts = new List<Font>();
    
    public AudioClip btnClickAudio = null;
    public AudioClip windowOpenAudio = null;

     bool isTouch;
     Vector3 touchPosition;
    
    /// <summary>
    /// Field initializers run before this body, so clickableLogoRect is already 70 high here; the
    /// menu rect starts 160 design units left of the design centre, 10 down, 270 wide.
    /// </summary>
    public TopMainMenuElements()
    {
        topMainMenuElementRect = new Rect(ScreenController.DESIGN_WIDTH/2-160,10,270,clickableLogoRect.height);
    }
    
    /// <summary>
    /// The four styles must be assigned, since reading .font on a null style throws before
    /// OnValidate is reached.
    /// </summary>
    public virtual void Start ()
    {
        mSavedFonts.Add(clickableLogoStyle.font);
        mSavedFonts.Add(currencyLabelStyle.font);
        mSavedFonts.Add(scoreLabelStyle.font);
        mSavedFonts.Add(rubinTextStyle.font);

        OnValidate();
    }

    public virtual void OnValidate()
    {
        // The background keeps its converted size but is moved flush with the right screen edge: a
        // converted width of 300 on a 1280-wide screen gives x = 980.
        mLogoBgRect = ScreenController.convertRect(logoBgRect);
        mLogoBgRect.x = (Screen.width)-mLogoBgRect.width;
        
        mTopMainMenuElementRect = ScreenController.convertRect(topMainMenuElementRect);
        mClickableLogoRect = ScreenController.convertRect(clickableLogoRect);
        mTopMainMenuElementRect.height = mClickableLogoRect.height;
        // From here on, converted positions are treated as offsets inside the logo background: a
        // logo at (10, 5) with the background at (980, 0) ends up at (990, 5).
        mClickableLogoRect.x += mLogoBgRect.x;
        mClickableLogoRect.y += mLogoBgRect.y;

        
        mCurrencyLabelRect = ScreenController.convertRect(currencyLabelRect);
        mCurrencyLabelRect.x += mLogoBgRect.x;
        mCurrencyLabelRect.y += mLogoBgRect.y;
        
        
        mScoreLabelRect = ScreenController.convertRect(scoreLabelRect);
        mScoreLabelRect.x += mLogoBgRect.x;
        mScoreLabelRect.y += mLogoBgRect.y;
        
        mBgLittleIdolRect = ScreenController.convertRect(bgLittleIdolRect);
        mBgLittleIdolRect.x += mLogoBgRect.x;
        mBgLittleIdolRect.y += mLogoBgRect.y;

        mLittleIdolLabelRect = ScreenController.convertRect(littleIdolLabelRect);
        mLittleIdolLabelRect.x += mLogoBgRect.x;
        mLittleIdolLabelRect.y += mLogoBgRect.y;

        mBtnIdolPlusRect = ScreenController.convertRect(btnIdolPlusRect);
        mBtnIdolPlusRect.x += mLogoBgRect.x;
        mBtnIdolPlusRect.y += mLogoBgRect.y;

        mRubinIconRect = ScreenController.convertRect(rubinIconRect);
        mRubinIconRect.x += mLogoBgRect.x;
        mRubinIconRect.y += mLogoBgRect.y;

        mRubinTextRect = ScreenController.convertRect(rubinTextRect);
        mRubinTextRect.x += mLogoBgRect.x;
        mRubinTextRect.y += mLogoBgRect.y;

        // These three are not offset; drawFBFriend uses only the width and height of
        // mFBFriendRect.
        mFBFriendRect = ScreenController.convertRect(fbFriendRect);

        mIdolsRect = ScreenController.convertRect(idolsRect);

        mLittleIdolRect = ScreenController.convertRect(littleIdolRect);
    }

    public virtual void Update()
    {
        CustomButton.Update();
    }
    
    /// <summary>
    /// Font sizes are recomputed on every GUI event from design sizes 28, 21, 14 and 41, so they
    /// follow the current screen conversion.
    /// </summary>
    public virtual void OnGUI ()
    {
        GUI.depth = 0;

        currencyLabelStyle.fontSize = ScreenController.convertFontSize(28);
        scoreLabelStyle.fontSize = ScreenController.convertFontSize(21);
        idolTextStyle.fontSize = ScreenController.convertFontSize(14);
        rubinTextStyle.fontSize = ScreenController.convertFontSize(41);

        topMenuElements(showLogo, showCurrency, showScore);
        
        
    }
    
    /// <summary>
    /// In IMGUI, later calls paint over earlier ones, so each image is drawn before the empty-text
    /// button laid over it, and the button only catches the click. The logo background appears only
    /// when both showLogo and showCurrency are true.
    /// </summary>
    public virtual void topMenuElements(bool showLogo, bool showCurrency, bool showScore)
    {
        
        if(showLogo)
        {
            if(showCurrency)
                GUI.DrawTexture(mLogoBgRect,logoBgTexture,ScaleMode.StretchToFill,true,10f);
        }
        
        CustomButton.drawSprite(mClickableLogoRect,clickableLogoSpriteNormal,clickableLogoSpriteDown);
        if(showLogo && GUI.Button(mClickableLogoRect,string.Empty,clickableLogoStyle))
        {
            // Both clips start on the same AudioSource at once; the bank window opens whether or
            // not sound is on.
            if(SettingsManager.sharedInstance.isSoundOn)
            {
                this.GetComponent<AudioSource>().PlayOneShot(btnClickAudio,1);
                this.GetComponent<AudioSource>().PlayOneShot(windowOpenAudio,1);
            }
            LoadingPrefabsUtil.instantiateBankWindow();
        }
        
        
        if(showCurrency)
        {
            string label = StatisticManager.sharedInstance.getMoney().ToString();
            GUI.Label(mCurrencyLabelRect, label, currencyLabelStyle);
        }

        // Slots below Floor(count) are full, and the slot at Ceil(count) - 1 is partly filled. For
        // a count of 2.4, slots 0 and 1 are full, slot 2 is 40% filled and slots 3 and 4 show only
        // their background. A whole count skips the partial branch because Floor and Ceil agree.
        float idolsFilled = IdolsManager.sharedInstance.idolsCount;
        for(int i = 0; i < 5; i++)
        {

            Rect r = mBgLittleIdolRect;
            // Slots sit side by side, each one slot width to the right of the last.
            r.x += r.width * i;
            // Each image tries the sprite first and falls back to the texture when no sprite is
            // set.
            if(littleIdolBgSprite != null)
                GUIUtil.drawSprite(r,littleIdolBgSprite);
            else
                GUI.DrawTexture(r,littleIdolBgTexture,ScaleMode.StretchToFill,true,10f);

            if(i < Mathf.FloorToInt(idolsFilled))
            {
                if(littleIdolSprite != null)
                    GUIUtil.drawSprite(r,littleIdolSprite);
                else
                    GUI.DrawTexture(r,littleIdolTexture,ScaleMode.StretchToFill,true,10f);
            }
            else
            {
                if(i < Mathf.CeilToInt(idolsFilled))
                {
                    // The group covers only the bottom fillPerc of the slot and clips to it.
                    // Because group coordinates start at its corner, the full-size image is drawn
                    // shifted up by the missing height: for a height of 40 and a fill of 0.25, the
                    // group starts 30 down and is 10 high, and the image is drawn at y = -30, so
                    // only its bottom 10 pixels show.
                    float fillPerc = idolsFilled-Mathf.FloorToInt(idolsFilled);
                    Rect groupRect = new Rect(
                        r.x,
                        r.y+r.height*(1-fillPerc),
                        r.width,
                        r.height*(fillPerc));


                    GUI.BeginGroup(groupRect);
                    if(littleNotFullIdolSprite != null)
                        GUIUtil.drawSprite(new Rect(0,0-(r.height-groupRect.height), r.width, r.height),littleNotFullIdolSprite);
                    else
                        GUI.DrawTexture(new Rect(0,0-(r.height-groupRect.height), r.width, r.height),littleNotFullIdolTexture);
                    // Every BeginGroup needs this matching EndGroup, or later GUI calls stay
                    // clipped.
                    GUI.EndGroup();
                }
                
            }
            // The condition first holds for the highest i, so Facebook markers fill the row from
            // its right end, one more slot to the left for each extra Facebook idol; drawFBFriend
            // gets MAX_IDOLS_COUNT - i.
            if((IdolsManager.MAX_IDOLS_COUNT-i) <= IdolsManager.sharedInstance.fbIdolsCount())
            {
                if(littleFBIdolSprite != null)
                    GUIUtil.drawSprite(r,littleFBIdolSprite);
                else
                    GUI.DrawTexture(r,littleFBIdolTexture,ScaleMode.StretchToFill,true,10f);

                //Image
                drawFBFriend(r,IdolsManager.MAX_IDOLS_COUNT-i);

            }         
        }




        // The countdown is shown only while the idol count is below the maximum.
        if(IdolsManager.sharedInstance.idolsCount < IdolsManager.MAX_IDOLS_COUNT)
            GUI.Label(mLittleIdolLabelRect,prepareTimeString(),idolTextStyle); 
        
        if(mShowIdols)
        {
            if(btnIdolPlusSprite != null)
                GUIUtil.drawSprite(mBtnIdolPlusRect,btnIdolPlusSprite);
            

            if(mShowIdols && GUI.Button(mBtnIdolPlusRect, string.Empty, btnIdolStyle))
            {
                if(SettingsManager.sharedInstance.isSoundOn)
                {
                    this.GetComponent<AudioSource>().PlayOneShot(btnClickAudio,1);
                    this.GetComponent<AudioSource>().PlayOneShot(windowOpenAudio,1);
                }
                
                LoadingPrefabsUtil.instantiateIdolsBankWindow();
            }
        }
        else
        {
            // Concatenating with string.Empty turns the rubin count into the label text.
            GUI.Label(mRubinTextRect,string.Empty+MapManager.sharedInstance.getRubinCount(),rubinTextStyle);
            if(treasureIconSprite != null)
                GUIUtil.drawSprite(mRubinIconRect,treasureIconSprite);
            else
                GUI.DrawTexture(mRubinIconRect,treasureIconTexture,ScaleMode.StretchToFill,true,10f);
        }




        // The second row holds slots 5 to 7, so the fill tests compare i + 5. It begins after five
        // slot widths plus 1.3 plus-button widths: with a slot width of 30 and a button width of
        // 40, the first slot is 150 + 52 = 202 right of mBgLittleIdolRect.
        for(int i = 0; i < 3; i++)
        {
        
            Rect r = mBgLittleIdolRect;
            r.x += r.width * i;
            r.x += r.width * 5 + mBtnIdolPlusRect.width*1.3f;
            if(littleIdolBgSprite != null)
                GUIUtil.drawSprite(r,littleIdolBgSprite);
            else
                GUI.DrawTexture(r,littleIdolBgTexture,ScaleMode.StretchToFill,true,10f);

            if(i+5 < Mathf.FloorToInt(idolsFilled))
            {   
                if(littleIdolSprite != null)
                    GUIUtil.drawSprite(r,littleIdolSprite);
                else
                    GUI.DrawTexture(r,littleIdolTexture,ScaleMode.StretchToFill,true,10f);
            }
            else
            {
                if(i+5 < Mathf.CeilToInt(idolsFilled))
                {
                    float fillPerc = idolsFilled-Mathf.FloorToInt(idolsFilled);
                    Rect groupRect = new Rect(
                        r.x,
                        r.y+r.height*(1-fillPerc),
                        r.width,
                        r.height*(fillPerc));


                    GUI.BeginGroup(groupRect);
                    if(littleNotFullIdolSprite != null)
                        GUIUtil.drawSprite(new Rect(0,0-(r.height-groupRect.height), r.width, r.height),littleNotFullIdolSprite);
                    else
                        GUI.DrawTexture(new Rect(0,0-(r.height-groupRect.height), r.width, r.height),littleNotFullIdolTexture);
                    GUI.EndGroup();
                }
                
            }
            // Facebook markers here are counted from this row's own right end, with index 3 - i.
            if((3-i) <= IdolsManager.sharedInstance.fbIdolsCount())
            {
                if(littleFBIdolSprite != null)
                    GUIUtil.drawSprite(r,littleFBIdolSprite);
                else
                    GUI.DrawTexture(r,littleFBIdolTexture,ScaleMode.StretchToFill,true,10f);

                //Image
                drawFBFriend(r,3-i);
            }         
        
        }
    }

    /// <summary>
    /// The portrait box sits directly under the idol slot, centred on it: a slot at x 100 and 30
    /// wide with a 40-wide portrait gives x = 100 + 15 - 20 = 95. The friend image is drawn only
    /// when the stored ID is non-empty, Facebook is logged in and the friend is found. The border
    /// is always drawn, on top of it.
    /// </summary>
    void drawFBFriend(Rect idolRect, int index)
    {
        Rect r = idolRect;
        r.y += r.height;
        r.x = idolRect.x+((idolRect.width/2)-(mFBFriendRect.width/2));
        r.width = mFBFriendRect.width;
        r.height = mFBFriendRect.height;

        // Idol indices here are one-based, so the lookup uses index - 1.
        string idolID = IdolsManager.sharedInstance.getIDForFBIdol(index-1);

        if(idolID.Length > 0 && FacebookManager.sharedInstance.fbIsLogged == true)
        {
            FacebookFriend friend = FacebookManager.sharedInstance.getFriendFromID(idolID);
            if(friend != null)
                GUI.DrawTexture(r,friend.Image,ScaleMode.StretchToFill,true,10f);
        }
        

        if(fbFriendBorderSprite != null)
            GUIUtil.drawSprite(r,fbFriendBorderSprite);
        else
            GUI.DrawTexture(r,fbFriendBorderTexture,ScaleMode.StretchToFill,true,10f);
    }

    string prepareTimeString()
    {
        string timeString = string.Empty;
        int secondsToRepair = IdolsManager.sharedInstance.secondsToRepair;
        // Hours come from the total minutes before the minutes are cut to the remainder: 3725
        // seconds gives 62 minutes and 1 hour, then 2 minutes, so the text reads NextIdol, 1, h,
        // 2, min, with each word localized.
        int minutesCount = secondsToRepair/60;
        int hoursCount = minutesCount/60;
        

        if(minutesCount >= 60)
            minutesCount = minutesCount%60;

        // Below 60 seconds both counts are zero, so a fixed less-than-one-minute text is shown.
        if(hoursCount < 1 && minutesCount < 1)
        {
            timeString = LocalizationText.GetText("NextIdol") + " < 1 " + LocalizationText.GetText("min");
        }
        else
        {
            timeString = LocalizationText.GetText("NextIdol")
            +(hoursCount > 0 ? " " + hoursCount + LocalizationText.GetText("h"): string.Empty)
            + " " + minutesCount + LocalizationText.GetText("min");
        }
        
        return timeString;
    }
    
    /// <summary>
    /// The four flags are plain get/set wrappers over the private fields; the idol-row toggle is
    /// read from mShowIdols directly while drawing.
    /// </summary>
    public virtual bool showLogo
    {
        get
        {
            return mShowLogo;
        }
        set
        {
            mShowLogo = value;
        }
    }
    
    public virtual bool showCurrency
    {
        get
        {
            return mShowCurrency;
        }
        set
        {
            mShowCurrency = value;
        }
    }
    
    public virtual bool showScore
    {
        get
        {
            return mShowScore;
        }
        set
        {
            mShowScore = value;
        }
    }

    public virtual bool showIdols
    {
        get
        {
            return mShowIdols;
        }
        set
        {
            mShowIdols = value;
        }
    }
}
