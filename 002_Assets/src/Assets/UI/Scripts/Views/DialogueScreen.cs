/*
 * Runs a story dialogue window for the story picked by storyIndex, where each entry of the story's
 * list is a picture with its own messages. A message with text appears as a speech bubble, and an
 * empty one brings in a character. Start lays out the screen rects, then startup loads the story,
 * shows the first bubble, preloads characters and fades in the first picture. After that, the Next
 * button, character-move callbacks, image fade callbacks and puzzle completion all drive
 * processCurrentStage, which steps through messages and then pictures. When the story runs out or
 * the window is closed, the parent receives historyComplete or historyFailed and the window
 * destroys itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class DialogueScreen : BaseInformationWindow 
{
    /// <summary>
    /// Key passed to MessageManager.getStoryWithIndex, and also sent with historyComplete or
    /// historyFailed and the completion report.
    /// </summary>
    public int storyIndex;
    public Rect backgroundRect;
    public Texture2D imageBG;
    public Sprite spriteBG;
    public Rect imageBGRect;
    public Rect imageRect;
    public Rect btnCloseRect;
    /// <summary>
    /// Screen-space copies built in OnValidate from the designer rects above, which themselves stay
    /// unconverted.
    /// </summary>
    private Rect mBGRect, mBtnCloseRect, mBtnNextRect, mBtnNextBGRect, mImageBGRect, mImageRect;
    public GUIStyle btnCloseStyle;
    public Sprite btnCloseSpriteNormal,btnCloseSpriteDown;
    public Rect btnNextRect;
    public GUIStyle btnNextStyle;
    public Rect btnNextBGRect;
    public Texture2D btnNextBGTexture;
    public Sprite btnNextBGSprite;
    public bool needToDestroy = false;

    List<GameObject> mChildList;

    private int mAnimationStage;
    /// <summary>
    /// Value given to GUI.depth on every OnGUI pass.
    /// </summary>
    private int mDepth;
    // binded story
    private Story mCurrentStory;
    /// <summary>
    /// mCurPictureIndex selects an entry of mCurrentStory.list, and mCurMessageIndex is the next
    /// message of that entry to be shown.
    /// </summary>
    private int mCurPictureIndex, mCurMessageIndex;
    private bool mDisplayImage, mDisplayButton;
    //puzzle minigame
    private bool mIsPazzle;
    private TrianglePuzzleBoard mPuzzle;
    //character
    private GameObject mLeftChar, mRightChar;
    //fonts
    private List<Font> mSavedFonts;
    // image
    private AnimatedStar mCurrentImage;
    /// <summary>
    /// Fade phase flag. After a fade-in completes it becomes true, so the next picture change fades
    /// the image out first. It is cleared when that fade-out completes.
    /// </summary>
    private bool mImageToHide;
    
    //settings
    private bool mIsNeedPuzzle,mIsCompletePuzzle;

    public AudioClip windowClose;
    public AudioClip btnClick;
    public AudioClip windowOpen;

    public AudioClip minigameWin;

    /// <summary>
    /// Used on close to report the elapsed whole seconds the window was open.
    /// </summary>
    private System.DateTime mStartTime;

    public DialogueScreen():base() {
        mChildList = new List<GameObject>();
        mDepth = 2;
        mDisplayImage = true;
        mDisplayButton = true;
        mSavedFonts = new List<Font>();
    }

    public override void Start() 
    {
        // Must run before startup, because refreshBGImage copies mImageRect into the image it
        // creates.
        OnValidate();
        mSavedFonts.Add(btnNextStyle.font);
        startup();
        mStartTime = System.DateTime.Now;
    }
    
    /// <summary>
    /// Converts each designer rect with ScreenController.convertRect and centres it horizontally,
    /// since Screen.width / 2 is integer division. For example, with width 1024 and a converted
    /// width of 600, x = 512 - 300 = 212. The close button's designer x is measured back from the
    /// background's right edge: with a background at 212 and width 600 and a converted x of 80, the
    /// result is 732.
    /// </summary>
    void OnValidate() 
    {
        mBGRect = ScreenController.convertRect(backgroundRect);
        mBGRect.x = Screen.width / 2 - mBGRect.width / 2;
        mImageBGRect = ScreenController.convertRect(imageBGRect);
        mImageBGRect.x = Screen.width / 2 - mImageBGRect.width / 2;
        mImageRect = ScreenController.convertRect(imageRect);
        mImageRect.x = Screen.width / 2 - mImageRect.width / 2 ;
        mBtnCloseRect = ScreenController.convertRect(btnCloseRect);
        mBtnCloseRect.x = mBGRect.x + mBGRect.width - mBtnCloseRect.x;
        mBtnNextRect = ScreenController.convertRect(btnNextRect);
        mBtnNextRect.x = Screen.width / 2 - mBtnNextRect.width/2;
        mBtnNextBGRect = ScreenController.convertRect(btnNextBGRect);
        mBtnNextBGRect.x = Screen.width / 2 - mBtnNextBGRect.width/2;
    }
    
    Texture2D mWindowBackground;
    public UITextureParts parts;
    /// <summary>
    /// Builds the window background only once, at 1.5 times the designer rect's size, and caches it
    /// in mWindowBackground.
    /// </summary>
    public override void loadTexture() {
        if (mWindowBackground == null)
            mWindowBackground = UITextureCreator.generateTexture (new Rect (backgroundRect.x, backgroundRect.y, backgroundRect.width * 1.5f, backgroundRect.height * 1.5f), parts);
    }

    void startup() 
    {
        // Hides leftovers from a previous run before the indexes are reset.
        destroyChildren();
   
        mAnimationStage = 0;
        mCurPictureIndex = 0;
        mCurMessageIndex = 0;
        mCurrentStory = MessageManager.sharedInstance.getStoryWithIndex(storyIndex);

        // Runs only in play mode on an active object that has no background yet.
        if(Application.isPlaying && gameObject.active && mWindowBackground == null)
            StartCoroutine("loadTexture");

        if (mCurrentStory != null)
        {
            // Message 0 of picture 0 is shown as a bubble here whatever its text.
            StartCoroutine ("createBubble",mCurrentStory.list [0].messageList [0]);
            BubbleMessage [] msgList = mCurrentStory.list [mCurPictureIndex].messageList;
            // Preloads characters. Each text-less message of the first picture calls
            // createCharacter while either side is still empty. A first call for a side creates
            // that character hidden and sets its preload flag.
            foreach (BubbleMessage msg in msgList) 
                if (msg.message.Length == 0) 
                    if (mRightChar == null || mLeftChar==null)
                        StartCoroutine("createCharacter",msg);

            // When this image finishes fading in, imageAnimationFinished calls
            // processCurrentStage, which starts stepping through the messages.
            refreshBGImage(mCurrentStory.list[mCurPictureIndex].pathToBackground);

            // Without a story, the window leaves at once through exitGameForce.
            mDisplayButton = true;
            if (SettingsManager.sharedInstance.isSoundOn)
                audio.PlayOneShot(windowOpen, 1f);

        }
        else 
            exitGameForce();
    }
    
    /// <summary>
    /// Drawing order: window background, picture frame and animated image, Next button background
    /// and button, puzzle, then close button. The picture and Next button are hidden while a puzzle
    /// is running.
    /// </summary>
    public override void OnGUI() 
    {
        base.OnGUI();
        GUI.depth = mDepth;
        if (mWindowBackground)
            GUI.DrawTexture (mBGRect, mWindowBackground);
        if (mDisplayImage && !mIsPazzle) {
            if (spriteBG)
                GUIUtil.drawSprite(mImageBGRect,spriteBG);
            else  if (imageBG)
                GUI.DrawTexture(mImageBGRect, imageBG);

            if (mCurrentImage) {
                mCurrentImage.drawElements();
                // Resets GUI.color alpha to 1 so the controls drawn afterwards are opaque.
                GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, 1f);
            }
        }
        if ((btnNextBGTexture || btnNextBGSprite) && mDisplayButton && !mIsPazzle) {
                if (btnNextBGSprite)
                    GUIUtil.drawSprite(mBtnNextBGRect,btnNextBGSprite);
                else
                    GUI.DrawTexture (mBtnNextBGRect, btnNextBGTexture);

            if (mDisplayButton && !mIsPazzle && GUI.Button (mBtnNextRect, LocalizationText.GetText ("gameModeInformationGoBtn"), btnNextStyle)) {
                    if (SettingsManager.sharedInstance.isSoundOn)
                        audio.PlayOneShot (btnClick, 1f);
                    // A click advances the story by one step.
                    processCurrentStage(); 
                }
        }

        if (mPuzzle)
            mPuzzle.Redraw();

        // The sprite is only drawn when both states are set. The transparent GUI.Button on the
        // same rect below handles the click.
        if(btnCloseSpriteNormal != null && btnCloseSpriteDown != null)
            CustomButton.drawSprite(mBtnCloseRect,btnCloseSpriteNormal,btnCloseSpriteDown);
		if (GUI.Button (mBtnCloseRect, string.Empty, btnCloseStyle))  // back button
        {
            StartCoroutine (closeGame());
		}
    }
    
    /// <summary>
    /// Plays the close sound and waits 0.5 seconds before tearing down. The story counts as
    /// complete when no puzzle is needed or the needed puzzle was solved. For example, closing
    /// after 42.7 seconds reports time "42".
    /// </summary>
    public override IEnumerator closeGame() 
    {
        if (SettingsManager.sharedInstance.isSoundOn)
            audio.PlayOneShot(windowClose, 1f);
        yield return new WaitForSeconds(0.5f);
        if (gameObject.transform.parent != null)
        {
            // Re-enables the level chooser's children, which this window sits over.
            if (gameObject.transform.parent.gameObject.GetComponent<ChooseLevel>())
                gameObject.transform.parent.gameObject.GetComponent<ChooseLevel>().setChildActive(true);
            if ((mIsNeedPuzzle && mIsCompletePuzzle) ||(!mIsNeedPuzzle))
            {
                gameObject.transform.parent.gameObject.BroadcastMessage("historyComplete", storyIndex, SendMessageOptions.DontRequireReceiver);
                var diff = System.DateTime.Now - mStartTime;
                ReportManager.reportEvent("History_complete",new string[]{"time",""+(int)diff.TotalSeconds,"story_index",""+storyIndex});
            }
            else
                gameObject.transform.parent.gameObject.BroadcastMessage("historyFailed", storyIndex, SendMessageOptions.DontRequireReceiver);      
            // Detaches from the parent before Destroy. With no parent, the episode chooser is
            // opened instead.
            gameObject.transform.parent = null;
        }
        else 
            LoadingPrefabsUtil.instantiateChooseEpisodePrefab();
        GameObject.Destroy(gameObject);
    }
    
    /// <summary>
    /// Called when the puzzle is won. It requires mPuzzle to be set. It destroys the puzzle, marks
    /// it complete, brings back the Next button and advances.
    /// </summary>
    public override void finishGame() 
    {
        if (SettingsManager.sharedInstance.isSoundOn)
            audio.PlayOneShot(minigameWin, 1f);
        mPuzzle.gameObject.SetActive(false);
        Destroy(mPuzzle.gameObject);
        mIsPazzle = false;
        mDisplayButton = true;
        mPuzzle = null;
        mIsCompletePuzzle = true;
        processCurrentStage();
    }

    /// <summary>
    /// Once a character finishes moving in, the next message follows without a click.
    /// </summary>
    public override void finishCharacterMoving() 
    {
        processCurrentStage();
    }

    public override void finishBubbleDisplay() 
    {
    }

    /// <summary>
    /// Deactivates rather than destroys the listed objects and the bubble, so the bubble can be
    /// reused by createBubble.
    /// </summary>
    public override void destroyChildren() 
    {
        foreach (GameObject child in mChildList) 
        {
            child.SetActive(false);
        }
        mChildList.Clear();
        if (mBubble)
            mBubble.SetActive(false);
    }

    /// <summary>
    /// Each call shows one message of the current picture. Once they are used up, it moves to the
    /// next picture, and after the last picture it exits. For example, a picture with 3 messages
    /// shows indexes 0, 1 and 2 on three calls, and the fourth call changes picture.
    /// </summary>
    void processCurrentStage() 
    { 
        if (mCurMessageIndex < mCurrentStory.list[mCurPictureIndex].messageList.Length) {
            destroyChildren();
            BubbleMessage message = mCurrentStory.list [mCurPictureIndex].messageList [mCurMessageIndex];
            if (message.message.Length > 0)
                StartCoroutine("createBubble",message);
            else
                StartCoroutine("createCharacter",message);
            mCurMessageIndex++;
        }
        else if (mCurPictureIndex < mCurrentStory.list.Length - 1) {
            mCurMessageIndex = 0;
            mCurPictureIndex++;
            // The current image is fully visible, so it fades out and both characters are dropped.
            // imageAnimationFinished then loads the new picture.
            if (mImageToHide) {
                mCurrentImage.fadeOut();
                if (mLeftChar) {
                    mLeftChar.SetActive(false);
                    mLeftChar = null;
                }
                if (mRightChar) {
                    mRightChar.SetActive(false);
                    mRightChar = null;
                }
                destroyChildren();
            } else {
                // The image never finished fading in, so the picture is swapped immediately and
                // message 0 of the new picture is shown by recursion.
                refreshBGImage(mCurrentStory.list[mCurPictureIndex].pathToBackground);
                processCurrentStage();
            }
        }
        else
            exitGame();
    }

    /// <summary>
    /// Single bubble instance, created on first use and then reused.
    /// </summary>
    GameObject mBubble=null;
    void createBubble(BubbleMessage msg) 
    {
        bool recreate = mBubble == null;

        if (mBubble==null) 
        {
            mBubble = LoadingPrefabsUtil.createGameObjectFromPrefab("Core/prefabs/UI/TextBubble","TextBubble");
            mBubble.transform.parent = gameObject.transform;
            mBubble.GetComponent<TextBubbles>().parent = gameObject;
        }
        mBubble.SetActive(true);
        if (msg!=null) 
        {
            // Speech from the right character is placed at 460,70, and speech from the left
            // character at 300,100.
            mBubble.GetComponent<TextBubbles>().isLeftNoise = !msg.isLeftCharacter;
            mBubble.GetComponent<TextBubbles>().initWithInfo(msg.message, !msg.isLeftCharacter?new Rect(460, 70, 200, 600):new Rect(300, 100, 200, 600));

        }
        // fadeIn is called only when an existing bubble is reused.
        if (!recreate) {
            mBubble.GetComponent<TextBubbles>().fadeIn();
            return;
        }

    }

    /// <summary>
    /// Set when a side's character was created hidden during preload, so the next request for that
    /// side shows it.
    /// </summary>
    bool mPreloadLeft,mPreloadRight;
    /// <summary>
    /// Keeps at most one character per side. A prefab path that differs from the current one on
    /// either side drops both sides, so that side's new character is created from
    /// msg.pathToCharacterPrefab.
    /// </summary>
    void createCharacter(BubbleMessage msg) 
    {
        GameObject go = null;
        bool recreate = false;
        if (msg.isLeftCharacter) 
        {
            recreate = mLeftChar == null && !mPreloadLeft;
            if (mLeftChar && mLeftChar.GetComponent<AnimatedCharacter>().currentName != msg.pathToCharacterPrefab)
            {
                mLeftChar.SetActive(false);
                mLeftChar = null;
                if (mRightChar) {
                    mRightChar.SetActive(false);
                    mRightChar = null;
                }
            }
            if (mLeftChar == null)
            {
                go = LoadingPrefabsUtil.createGameObjectFromPrefab(msg.pathToCharacterPrefab,"LeftCharacter");
                mLeftChar = go;
            }
            else
                go = mLeftChar;

            // Visible unless this is the hidden preload creation.
            mLeftChar.SetActive(!recreate);
            if (recreate)
                mPreloadLeft = true;
        } else {
            
            recreate = mRightChar == null&&!mPreloadRight;
            if (mRightChar && mRightChar.GetComponent<AnimatedCharacter>().currentName != msg.pathToCharacterPrefab)
            {
                mRightChar.SetActive(false);
                mRightChar = null;

                if (mLeftChar) {
                    mLeftChar.SetActive(false);
                    mLeftChar = null;
                }
            }
            if (mRightChar == null)
            {
                go = LoadingPrefabsUtil.createGameObjectFromPrefab(msg.pathToCharacterPrefab,"RightCharacter");
                mRightChar = go;
                
            }
            else
                go = mRightChar;
            mRightChar.SetActive(!recreate);
            // The right character starts at x = Screen.width, at the right screen edge.
            mRightChar.GetComponent<AnimatedCharacter>().characterRect.x = Screen.width;
            if (recreate)
                mPreloadRight = true;
        }
        go.transform.parent = gameObject.transform;
        go.GetComponent<AnimatedCharacter>().parent = gameObject;
        // Recorded so later calls can detect a change of prefab for this side.
        go.GetComponent<AnimatedCharacter>().currentName = msg.pathToCharacterPrefab;
    }

    /// <summary>
    /// Creates a new AnimatedStar object on each call and points mCurrentImage at it. It fades in
    /// or out according to mImageToHide.
    /// </summary>
    void refreshBGImage(string path) 
    {
        GameObject go = new GameObject();
        go.AddComponent(typeof(AnimatedStar));
        go.transform.parent = gameObject.transform;
        mCurrentImage = go.GetComponent<AnimatedStar>();
        mCurrentImage.parent = gameObject;
        mCurrentImage.finishRect = mImageRect;
        mCurrentImage.scaleEnabled = false;
        mCurrentImage.pathToTexture = path;
        mCurrentImage.init();
        if (mImageToHide) 
            mCurrentImage.fadeOut();
        else 
            mCurrentImage.fadeIn();
    }

    public override void imageAnimationFinished() 
    {
        // A fade-out finished. It starts any remaining characters' animation and loads the current
        // picture's background, which then fades in.
        if (mImageToHide) 
        {
            if (mLeftChar)
                mLeftChar.GetComponent<AnimatedCharacter>().startAnimation();
            if (mRightChar!=null)
                mRightChar.GetComponent<AnimatedCharacter>().startAnimation();
            mImageToHide = false;
            refreshBGImage(mCurrentStory.list[mCurPictureIndex].pathToBackground);
        } else 
        {
            // A fade-in finished, so the next picture change must fade this image out first.
            mImageToHide = !mImageToHide;
            processCurrentStage();
        }
    }

    /// <summary>
    /// Same teardown as closeGame, but without the delay or the report. The close sound plays
    /// before detaching.
    /// </summary>
    void exitGame() 
    {
        if (gameObject.transform.parent != null)
        {
            if(mIsNeedPuzzle && mIsCompletePuzzle || !mIsNeedPuzzle)
                gameObject.transform.parent.gameObject.BroadcastMessage("historyComplete", storyIndex, SendMessageOptions.DontRequireReceiver);
            else
                gameObject.transform.parent.gameObject.BroadcastMessage("historyFailed", storyIndex, SendMessageOptions.DontRequireReceiver);
            if (gameObject.transform.parent.gameObject.GetComponent<ChooseLevel>())
                gameObject.transform.parent.gameObject.GetComponent<ChooseLevel>().setChildActive(true);
            if (SettingsManager.sharedInstance.isSoundOn)
                audio.PlayOneShot(windowClose, 1f);
            gameObject.transform.parent = null;
        } else
            LoadingPrefabsUtil.instantiateChooseEpisodePrefab();
        Destroy(gameObject);
    }
    /// <summary>
    /// Body identical to exitGame. startup calls it when no story matches storyIndex.
    /// </summary>
    void exitGameForce() 
    {
        if (gameObject.transform.parent != null)
        {
            if(mIsNeedPuzzle && mIsCompletePuzzle || !mIsNeedPuzzle)
                gameObject.transform.parent.gameObject.BroadcastMessage("historyComplete", storyIndex, SendMessageOptions.DontRequireReceiver);
            else
                gameObject.transform.parent.gameObject.BroadcastMessage("historyFailed", storyIndex, SendMessageOptions.DontRequireReceiver);
            if (gameObject.transform.parent.gameObject.GetComponent<ChooseLevel>())
                gameObject.transform.parent.gameObject.GetComponent<ChooseLevel>().setChildActive(true);
            if (SettingsManager.sharedInstance.isSoundOn)
                audio.PlayOneShot(windowClose, 1f);
            gameObject.transform.parent = null;
        } else
            LoadingPrefabsUtil.instantiateChooseEpisodePrefab();
        Destroy(gameObject);
    }

    /// <summary>
    /// Stops the window's audio source, if it has one, when destroyed.
    /// </summary>
    public override void OnDestroy() 
    {
        if (GetComponent<AudioSource>())
            GetComponent<AudioSource>().Stop();
    }
}
