/*
 * Draws a speech bubble with fading text, building its background at run time from top, center and
 * corner pieces so the bubble grows to fit the text. initWithInfo, or initLevelMessageWithText
 * which calls it, must run first. It localizes the text, sizes the text, bubble and button rects,
 * and calls generateTexture, which allocates the texture and picks the two-part or multipart
 * builder to fill it through copyTextureToBubble. fadeIn or fadeOut then resets a real-time clock
 * that OnGUI advances to set the alpha. The parent is told by message when a fade completes and,
 * for level bubbles, when Next is pressed.
 */
using UnityEngine;

/**
 * 
 *  
 *  Класс отвечает за прорисовку облачка с текстом и сообщением что отображать
 * 
 * 
 **/

[System.Serializable]
public class TextBubbles : MonoBehaviour 
{
    /// <summary>
    /// This object receives the finishBubbleDisplay and finishLevelBubbleDisplay messages. If it is
    /// left unset, no message is sent.
    /// </summary>
    public GameObject parent;
    public Rect testBubbleRect;
    public string testText;

    /// <summary>
    /// This component owns the texture: generateTexture replaces it and OnDestroy destroys it.
    /// </summary>
    private Texture2D mBubbleTexture;
    public GUIStyle labelStyle;

    public Texture2D topTexture;
    public Texture2D centerTexture;
    public Texture2D bottomRightTexture;
    public Texture2D bottomLeftTexture;
    private Rect mTextureRect;
    private Rect mTextRect;
    /// <summary>
    /// Selects bottomLeftTexture instead of bottomRightTexture as the bubble's pointer piece in
    /// both builders.
    /// </summary>
    public bool isLeftNoise;
    /// <summary>
    /// Switches the margins in initWithInfo, the stacking order of the pieces in both builders, and
    /// whether the Next button is shown.
    /// </summary>
    public bool isLevelBubble = false;
    private string mText;
    /// <summary>
    /// The bubble size in whole pixels, truncated from mTextureRect. generateTexture may change
    /// these values before the builders read them.
    /// </summary>
    private int mMaxHeight = 0;
    private int mMaxWidth = 0;

    private bool mIsInitialized = false;
    /// <summary>
    /// mIsFadeIn picks the fade direction. mIsFinished stops the clock once the fade has crossed
    /// its threshold. mTime counts seconds since the last fadeIn or fadeOut, measured against the
    /// mPrevVal timestamp.
    /// </summary>
    private bool mIsFadeIn = false;
    private bool mIsFinished = false;
    private float mAlpha = 1;
    private float mTime = 0;
    private float mPrevVal;

    public GUIStyle buttonStyle;
    public Rect buttonRect;
    public Sprite btnNextSpriteNormal;
    public Sprite btnNextSpriteDown;
    /// <summary>
    /// The Next button's screen rect, positioned relative to the bubble in initWithInfo.
    /// </summary>
    private Rect mButtonRect;

    public virtual void Start()
    {
    }
    
	/**
     * 
     * Метод инициализации текстурки облака с учётом оптимизации
     * 
     **/
    public virtual void initLevelMessageWithText(string text, bool isLeftMessage)
	{
		// Picks one of two fixed unscaled rects, one for each side. initWithInfo converts it with
		// a left-bottom anchor.
		Rect viewRect = !isLeftMessage ? 
   					new Rect(600, 100, 200, 600) :
					new Rect(160, 100, 180, 600);
	
		this.initWithInfo(text, viewRect);
	}

    public virtual void initWithInfo(string text, Rect notScaledRect)
    {
        // The font size is set before CalcHeight so that the measured height matches the drawn
        // label.
        this.labelStyle.fontSize = ScreenController.convertFontSize(22);
        // The text argument is a localization key, not the displayed string.
        this.mText = LocalizationText.GetText(text);
        this.mTextRect = GUIUtil.convertRectWithAnchor(notScaledRect,
        GUIUtil.Anchor.LEFT_BOTTOM);
        
        var content = new GUIContent();
        content.text = this.mText;
        // Only the height is recomputed: the text wraps at the given width, and the rect becomes
        // exactly as tall as the wrapped lines.
        this.mTextRect.height = this.labelStyle.CalcHeight(content, this.mTextRect.width);

        // The bubble is the text rect grown by margins, with smaller left and width margins for
        // level bubbles. For example, text that measures 100 px tall gives a bubble of 100 plus
        // convertHeight(128).
        this.mTextureRect = mTextRect;
        this.mTextureRect.x = this.mTextureRect.x -
            ScreenController.convertWidth(isLevelBubble ? 40 : 93);
        this.mTextureRect.y = this.mTextureRect.y 
            - ScreenController.convertHeight(20);
        this.mTextureRect.width = this.mTextureRect.width +
            ScreenController.convertWidth(isLevelBubble ? 100 : 213);
        this.mTextureRect.height = this.mTextureRect.height +
            ScreenController.convertHeight(128);
        // Texture2D sizes are integers, so fractions are dropped here.
        this.mMaxWidth = (int)this.mTextureRect.width;
        this.mMaxHeight = (int)this.mTextureRect.height;

       

        // Level bubbles also nudge the text down and to the right. This happens after the bubble
        // rect was copied, so the bubble itself does not move.
        if (this.isLevelBubble) 
        {
            this.mTextRect.y = this.mTextRect.y + 
                ScreenController.convertHeight(20);
            this.mTextRect.x = this.mTextRect.x +
                ScreenController.convertWidth(10);
        }
        
        // buttonRect.x and y act as offsets from the bubble's horizontal center and its bottom
        // edge. A y of 10 therefore puts the button 10 units below the bubble.
        this.mButtonRect = ScreenController.convertRect(buttonRect);
        this.mButtonRect.x = this.mTextureRect.x + this.mTextureRect.width / 2 +
            this.mButtonRect.x;
        this.mButtonRect.y = this.mTextureRect.y + this.mTextureRect.height +
            this.mButtonRect.y;


        // OnGUI draws nothing until this flag is true.
        this.mIsInitialized = this.generateTexture();
    }

    /// <summary>
    /// Starts from transparent. Resetting mTime and stamping mPrevVal with the current real time
    /// makes OnGUI count the fade from this moment. Call this or fadeOut before display; otherwise
    /// mPrevVal is still 0 and the first frame adds the whole time since startup to mTime.
    /// </summary>
    public virtual void fadeIn()
    {
        this.mAlpha = 0;
        this.mIsFadeIn = true;
		this.mIsFinished = false;
		this.mTime = 0;
		this.mPrevVal = Time.realtimeSinceStartup;
    }
	
    /// <summary>
    /// Same reset as fadeIn, but starting fully opaque and fading toward transparent.
    /// </summary>
    public virtual void fadeOut()
    {
        this.mAlpha = 1;
        this.mIsFadeIn = false;
		this.mIsFinished = false;
		this.mTime = 0;
		this.mPrevVal = Time.realtimeSinceStartup;
    }


    /**
     * 
     * Прорисовка текстуры, если всё инициализированно корректно
     * 
     */
    public virtual void OnGUI()
    {
        GUI.depth = 0;
        if (this.mIsInitialized && this.mBubbleTexture != null)
        {
            // realtimeSinceStartup ignores Time.timeScale, so fades still progress while the game
            // is paused. Once a fade is finished, the clock stops and alpha stays at its end
            // value.
            if (!this.mIsFinished)
                this.mTime += Time.realtimeSinceStartup - this.mPrevVal;
            this.mPrevVal = Time.realtimeSinceStartup;
            bool changeStatus = false;
            if (this.mIsFadeIn)
            {
                // Lerp clamps its third argument to 0..1, so a fade lasts about one second. For
                // example, after 0.5 s a fade-in has alpha 0.5, and it counts as finished once
                // alpha passes 0.95.
                this.mAlpha = Mathf.Lerp(0, 1, this.mTime);
                changeStatus = mAlpha > 0.95f;
            }
            else
            {
                this.mAlpha = Mathf.Lerp(1, 0, this.mTime);
                changeStatus = mAlpha < 0.05f;
            }
            // Only the alpha changes. It is set on the shared GUI.color before the texture and the
            // label are drawn.
            GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, this.mAlpha);
            // The message fires only when the finished state changes, so once per fade rather than
            // every frame.
            if (changeStatus != this.mIsFinished)
            {
                this.mIsFinished = changeStatus;
                // With RequireReceiver, Unity reports an error if the parent has no method of that
                // name.
                if (this.parent)
                    this.parent.SendMessage("finishBubbleDisplay",
                        SendMessageOptions.RequireReceiver);
            }

            GUI.DrawTexture(this.mTextureRect, this.mBubbleTexture);
            GUI.Label(this.mTextRect, this.mText, labelStyle);
            if (this.isLevelBubble)
            {
                // The sprites are drawn only when both are assigned. The GUI.Button below handles
                // the click either way.
                if (this.btnNextSpriteNormal && this.btnNextSpriteDown)
                    CustomButton.drawSprite(this.mButtonRect,
                        this.btnNextSpriteNormal, this.btnNextSpriteDown);
                if (GUI.Button(this.mButtonRect, "Next", this.buttonStyle))
                {
                    // The bubble is detached and deactivated first because Unity defers Destroy to
                    // the end of the frame. This way the bubble disappears at once, and the
                    // message below still runs.
                    this.gameObject.transform.parent = null;
                    this.gameObject.SetActive(false);
                    GameObject.Destroy(this.gameObject);
                    if (this.parent)
                        this.parent.SendMessage("finishLevelBubbleDisplay",
                            SendMessageOptions.RequireReceiver);
                }
            }
        }
    }

    public virtual void OnDestroy()
    {
        // Textures created with new Texture2D are not released with their GameObject, so the
        // generated one is freed here.
        Destroy(this.mBubbleTexture);
    }

    /**
     * 
     * Метод Генерации текстуры, реализует сложную логику
     * цель текстуру облачка ровно поставить к той высоте которая нам нужна
     * 
     **/
    bool generateTexture()
    {
        // The previous texture is released before a new one is allocated, because initWithInfo can
        // run more than once.
        Destroy(this.mBubbleTexture);
        
        // The case depends on the bubble height. For example, with top 100, corner 50 and center
        // 40: a height of 130 uses the fixed two-piece texture of 150, a height of 170 becomes 170
        // + 40 = 210, and 300 stays 300.
        if (this.mTextureRect.height <= (this.topTexture.height + this.bottomLeftTexture.height))
        {
            // Every branch takes the width from topTexture, and the builders write every piece at
            // that width.
            this.mMaxWidth = this.topTexture.width;
            this.mBubbleTexture = new Texture2D(this.mMaxWidth,
                this.topTexture.height + this.bottomLeftTexture.height);
            // The builders are started by name through StartCoroutine, and only while the
            // GameObject is active.
            if (this.gameObject.active)
                StartCoroutine("generateTwoPartBubble");
        }
        else if (this.mTextureRect.height <= (this.topTexture.height +
            this.bottomLeftTexture.height + this.centerTexture.height))
        {
            this.mMaxWidth = this.topTexture.width;
            this.mMaxHeight += this.centerTexture.height;
            this.mBubbleTexture = new Texture2D(this.mMaxWidth, this.mMaxHeight);
            if (this.gameObject.active)
                StartCoroutine("generateMultipartBubble");
        }
        else if (this.mMaxHeight >= (this.topTexture.height + 
            this.bottomLeftTexture.height + this.centerTexture.height))
        {
            this.mMaxWidth = this.topTexture.width;
            this.mBubbleTexture = new Texture2D(this.mMaxWidth, 
                this.mMaxHeight);
            if (this.gameObject.active)
                StartCoroutine("generateMultipartBubble");
        }
        else 
        {
            Debug.Log("Generating bubble failed!");
        }

        // Returns true whenever a texture object is held, even if no builder was started.
        return this.mBubbleTexture != null;
    }

    /**
     * 
     * Метод генерации двухчастного облака
     * 
     **/
    void generateTwoPartBubble()
    {
        // Texture2D pixel rows count from the bottom. Level bubbles put the top piece in the
        // lowest rows with the corner above it. Other bubbles put the corner in the lowest rows
        // with the top piece above it.
        Rect bubbleRect = new Rect();
        Rect partRect = new Rect();
        if (this.isLevelBubble)
        {
            // Копируем верхушечку облачка
            partRect = new Rect(0, 0, this.topTexture.width, this.topTexture.height);
            bubbleRect = new Rect(
                                0,
                                0,
                                this.mMaxWidth,
                                this.topTexture.height
                            );

            this.copyTextureToBubble(this.topTexture,
                                    this.mBubbleTexture,
                                    partRect,
                                    bubbleRect
                                );
            // копируем треугольник облачка
            // определяем на какой из сторон он должен прорисоватся
            partRect = new Rect(0,
                            0,
                            isLeftNoise ? this.bottomLeftTexture.width :
                                this.bottomRightTexture.width,
                            isLeftNoise ? this.bottomLeftTexture.height :
                                this.bottomRightTexture.height
                           );
            bubbleRect = new Rect(
                            0,
                            this.topTexture.height,
                            this.mMaxWidth,
                            isLeftNoise ? this.bottomLeftTexture.height :
                                this.bottomRightTexture.height
                    );
            this.copyTextureToBubble(isLeftNoise ?
                            this.bottomLeftTexture : this.bottomRightTexture,
                            this.mBubbleTexture,
                            partRect,
                            bubbleRect
                        );

            // Apply uploads the SetPixels changes; without it, the drawn texture would not show
            // the copied pieces.
            this.mBubbleTexture.Apply();
        }else
        {
            // Копируем верхушечку облачка
            partRect = new Rect(0, 0, this.topTexture.width, this.topTexture.height);
            bubbleRect = new Rect(
                                0,
                                (isLeftNoise ? this.bottomLeftTexture.height :
                                    this.bottomRightTexture.height),
                                this.mMaxWidth,
                                this.topTexture.height 
                            );

            this.copyTextureToBubble(this.topTexture,
                                    this.mBubbleTexture,
                                    partRect,
                                    bubbleRect
                                );
            // копируем треугольник облачка
            // определяем на какой из сторон он должен прорисоватся
            partRect = new Rect(0,
                            0,
                            isLeftNoise ? this.bottomLeftTexture.width :
                                this.bottomRightTexture.width,
                            isLeftNoise ? this.bottomLeftTexture.height :
                                this.bottomRightTexture.height
                           );
            bubbleRect = new Rect(
                            0,
                            0,
                            this.mMaxWidth,
                            this.bottomLeftTexture.height
                    );
            this.copyTextureToBubble(isLeftNoise ?
                            this.bottomLeftTexture : this.bottomRightTexture,
                            this.mBubbleTexture,
                            partRect,
                            bubbleRect
                        );

            this.mBubbleTexture.Apply();
        }
    }
    /**
     * 
     * Метод генерации многочастного облака облака
     * 
     **/
    void generateMultipartBubble()
    {
        // Non-level bubbles place the top piece in the highest rows, stack center pieces under it,
        // and put the corner from row 0. Level bubbles reverse this, with the corner in the
        // highest rows and the top piece from row 0.
        Rect bubbleRect = new Rect();
        Rect partRect = new Rect();
        int count = 0;
        // Отрисоыка облачка в моей интерпритации, текст идет прижатый к левой стороне облачка
        // добовляем треугольник
        if (this.isLevelBubble)
        {
            partRect = new Rect(0,
                            0,
                            isLeftNoise ? this.bottomLeftTexture.width :
                                this.bottomRightTexture.width,
                            isLeftNoise ? this.bottomLeftTexture.height :
                                this.bottomRightTexture.height
                           );
            bubbleRect = new Rect(
                            0,
                            this.mMaxHeight - (isLeftNoise ? 
                                this.bottomLeftTexture.height :
                                    this.bottomRightTexture.height),
                            this.mMaxWidth,
                            isLeftNoise ? this.bottomLeftTexture.height :
                                this.bottomRightTexture.height
                    );
            this.copyTextureToBubble(isLeftNoise ?
                            this.bottomLeftTexture : this.bottomRightTexture,
                            this.mBubbleTexture,
                            partRect,
                            bubbleRect
                        );
            
            // добавляем средние части облачка
            count = ((this.mMaxHeight - this.topTexture.height 
                - (isLeftNoise ? this.bottomLeftTexture.height :
                    this.bottomRightTexture.height)) /
                        this.centerTexture.height);
            // count is how many whole center pieces fit between the top and corner pieces. For
            // example, height 300, top 100, corner 50 and center 40 give 150 / 40 = 3. One step
            // more fills the remainder: the pieces start at rows 210, 170, 130 and 90, and the top
            // piece, copied afterwards into rows 0 to 100, covers the overlap.
            for (int step = 1; step <= count + 1; step++)
            {
                partRect = new Rect(0, 0,
                                this.centerTexture.width,
                                this.centerTexture.height
                               );
                bubbleRect = new Rect(
                                0,
                                this.mMaxHeight - (isLeftNoise ?
                                    this.bottomLeftTexture.height
                                    : this.bottomRightTexture.height) - 
                                        (this.centerTexture.height * step),
                                this.mMaxWidth,
                                this.centerTexture.height
                        );
                this.copyTextureToBubble(this.centerTexture,
                                        this.mBubbleTexture,
                                        partRect,
                                        bubbleRect
                                    );
            }
            // добовляем верхушечку облачка
            partRect = new Rect(0, 0, this.topTexture.width, this.topTexture.height);
            bubbleRect = new Rect(
                                0,
                                0,
                                this.mMaxWidth,
                                this.topTexture.height
                            );

            this.copyTextureToBubble(this.topTexture,
                                    this.mBubbleTexture,
                                    partRect,
                                    bubbleRect
                                );

            this.mBubbleTexture.Apply();
        }else
        {
            // копируем верхушечку
            partRect = new Rect(0, 0,
                            this.topTexture.width,
                            this.topTexture.height
                           );
            // The top piece fills the highest rows, from mMaxHeight minus its height up to the
            // texture's edge.
            bubbleRect = new Rect(
                            0,
                            this.mMaxHeight - this.topTexture.height,
                            this.mMaxWidth,
                            this.topTexture.height
                    );
            this.copyTextureToBubble(this.topTexture,
                            this.mBubbleTexture,
                            partRect,
                            bubbleRect
                        );

            //копируем средние части облачка
            count = ((this.mMaxHeight - this.topTexture.height 
                - (isLeftNoise ? this.bottomLeftTexture.height :
                    this.bottomRightTexture.height)) / 
                        this.centerTexture.height);
            // With the same numbers, the center pieces start at rows 160, 120, 80 and 40 below the
            // top piece in rows 200 to 300. The corner piece, copied last into rows 0 to 50,
            // covers the overlap.
            for (int step = 1; step <= count + 1; step++)
            {
                partRect = new Rect(0, 0,
                                this.centerTexture.width,
                                this.centerTexture.height
                               );
                bubbleRect = new Rect(
                                0,
                                this.mMaxHeight - this.topTexture.height -
                                        (this.centerTexture.height * step),
                                this.mMaxWidth,
                                this.centerTexture.height
                        );
                this.copyTextureToBubble(this.centerTexture,
                                        this.mBubbleTexture,
                                        partRect,
                                        bubbleRect
                                    );
            }
            // копируем треугольник облачка
            // определяем на какой из сторон он должен прорисоватся
            partRect = new Rect(0,
                            0,
                            isLeftNoise ? this.bottomLeftTexture.width :
                                this.bottomRightTexture.width,
                            isLeftNoise ? this.bottomLeftTexture.height :
                                this.bottomRightTexture.height
                           );
            bubbleRect = new Rect(
                            0,
                            0,
                            this.mMaxWidth,
                            isLeftNoise ? this.bottomLeftTexture.height :
                                this.bottomRightTexture.height
                    );
            this.copyTextureToBubble(isLeftNoise ?
                            this.bottomLeftTexture : this.bottomRightTexture,
                            this.mBubbleTexture,
                            partRect,
                            bubbleRect
                        );

            this.mBubbleTexture.Apply();
        }
    }

    /**
     * 
     * Копирования частей текстуры для сборки облачка
     * 
     **/
    void copyTextureToBubble(Texture2D source, Texture2D destTex, Rect sourceRect, Rect dest)
    {
        // Both rects are in pixels with a bottom-left origin and are truncated to integers.
        // SetPixels fills the dest block row by row from the colors read out of the source block.
        Color[] colors = source.GetPixels((int)sourceRect.x, (int)sourceRect.y,
                                         (int)sourceRect.width, (int)sourceRect.height);
        destTex.SetPixels((int)dest.x, (int)dest.y,
                          (int)dest.width, (int)dest.height, colors);
    }
}
