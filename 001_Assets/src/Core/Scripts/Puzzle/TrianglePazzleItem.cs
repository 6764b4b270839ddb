/*
 * Implements a draggable, tinted puzzle piece drawn with Unity's immediate-mode GUI. The piece
 * starts in the parts tray and follows the mouse while it is selected. On release it either snaps
 * to the cell grid of the picture zone or jumps back to where it started. The owning
 * TrianglePuzzleBoard must call initWithFigure before the first OnGUI. The board keeps at most one
 * item selected through selectItem and can reject a drop through canDrop, which calls
 * isIntersectRect on each other item. Once the finalized flag is set, the piece is pinned to its
 * solved place and follows the board's diffX slide.
 */
using UnityEngine;

public class TrianglePazzleItem : MonoBehaviour {

    public int index;
    public bool isTouched;
    public PPoint currentPoint = new PPoint(0, 0);

    /// <summary>
    /// Size of one grid cell in pixels before mScale is applied. alignPosition, currentXY and the
    /// isFinalized tolerance all measure in these units.
    /// </summary>
    private const int CELL_WIDTH = 70;
    private const int CELL_HEIGHT = 65;

    private Figure mFigure;
    private TrianglePuzzleBoard mParent;
    private bool mIsSelected;
    /// <summary>
    /// Set only through the isFinalized setter, by the board or by displayHelp. Once it is true,
    /// OnGUI pins the piece to its solved place and no longer drags it.
    /// </summary>
    private bool mIsFinalized;
    private Rect mCurrentRect;
    private Rect mTexSize;
    private Rect mZoneForPicture;
    private Color mColor;

    private bool mDisplayHelp;
    private float mHelpTime;
    /// <summary>
    /// Tray position computed in initWithFigure. breakPosition restores it when a drop is rejected.
    /// </summary>
    private Vector2 mStartPosition;

    private AudioClip mClickAudio;
    private AudioClip mPutAudio;

    /// <summary>
    /// Board scale factor, except that initWithFigure replaces values whose integer part is 2 with
    /// 1.
    /// </summary>
    private float mScale;
    /// <summary>
    /// Fit factor from texture pixels to picture-zone pixels. contains divides by it to get back to
    /// texture pixels.
    /// </summary>
    private float mTexScale;

    /// <summary>
    /// Must run before the first OnGUI, because every other member reads the rects set here. It
    /// scales the figure's rectOnScreen in place by mScale times texScale, so the Figure passed in
    /// is changed and should belong to this item alone.
    /// </summary>
    public void initWithFigure (Figure figure, 
        TrianglePuzzleBoard parent, 
        Rect texSize, 
        float scale, 
        Rect zoneForPicture, 
        Rect zoneForParts,
        float texScale,
        int cellIndex,
        int colorIndex) {
        mScale = scale;
        // Any scale from 2 up to just under 3 truncates to 2 and becomes 1; for example 2.4
        // becomes 1. Values such as 1.5 or 3.2 are kept.
        if ((int)mScale == 2)
        {
            mScale = 1;
        }
        mZoneForPicture = zoneForPicture;
        float totalScale = mScale * texScale;
        mTexScale = texScale;
        mTexSize = texSize;
        mTexSize.width *= totalScale;
        mTexSize.height *= totalScale;
        mFigure = figure;
        // mCurrentRect takes the unscaled position, and its size is scaled by texScale alone. This
        // happens before rectOnScreen is rescaled below.
        mCurrentRect = mFigure.rectOnScreen;
        mCurrentRect.width *= texScale;
        mCurrentRect.height *= texScale;
        mFigure.rectOnScreen.x *= totalScale;
        mFigure.rectOnScreen.y *= totalScale;
        mFigure.rectOnScreen.height *= totalScale;
        mFigure.rectOnScreen.width *= totalScale;
        // Figure coordinates count y from the bottom of the texture. The top edge in GUI space is
        // therefore the texture height minus the figure's top (y + height). The result is offset
        // by the parts zone y and, further down, by the picture zone y.
        mCurrentRect.y = zoneForParts.y + (mTexSize.height - (mFigure.rectOnScreen.y + mFigure.rectOnScreen.height) + mZoneForPicture.y); 
        // In the tray, pieces keep their picture x, shifted right by the parts zone x plus 90
        // scaled pixels.
        mCurrentRect.x = mFigure.rectOnScreen.x + zoneForParts.x + 90 * totalScale;
        // These cell coordinates truncate, whereas currentXY rounds to the nearest cell.
        currentPoint.x = (uint)((mCurrentRect.x - mZoneForPicture.x) / (CELL_WIDTH * mScale));
        currentPoint.y = (uint)((mCurrentRect.y - mZoneForPicture.y) / (CELL_HEIGHT * mScale));
        mStartPosition.x = mCurrentRect.x;
        mStartPosition.y = mCurrentRect.y;
        mParent = parent;
        mColor = Color.white;
        // colorIndex 0 to 11 picks one of twelve fixed tints, and any other value leaves the piece
        // white. Alpha is then set to 0.8 in every case.
        switch (colorIndex)
        {
            case 0:
                {
                    mColor.r = 0.6627451f;
                    mColor.g = 0.79607844f;
                    mColor.b = 0.12941177f;
                    break;
                }
            case 1:
                {
                    mColor.r = 1;
                    mColor.g = 0.09803922f;
                    mColor.b = 0.09803922f;
                    break;
                }
            case 2:
                {
                    mColor.r = 0.40784314f;
                    mColor.g = 0.6039216f;
                    mColor.b = 0.12941177f;
                    break;
                }
            case 3:
                {
                    mColor.r = 0.8039216f;
                    mColor.g = 0.7372549f;
                    mColor.b = 0;
                    break;
                }
            case 4:
                {
                    mColor.r = 1;
                    mColor.g = 0.5176471f;
                    mColor.b = 0;
                    break;
                }
            case 5:
                {
                    mColor.r = 0.09803922f;
                    mColor.g = 0.7490196f;
                    mColor.b = 0.61960787f;
                    break;
                }
            case 6:
                {
                    mColor.r = 0;
                    mColor.g = 0.50980395f;
                    mColor.b = 0.8039216f;
                    break;
                }
            case 7:
                {
                    mColor.r = 0.4745098f;
                    mColor.g = 0.34117648f;
                    mColor.b = 0.90588236f;
                    break;
                }
            case 8:
                {
                    mColor.r = 0.78431374f;
                    mColor.g = 0.2784314f;
                    mColor.b = 0.89411765f;
                    break;
                }
            case 9:
                {
                    mColor.r = 0.94509804f;
                    mColor.g = 0.18039216f;
                    mColor.b = 0.7019608f;
                    break;
                }
            case 10:
                {
                    mColor.r = 0.047058824f;
                    mColor.g = 0.64705884f;
                    mColor.b = 0.05882353f;
                    break;
                }
            case 11:
                {
                    mColor.r = 1;
                    mColor.g = 0.37254903f;
                    mColor.b = 0.09803922f;
                    break;
                }
            default:
                {
                    break;
                }
        }
        mColor.a = 0.8f;
        // Resources.Load returns null for a missing asset, and the as cast then leaves the clip
        // field null.
        mClickAudio = Resources.Load("Core/Sound/g_mg_puzzle_click") as AudioClip;
        mPutAudio = Resources.Load("Core/Sound/g_mg_puzzle_put") as AudioClip;
    }

    /// <summary>
    /// Handles input and drawing for the piece on each GUI event. Unfinalized pieces handle select,
    /// drag and drop from the global mouse state. Finalized pieces are pinned to their solved
    /// place, shifted by the board's diffX. GUI.color is restored at the end so later GUI code
    /// keeps its own tint.
    /// </summary>
    private void OnGUI() {
        // A lower GUI.depth draws on top, so the piece being dragged renders above the others.
        GUI.depth = mIsSelected ? 0 : 1;

        if (mDisplayHelp && !mIsFinalized) {
            Rect rect = mCurrentRect;
            rect.y = (mTexSize.height - (mFigure.rectOnScreen.y + mFigure.rectOnScreen.height)) / mScale + mZoneForPicture.y;
            rect.x = mFigure.rectOnScreen.x / mScale + mZoneForPicture.x + mParent.diffX;
            Color col = GUI.color;
            col.a = 0.7f;
            GUI.color = col;
            col.a = 1f;
            GUI.color = col;
        }

        Color backColor = GUI.color;
        if (!mIsFinalized) {
            mIsFinalized = false;
            GUI.color = mColor;
	        // A press selects the piece only when contains reports a hit. The board then deselects
	        // every other item.
	        if (Input.GetMouseButtonDown(0) && !mIsSelected) {
		        if (contains()) {
			        mParent.selectItem(index);
		        }
	        } else if (Input.GetMouseButton(0) && mIsSelected) {
		        Vector2 input = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
		        // Input.mousePosition counts y from the bottom of the screen, while GUI rects
		        // count from the top, hence the flip. The piece is then centred on the cursor.
		        input.y = Screen.height - input.y;
		        mCurrentRect.x = input.x - mCurrentRect.width/2;
		        mCurrentRect.y = input.y - mCurrentRect.height/2;
	        }
	        // Every unfinalized piece runs this on any mouse release, so all of them snap to the
	        // grid, not only the dragged one. A drop outside the picture zone, or one the board
	        // rejects for overlapping, first sends the piece back to mStartPosition. alignPosition
	        // then snaps whatever position remains.
	        if ( Input.GetMouseButtonUp(0) ) {
		        if ( !isValidPosition() ) {
			        breakPosition();
		        }
                if (mIsSelected && !mParent.canDrop(this.gameObject))
                {
			        breakPosition();
		        }
		        alignPosition();
                if (mIsSelected && SettingsManager.sharedInstance.isSoundOn)
                {
                    audio.PlayOneShot(mPutAudio, 1f);
                }
                mIsSelected = false;
	        }
        } else {
            // A finalized piece can still be selected when no other piece is selected. It is not
            // dragged, because dragging happens only in the unfinalized branch.
            if (Input.GetMouseButtonDown(0) && mParent.canSelect(index)) {
		        if (contains()) {
			        mParent.selectItem(index);
		        }
	        }  else {
	            // Solved position, computed as in initWithFigure but with rectOnScreen divided by
	            // mScale. Adding diffX makes the piece move with the background slide.
	            mCurrentRect.y = (mTexSize.height - (mFigure.rectOnScreen.y + mFigure.rectOnScreen.height)) / mScale + mZoneForPicture.y;
		        mCurrentRect.x = mFigure.rectOnScreen.x / mScale  + mZoneForPicture.x + mParent.diffX;
                mIsSelected = false;
		    }
        }
        
        // Unfinalized pieces first draw the clear texture in the incoming colour as a backing,
        // then draw the figure in their tint. Finalized pieces skip the backing. GUI.color was
        // never set to mColor for them, so they draw untinted.
        if ( mFigure  != null && mFigure.texture && mFigure.clearTexture  ) {
            if (!mIsFinalized)
            {
                GUI.color = backColor;
                GUI.DrawTextureWithTexCoords(getDisplayedRect(), mFigure.clearTexture, mFigure.rectOnTexture);
                GUI.color = mColor;
            }
		    GUI.DrawTextureWithTexCoords(getDisplayedRect(), mFigure.texture, mFigure.rectOnTexture);
	    }
        GUI.color = backColor;
    }

    /// <summary>
    /// The board calls this on every item, passing true only for the chosen index. The click sound
    /// plays only on selection and only when sound is on in the settings.
    /// </summary>
    public void selectItem(bool isSelected) {
	    mIsSelected = isSelected;
        if (mIsSelected && SettingsManager.sharedInstance.isSoundOn)
        {
            audio.PlayOneShot(mClickAudio, 1f);
        }
    }

    /// <summary>
    /// Hit test of the cursor against the displayed rect. Outside the picture zone, any point
    /// inside the rect counts. Inside the zone, the point must land on a texture pixel whose alpha
    /// exceeds 0.5, so clicks on transparent corners of the triangle miss.
    /// </summary>
    public bool contains() {
	    Vector2 input = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
	    input.y = Screen.height - input.y;
        if (getDisplayedRect().Contains(input)) {
            if (!isValidPosition())
            {
                return true;
            }
            // The offset from the rect's top-left has y flipped to count from the bottom, as
            // GetPixel does, and is then divided by mTexScale. The figure's texture origin is
            // added; rectOnTexture is in 0..1 units, so it is multiplied by the texture size.
            // Example: x 0.25 on a 1024-wide texture, offset 50 and mTexScale 0.5 give pixel x 256
            // + 100 = 356.
            Vector2 diff = new Vector2(input.x - getDisplayedRect().x, input.y - getDisplayedRect().y);
            diff.y = getDisplayedRect().height - diff.y;
            Rect maskTexRect;
            maskTexRect = new Rect();
            maskTexRect.x = mFigure.rectOnTexture.x * mFigure.texture.width;
            maskTexRect.y = mFigure.rectOnTexture.y * mFigure.texture.height;

            diff.x = maskTexRect.x + diff.x / mTexScale;
            diff.y = maskTexRect.y + diff.y / mTexScale;
           
            Color colInPixel = mFigure.texture.GetPixel((int)diff.x, (int)diff.y);
            if (colInPixel.a > 0.5f)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// True when the flag is set. It is also true when the piece is unselected and lies less than
    /// one cell (CELL_WIDTH / mScale, CELL_HEIGHT / mScale) from its solved position. With mScale
    /// 1, the offsets must be under 70 and 65. The board's Update polls this value, and the setter
    /// writes only the flag.
    /// </summary>
    public bool isFinalized {
        get {
            return mIsFinalized ? mIsFinalized : 
                    Mathf.Abs(mCurrentRect.x - (mFigure.rectOnScreen.x + mZoneForPicture.x)) < CELL_WIDTH /mScale &&
                    Mathf.Abs(mCurrentRect.y - (mTexSize.height - (mFigure.rectOnScreen.y + mFigure.rectOnScreen.height) + mZoneForPicture.y)) < CELL_HEIGHT /mScale &&
                    !mIsSelected;
        }
        set {
            mIsFinalized = value;
        }
    }

    public bool isSelected {
        get {
            return mIsSelected;
        }
    }
    /// <summary>
    /// Finalizes the piece at once, and the next OnGUI moves it to its solved place.
    /// </summary>
    public void displayHelp() {
	    isFinalized = true;
    }

    /// <summary>
    /// Rounds each coordinate to the nearest cell of the picture zone by adding half a cell before
    /// flooring. Example with mScale 1 and zone x 100: x 210 gives floor((110 + 35) / 70) = 2, so x
    /// becomes 240.
    /// </summary>
    public void alignPosition() {
        int i = Mathf.FloorToInt((mCurrentRect.x - mZoneForPicture.x + CELL_WIDTH * mScale / 2) / (CELL_WIDTH * mScale));
	    mCurrentRect.x = i * (CELL_WIDTH * mScale) + mZoneForPicture.x;
        int j = Mathf.FloorToInt((mCurrentRect.y - mZoneForPicture.y + CELL_HEIGHT * mScale / 2) / (CELL_HEIGHT * mScale));
        mCurrentRect.y = j * (CELL_HEIGHT * mScale) + mZoneForPicture.y;
    }

    /// <summary>
    /// A piece that is outside the picture zone, unselected and unfinalized is shown at half size,
    /// anchored at its top-left corner. contains uses the same rect, so the hit area shrinks with
    /// the piece.
    /// </summary>
    private Rect getDisplayedRect() {
        Rect resultRect = new Rect(mCurrentRect);
        if (!mIsSelected && !isValidPosition() && !mIsFinalized) {
            resultRect.width *= 0.5f;
            resultRect.height *= 0.5f;
        }
	    return resultRect;
    }

    public Rect currentRect {
        get {
            return mCurrentRect;
        }
    }

    // если фигура за пределами области
    private void breakPosition() {
	    // OnGUI calls alignPosition right after this, so the start position is snapped to the grid
	    // too.
	    mCurrentRect.x = mStartPosition.x;
	    mCurrentRect.y = mStartPosition.y;
    }

    /// <summary>
    /// True when the full-size rect sits in the picture zone, with each edge allowed to overhang
    /// its own side by less than 20 pixels. The left and top edges must also start before the
    /// zone's far edge, and the right and bottom edges must end after its near edge.
    /// </summary>
    private bool isValidPosition() {
        bool result = true;
        result = result && (mCurrentRect.x > mZoneForPicture.x - 20
				    && mCurrentRect.x < mZoneForPicture.x + mZoneForPicture.width);
	    result = result && (mCurrentRect.y > mZoneForPicture.y - 20
				    && mCurrentRect.y < mZoneForPicture.y + mZoneForPicture.height);
	    result = result && (mCurrentRect.xMax > mZoneForPicture.x 
				    && mCurrentRect.xMax < mZoneForPicture.x + mZoneForPicture.width + 20 );
	    result = result && (mCurrentRect.yMax > mZoneForPicture.y 
				    && mCurrentRect.yMax < mZoneForPicture.y + mZoneForPicture.height + 20 );

        return result;
    }

    // есть ли взаимное пересечение двух фигур
    public bool isIntersectRect (TrianglePazzleItem item) {
	    // Another item whose rect equals this one in position and size is reported as not
	    // intersecting.
	    Rect itemRect = item.currentRect;
	    bool result = false;

	    if (mCurrentRect.x != itemRect.x || mCurrentRect.y != itemRect.y 
					    || mCurrentRect.width != itemRect.width || mCurrentRect.height != itemRect.height ) {
		    // Coarse test: true if the top-left or bottom-right corner of either rect lies
		    // strictly inside the other. Touching edges do not count.
		    result = result ||  (mCurrentRect.x > itemRect.x 
                            && mCurrentRect.x < itemRect.x + itemRect.width 
                            && mCurrentRect.y > itemRect.y
                            && mCurrentRect.y < itemRect.y + itemRect.height );

		    result = result ||  (mCurrentRect.xMax > itemRect.x 
                            && mCurrentRect.xMax < itemRect.x + itemRect.width 
                            && mCurrentRect.yMax > itemRect.y
                            && mCurrentRect.yMax < itemRect.y + itemRect.height );

		    result = result ||  (itemRect.x > mCurrentRect.x 
                            && itemRect.x < mCurrentRect.x + mCurrentRect.width 
                            && itemRect.y > mCurrentRect.y
                            && itemRect.y < mCurrentRect.y + mCurrentRect.height );

		    result = result ||  (itemRect.xMax  > mCurrentRect.x 
                            && itemRect.xMax < mCurrentRect.x + mCurrentRect.width 
                            && itemRect.yMax  > mCurrentRect.y
                            && itemRect.yMax < mCurrentRect.y + mCurrentRect.height );

            if (result) {
                // With zero offset, validate reports whether the two pieces share a grid cell at
                // their rounded positions. That outcome replaces the coarse result.
                bool isCollide = validate(currentXY(), item.currentXY(), mFigure, item.figure, new Vector2(0,0));
                if (!isCollide) {
                    isCollide &= validate(currentXY(), item.currentXY(), mFigure, item.figure, new Vector2(-1, 0));
                    isCollide &= validate(currentXY(), item.currentXY(), mFigure, item.figure, new Vector2(1, 0));
                    isCollide &= validate(currentXY(), item.currentXY(), mFigure, item.figure, new Vector2(0, -1));
                    isCollide &= validate(currentXY(), item.currentXY(), mFigure, item.figure, new Vector2(0, 1));
                }
                result = isCollide;
		    }
	    } else {
		    result = false;
	    }
	    return result;

    }

    /// <summary>
    /// Turns each grid position into an offset by subtracting the figure's minimum cell, using
    /// mFigure for this side and itemFigure for the other. It then compares every pair of cells,
    /// with the other side shifted by diff. Example: both pieces at (3, 2) with minimum cell (1, 1)
    /// give offset (2, 1), so cell (0, 0) on each side maps to (2, 1) and they collide.
    /// </summary>
    public bool validate(PPoint currentPos, PPoint itemPos, Figure currentFigure, Figure itemFigure, Vector2 diff) {
	    int curX = (int)(currentPos.x - mFigure.minCellX);
	    int curY = (int)(currentPos.y - mFigure.minCellY);

	    int otherX = (int)(itemPos.x - itemFigure.minCellX);
	    int otherY = (int)(itemPos.y - itemFigure.minCellY);
	    bool result = false;
	    
	    foreach (PPoint currPoint in mFigure.cellList) {
		    foreach (PPoint otherPoint in itemFigure.cellList) {
			    int x = (int)(currPoint.x +curX);
			    int y = (int)(currPoint.y + curY);
			    int x1 = (int)(otherPoint.x + otherX + diff.x);
			    int y1 = (int)(otherPoint.y + otherY + diff.y);
			    if (x == x1 && y == y1) {
				    result = true;
			    }
		    }
	    }
	    return result;
    }

    public Figure figure {
        get {
            return mFigure;
        }
    }

    /// <summary>
    /// Nearest grid cell of the rect's top-left corner, rounded the same way as alignPosition.
    /// </summary>
    public PPoint currentXY() {
	    uint y = (uint)((mCurrentRect.y - mZoneForPicture.y + CELL_HEIGHT * mScale / 2) / (CELL_HEIGHT * mScale));
	    uint x = (uint)((mCurrentRect.x - mZoneForPicture.x + CELL_WIDTH * mScale / 2) / (CELL_WIDTH * mScale));
	    return new PPoint(x, y);
    }
}
