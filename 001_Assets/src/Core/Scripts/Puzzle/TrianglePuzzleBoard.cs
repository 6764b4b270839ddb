/*
 * Sets up and runs one puzzle round. Start scales the design-space layout rects to the screen and
 * builds random index and colour orders. load then reads the JSON metadata and textures named by
 * puzzlePath and creates one TrianglePazzleItem child per figure. While pieces are dragged, they
 * call back into selectItem, canSelect and canDrop. Update polls their isFinalized until all
 * agree, then locks them and slides the finished picture through diffX, which the pieces and the
 * border read.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class TrianglePuzzleBoard : MonoBehaviour {

    public GameObject parent;
    public string puzzlePath;
    public bool isGameComplete;
    public Rect zoneForPicture;
    public Rect zoneForImageBG;
    public Rect zoneForParts;
    public Texture2D finishTexture;
    public Texture2D partsTexture;
    public Rect buttonBuyRect;
    public GUIStyle buttonBuyStyle;
    public Rect textLabelRect;
    public GUIStyle labelStyle;
    public Rect readButtonRect;
    public GUIStyle readButtonStyle;
    public Texture2D moneyIconTexture;
    public Rect moneyIconRect;

    private Rect mButtonBuyRect;
    private Rect mReadButtonRect;
    private Rect mCloseButtonRect;
    private bool mGameFinished;
    private Rect mMoneyIconRect;
    private int mSelectedItem;
    private Rect mZoneForPicture;
    private Rect mZoneForParts;
    private Rect mPictureRect;
    private Rect mPartsRect;
    private Rect mImageBGRect;
    private float mScaleFactor;
    private string mReadText;
    private string mBuyText;

    /// <summary>
    /// Stays true until every piece is finalized. Update then switches from polling to the slide
    /// animation.
    /// </summary>
    private bool mNeedToScan = true;
    private bool mImageMoved;
    private float mTime;
    private float mPrevVal;
    /// <summary>
    /// Horizontal offset added to the background, border and finalized pieces during the slide. It
    /// stays 0 until the puzzle is complete.
    /// </summary>
    public float diffX;

    private List<GameObject> mChildren = new List<GameObject>();

    private List<int> mIndexList = new List<int>();
    private List<int> mColorList = new List<int>();

    private void Start() {
        // Uniform fit scale: the smaller of the two axis ratios, so the layout keeps its aspect
        // ratio.
        float widthScale = Screen.width * 1f / ScreenController.DESIGN_WIDTH;
        float heightScale = Screen.height * 1f / ScreenController.DESIGN_HEIGHT;
        mScaleFactor = Mathf.Min(widthScale, heightScale);
        mZoneForPicture = zoneForPicture;
        mZoneForParts = zoneForParts;

        mZoneForPicture.x *= mScaleFactor;
        mZoneForPicture.y *= mScaleFactor;
        mZoneForPicture.width *= mScaleFactor;
        mZoneForPicture.height *= mScaleFactor;
        // Design x is a distance left of the screen centre. Example: a scaled x of 200 on a
        // 1024-wide screen gives 512 - 200 = 312.
        mZoneForPicture.x = Screen.width/2f - mZoneForPicture.x;

        mZoneForParts.x *= mScaleFactor;
        mZoneForParts.y *= mScaleFactor;
        mZoneForParts.width *= mScaleFactor;
        mZoneForParts.height *= mScaleFactor;
        mZoneForParts.x = Screen.width/2f - mZoneForParts.x;

        mImageBGRect = zoneForImageBG;
        mImageBGRect.x *= mScaleFactor;
        mImageBGRect.y *= mScaleFactor;
        mImageBGRect.width *= mScaleFactor;
        mImageBGRect.height *= mScaleFactor;
        mImageBGRect.x = Screen.width/2f - mImageBGRect.x;

        mPartsRect = mZoneForParts;

        mButtonBuyRect = buttonBuyRect;
        mButtonBuyRect.x *= mScaleFactor;
        mButtonBuyRect.y *= mScaleFactor;
        mButtonBuyRect.width *= mScaleFactor;
        mButtonBuyRect.height *= mScaleFactor;
        mButtonBuyRect.x = Screen.width / 2f - mButtonBuyRect.x;

        mMoneyIconRect = moneyIconRect;
        mMoneyIconRect.x *= mScaleFactor;
        mMoneyIconRect.y *= mScaleFactor;
        mMoneyIconRect.width *= mScaleFactor;
        mMoneyIconRect.height *= mScaleFactor;
        // The money icon's rect is relative to the buy button.
        mMoneyIconRect.x += mButtonBuyRect.x;
        mMoneyIconRect.y += mButtonBuyRect.y;

        mReadButtonRect = readButtonRect;
        mReadButtonRect.x *= mScaleFactor;
        mReadButtonRect.y *= mScaleFactor;
        mReadButtonRect.width *= mScaleFactor;
        mReadButtonRect.height *= mScaleFactor;
        // The read button is centred horizontally, and its design x is ignored.
        mReadButtonRect.x = Screen.width/2f - mReadButtonRect.width / 2;

        mReadText = LocalizationText.GetText("ReadButtonText");
        mBuyText = "Подсказка " + 50;

        // Both lists must be filled before load, which indexes them once per figure.
        initIndexList();
        initColorList();

        load();
        // Needs a TrianglePuzzleBorder on the same GameObject, which draws around the background
        // rect.
        GetComponent<TrianglePuzzleBorder>().scaledRect = mImageBGRect;
    }

    private void load() {
        // Metadata and main texture share puzzlePath, and the backing texture adds the suffix
        // _clear. If the metadata is missing or unparsable, this logs and returns with no pieces,
        // and Update then treats the puzzle as complete.
        TextAsset metadata = Resources.Load<TextAsset>(puzzlePath);
        if (metadata == null)
        {
            Debug.Log("Metadata is null");
            return;
        }

        Hashtable hashtable = MiniJsonExtensions.hashtableFromJson(metadata.text);
        if (hashtable == null)
        {
            Debug.Log("Hashtable is null");
            return;
        }

        int count = Convert.ToInt32(hashtable["Count"]);

        ArrayList metadataString = hashtable["Metadata"] as ArrayList;

        Rect textureRect = new Rect(0, 0, Convert.ToInt32(hashtable["Texture.w"]), Convert.ToInt32(hashtable["Texture.h"]));

        Texture2D texture = Resources.Load<Texture2D>(puzzlePath);

        Texture2D alphaTexture = Resources.Load<Texture2D>(puzzlePath + "_clear");

        // Fits the texture into the picture zone using the smaller axis ratio, so the whole
        // picture fits.
        float scale = Mathf.Min(mZoneForPicture.width * 1f / textureRect.width, mZoneForPicture.height * 1f / textureRect.height);

        // Count must not exceed 15 or 11, the sizes of mIndexList and mColorList, because both
        // lists are indexed by i.
        for (int i = 0; i < count; i++)
        {
            Figure figure = new Figure();

            figure.loadFromString(metadataString[i] as string, (int)textureRect.width, (int)textureRect.height);

            figure.texture = texture;
            figure.clearTexture = alphaTexture;

            GameObject item = new GameObject();
            item.transform.parent = gameObject.transform;
            item.AddComponent(typeof(TrianglePazzleItem));
            // index is set, and the AudioSource added, only after this call. The item reads
            // neither until its first OnGUI or selection.
            item.GetComponent<TrianglePazzleItem>().initWithFigure(figure, this, textureRect, mScaleFactor, mZoneForPicture, mZoneForParts, scale, mIndexList[i], mColorList[i]);
            item.GetComponent<TrianglePazzleItem>().index = i;
            item.AddComponent(typeof(AudioSource));
            appendChild(item);
        }
    }

    public void appendChild(GameObject item) {
        if (!mChildren.Contains(item)) {
            mChildren.Add(item);
        }
    }

    /// <summary>
    /// Each child learns whether it is the chosen one, so at most one stays selected. Indexes are
    /// unique because load assigns 0 to Count-1.
    /// </summary>
    public void selectItem(int index) 
    {
        mSelectedItem = index;

        foreach (GameObject child in mChildren) {
            child.GetComponent<TrianglePazzleItem>().selectItem(child.GetComponent<TrianglePazzleItem>().index == mSelectedItem);
        }
    }

    /// <summary>
    /// True when no item other than index is selected.
    /// </summary>
    public bool canSelect(int index) 
    {
        bool result = true;

        foreach (GameObject child in mChildren) {
            if (child.GetComponent<TrianglePazzleItem>().index != index)
            {
                result = result && !child.GetComponent<TrianglePazzleItem>().isSelected;
            }
        }

        return result;
    }

    /// <summary>
    /// Until completion, this polls every child's isFinalized each frame; with no children the
    /// result stays true. When all are finalized, it records completion and sets each child's flag
    /// so the pieces pin in place. After that, mTime grows by frame time, clamped by Lerp to 0..1.
    /// Over about one second diffX reaches the offset that centres the background, and mImageMoved
    /// stays true while t is below 0.9.
    /// </summary>
    public void Update() 
    {
        if (mNeedToScan)
        {
            bool result = true;

            foreach (GameObject child in mChildren) 
            {
                if (!child.GetComponent<TrianglePazzleItem>().isFinalized) 
                {
                    result = false;
                }
            }

            isGameComplete = result;

            if (result)
            {
                mNeedToScan = false;
                mGameFinished = true;
            }

            if (mGameFinished)
            {
                foreach (GameObject child in mChildren)
                {
                    child.GetComponent<TrianglePazzleItem>().isFinalized = true;
                }
            }
        }
        else 
        {
            mTime += Time.deltaTime;
            float t = Mathf.Lerp(0, 1, mTime);

            // Screen.width / 2 is integer division. Example: width 1024, background x 100 and
            // width 600 give 512 - 300 - 100 = 112 at t = 1.
            diffX = t * (Screen.width / 2 - mImageBGRect.width / 2 - mImageBGRect.x);

            mImageMoved = t < 0.9;

            mPrevVal = Time.realtimeSinceStartup;

            GetComponent<TrianglePuzzleBorder>().scaledRect = new Rect(mImageBGRect.x + diffX, mImageBGRect.y, mImageBGRect.width, mImageBGRect.height);
        }
    }

    /// <summary>
    /// Draws at GUI depth 2, behind the pieces and the border. Before completion, it shows the tray
    /// and the hint button, which is enabled only when the player has 50 money. After the slide
    /// passes 0.9, the read button broadcasts finishGame.
    /// </summary>
    public void Redraw() 
    {
        GUI.depth = 2;

        GUI.DrawTexture(new Rect(mImageBGRect.x + diffX, mImageBGRect.y, mImageBGRect.width, mImageBGRect.height), finishTexture);

        if (!mGameFinished && !mImageMoved)
        {
            GUI.DrawTexture(mPartsRect, partsTexture);
        }

        GUI.skin.window.fontSize = (int)(mScaleFactor * 23);

        if (!mGameFinished)
        {
            GUI.enabled = StatisticManager.sharedInstance.haveMoney(50);

            if (GUI.Button(mButtonBuyRect, mBuyText, buttonBuyStyle))
            {
                displayHelp();
            }

            GUI.DrawTexture(mMoneyIconRect, moneyIconTexture);

            GUI.enabled = true;
        }

        if (mGameFinished && !mImageMoved)
        {
            if (GUI.Button(mReadButtonRect, mReadText, readButtonStyle))
            {
                parent.BroadcastMessage("finishGame", SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    /// <summary>
    /// Charges 50, then retries random indexes until it hits a piece that is not finalized, and
    /// finalizes that piece. It relies on such a piece existing.
    /// </summary>
    private void displayHelp() 
    {
        if (StatisticManager.sharedInstance.haveMoney(50)) 
        {
            StatisticManager.sharedInstance.decreaseMoney(50);

            bool result = false;

            while (!result) 
            {
               int index = UnityEngine.Random.Range(0, mChildren.Count);

               if (!mChildren[index].GetComponent<TrianglePazzleItem>().isFinalized) 
               {
                   mChildren[index].GetComponent<TrianglePazzleItem>().displayHelp();
                   result = true;
               }
            }
        }
    }

    /// <summary>
    /// False when any other child reports an intersection with the given item through
    /// isIntersectRect.
    /// </summary>
    public bool canDrop(GameObject item)
    {
        bool result = true;

        foreach (GameObject child in mChildren) 
        {
            if(child != item)
            {
                result = result && !child.GetComponent<TrianglePazzleItem>().isIntersectRect(item.GetComponent<TrianglePazzleItem>());
            }
        }

        return result;
    }

    private void initIndexList()
    {
        for (int i = 0; i < 15; i++)
        {
            // Range's int upper bound is exclusive, so values run from 0 to 15. Redrawing until an
            // unused value comes up yields 15 distinct values.
            int index = UnityEngine.Random.Range(0, 16);
            while (mIndexList.Contains(index))
            {
                index = UnityEngine.Random.Range(0, 16);
            }
            mIndexList.Add(index);
        }
    }

    private void initColorList()
    {
        for (int i = 0; i < 11; i++)
        {
            // The same approach with 11 draws from 0 to 10 yields a shuffled order of all 11
            // values.
            int index = UnityEngine.Random.Range(0, 11);
            while (mColorList.Contains(index))
            {
                index = UnityEngine.Random.Range(0, 11);
            }
            mColorList.Add(index);
        }
    }
}
