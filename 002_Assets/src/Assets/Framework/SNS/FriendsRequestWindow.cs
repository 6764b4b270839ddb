/*
 * Modal pop-up that lists pending Facebook requests two per row, lets the player toggle each
 * sender, and on send replies to the chosen senders and deletes the handled requests. Start scales
 * the design-space rects into screen rects through OnValidate and asks FacebookManager to load
 * requests and friends. OnGUI then draws the window each frame through windowAction, which lays
 * out the rows with drawCell. The scaled m-prefixed rects are shared by every drawing method and
 * Update, and must be computed before the first OnGUI. Update adds touch dragging to the scroll
 * position that the scroll view reads on the next GUI pass.
 */
using UnityEngine;

[System.Serializable]
public class FriendsRequestWindow : ModalBehavior {
    
	/**
	* Variables GUIStyle
	*/
    public GUIStyle askWindowStyle;
    public GUIStyle topLabelStyle;
    public GUIStyle textFieldStyle;
    public GUIStyle labelsStyle;
    /* Boton de cruz para cerrar la ventana */
    public GUIStyle closeButtonStyle;

    public GUIStyle verticalScrollStyle;
    public GUIStyle toggleActiveStyle;
    public GUIStyle toggleInactiveStyle;
    public GUIStyle buttonStyle;
    public GUISkin scollSkin;

    public Texture2D borderTexture;
    public Texture2D cellBGTexture;

    /**
	* Variables Rect
	*/
	/* Dimensiones de la ventana emergente */
    public Rect windowRect;
    public Rect topLabelRect;
    public Rect textFieldRect;
    public Rect closeButtonRect;
    public Rect scrollRect;
    public Rect cellBgRect;
    public Rect cellBorderRect;
    public Rect cellLabelRect;
    public Rect cellButtonRect;
    public Rect btnAllRect;
    public Rect btnSendRect;

    private Rect mWindowRect;
    private Rect mTopLabelRect;
    private Rect mTextFieldRect;
    private Rect mCloseBtnRect;
    private Rect mScrollRect;
    private Rect mCellBgRect;
    private Rect mCellBorderRect;
    private Rect mCellLabelRect;
    private Rect mCellButtonRect;
    private Rect mBtnAllRect;
	private Rect mBtnSendRect;

	/**
	* Variables string
	*/
	private string mTopText;
    private string mFindText= string.Empty;

	/**
	* Variables Vector2
	*/
	private Vector2 mScrollPosition= Vector2.zero;
    private Rect mScrollSize;

	private Vector2 mPrevInputPosition= Vector2.zero;

	/**
	* Variables extras
	*/
	/* Informacion para generar sprites  */
    public UITextureParts parts;
    private GUIStyle mWindowStyle;

    /*
    * Funcion que se usa cuando se activa la ventana
    *
    * @return Nada
    */
	public override void Start(){
		// OnValidate must run first so the scaled rects and title text exist before drawing; the
		// two manager calls then fill the request and friend lists that windowAction reads every
		// frame.
		OnValidate();
        FacebookManager.sharedInstance.readRequest();
        FacebookManager.sharedInstance.rescanFriends();
	}

    /*
    * Funcion que convierte la resolucion de los Rect a resolucion de movil, los
    * Rect que se usan en la ventana
    *
    * @return Nada
    */
    public override void OnValidate(){
        // Convertir los Rect
        mWindowRect = ScreenController.convertRect(windowRect);
        // Centres the window on screen: a 600-wide window on a 1280-wide screen gets x = 640 - 300
        // = 340.
        mWindowRect.x= Screen.width / 2 - mWindowRect.width / 2;
        mWindowRect.y = Screen.height / 2 - mWindowRect.height / 2;

        mTopLabelRect = ScreenController.convertRect(topLabelRect);
        // Child rects are relative to the window, so they are centred on the window width, not the
        // screen width.
        mTopLabelRect.x= mWindowRect.width / 2 - mTopLabelRect.width / 2;

        mTextFieldRect = ScreenController.convertRect(textFieldRect);
        mTextFieldRect.x = mWindowRect.width / 2 - mTextFieldRect.width / 2;

        mCloseBtnRect = ScreenController.convertRect(closeButtonRect);
        // The configured x is read as a distance from the window's right edge: a 600-wide window
        // with x 60 gives 540.
        mCloseBtnRect.x= mWindowRect.width - mCloseBtnRect.x;

        mCellBgRect = ScreenController.convertRect(cellBgRect);
        mCellBorderRect = ScreenController.convertRect(cellBorderRect);
        mScrollRect = ScreenController.convertRect(scrollRect);
        mScrollRect.x = mWindowRect.width/2 - mScrollRect.width / 2;

        mBtnAllRect = ScreenController.convertRect(btnAllRect);
        // Places the two buttons symmetrically: with a 600-wide window and 100-wide buttons,
        // select-all spans 150-250 and send spans 350-450, leaving one button width free around
        // the centre.
        mBtnAllRect.x = mWindowRect.width / 2 -mBtnAllRect.width*1.5f;

        mBtnSendRect = ScreenController.convertRect(btnSendRect);
		mBtnSendRect.x = mWindowRect.width / 2 + mBtnSendRect.width * 0.5f;

		mCellLabelRect = ScreenController.convertRect(cellLabelRect);
		mCellButtonRect = ScreenController.convertRect(cellButtonRect);

        // Recomputing the layout also returns the list to the top.
        mScrollPosition= new Vector2(0, 0);
        mTopText = LocalizationText.GetText("fbFriendsRequestLabelText");

        // The content is 20 design units narrower than the view, leaving room for the vertical
        // scrollbar; its height is replaced every frame in windowAction.
        mScrollSize = new Rect(0, 0, mScrollRect.width - ScreenController.convertWidth(20), mScrollRect.width);

        //Coloca el estilo si corren la aplicacion
        if (Application.isPlaying && gameObject.active) StartCoroutine("loadTexture");
    }

    /*
    * Funcion que coloca los background usados en la ventana.
    * 
    *
    * @return Nada
    */
    public override void loadTexture() {
        // GUIStyle is a reference type, so this shares the object and the generated background is
        // also set on askWindowStyle.
        mWindowStyle = askWindowStyle;
        // The texture is built from the design-space window rect enlarged by 1.5, not from the
        // scaled mWindowRect.
        mWindowStyle.normal.background = UITextureCreator.generateTexture(new Rect(windowRect.x, windowRect.y, windowRect.width * 1.5f, windowRect.height * 1.5f), parts);
        mWindowStyle.active.background = mWindowStyle.normal.background;
    }

    /*
    * Funcion principal de la ventana emergente.No se debe modificar
    *
    * @return nada
    */
    public override void OnGUI() {
        base.OnGUI();

        GUI.skin.window.fontSize = ScreenController.convertFontSize(23);
        // ModalWindow returns the window rect, so it is stored back to keep the window's position
        // between frames.
        mWindowRect = GUI.ModalWindow(0, mWindowRect, windowAction, " ", mWindowStyle);
    }

    /*
    * Funcion que crea la ventana emergente imitando a signIn window
    *
    * @return nada
    */
    public override void windowAction(int windowID) {
        GUI.Label(mTopLabelRect, mTopText, topLabelStyle);
        // Closing destroys the whole GameObject without sending or deleting anything.
        if (GUI.Button(mCloseBtnRect, string.Empty, closeButtonStyle)) { Destroy(gameObject);}

        // The scroll skin applies only to the scroll view; the previous skin is restored before
        // the bottom buttons are drawn.
        GUISkin tmpSkin = GUI.skin;
        GUI.skin = scollSkin;

		System.Collections.Generic.List<FacebookRequest> tmpList = FacebookManager.sharedInstance.getRequestList();
		System.Collections.Generic.List<FacebookFriend> tmpFriendList = FacebookManager.sharedInstance.getFriendList();

        // Content height is one cell height per row of two requests: 5 requests with 80-high cells
        // give ceil(2.5) = 3 rows, so 240.
        mScrollSize.height = mCellBgRect.height * Mathf.Ceil((float)tmpList.Count/2f);

		mScrollPosition = GUI.BeginScrollView(mScrollRect, mScrollPosition, mScrollSize);
		int n = 0;
		int length = tmpList.Count;
        // Each pass handles requests i and i+1 and bumps i a second time in the body, so n counts
        // rows; with an odd count the last row gets null as its second friend and shows one cell.
        for (int i = 0; i < length; i++) {
            if (i<length)
            drawCell(FacebookManager.sharedInstance.getFriendFromID(tmpList[i].fromID), (i + 1 >=length) ? null : FacebookManager.sharedInstance.getFriendFromID(tmpList[i + 1].fromID), n);
            i++;
            n++;
		}
		GUI.EndScrollView();

		GUI.skin = tmpSkin;

		if (GUI.Button(mBtnAllRect, LocalizationText.GetText("selectAllBtnLabel"), buttonStyle)) {
			// Select all marks the requests themselves, not the FacebookFriend toggles shown in
			// the cells; the send handler accepts either flag.
			foreach (FacebookRequest friend in tmpList) {
                friend.isSelected =true;
			}
		}

		if (GUI.Button(mBtnSendRect, LocalizationText.GetText("sendBtnLabel"), buttonStyle)) {
			var tmpFrindsSelected = new System.Collections.Generic.List<string>();
            var tmpRequestToDelete = new System.Collections.Generic.List<string>();
			foreach (FacebookRequest friend in tmpList) {
				FacebookFriend fbFriend = FacebookManager.sharedInstance.getFriendFromID(friend.fromID);
				// A request counts as chosen if select all marked it or its sender's cell toggle
				// is on; when no friend record is found, only the request's own flag counts.
				if (friend.isSelected || (fbFriend != null && fbFriend.IsSelected)) {
                    tmpRequestToDelete.Add(friend.ID);
					tmpFrindsSelected.Add(friend.fromID);
					friend.toDelete = true;
                    Debug.Log("************** ADD TO DELETE REQ ID"+ friend.ID);
				}
			}

			// One reply goes to all chosen sender IDs, then the handled request IDs are deleted
			// and the window closes.
			FacebookManager.sharedInstance.sendRequest(LocalizationText.GetText("fbSendText"), tmpFrindsSelected, FacebookManager.TAKE_IDOL);
            FacebookManager.sharedInstance.deleteFinishedRequest(tmpRequestToDelete);
			Destroy(gameObject);
		}
    }

    /// <summary>
    /// Draws one row at y = index * cell height; the first friend sits at the cell's own x and the
    /// second is shifted right by one cell width. Portrait, border, label and toggle rects are the
    /// configured cell rects offset by that row and column. A null friend leaves its half of the
    /// row empty. Each toggle flips IsSelected on the friend record, and its style shows the
    /// current state.
    /// </summary>
    public override void drawCell(FacebookFriend firstFriend, FacebookFriend secondFriend, int index) {
        Rect localTransalte = mCellBgRect;
        localTransalte.y= index * localTransalte.height;
        if (firstFriend!=null) {
            GUI.DrawTexture(localTransalte, cellBGTexture);
            // The portrait is drawn only once loaded; the border frame is drawn over the same rect
            // either way.
            if (firstFriend.Image != null) GUI.DrawTexture(new Rect(mCellBorderRect.x, mCellBorderRect.y + localTransalte.y, mCellBorderRect.width, mCellBorderRect.height), firstFriend.Image);
            GUI.DrawTexture(new Rect(mCellBorderRect.x, mCellBorderRect.y + localTransalte.y, mCellBorderRect.width, mCellBorderRect.height), borderTexture);


            GUI.Label(new Rect(mCellLabelRect.x, mCellLabelRect.y + localTransalte.y, mCellLabelRect.width, mCellLabelRect.height), firstFriend.Name, labelsStyle);

            if (GUI.Button(new Rect(mCellButtonRect.x, mCellButtonRect.y + localTransalte.y, mCellButtonRect.width, mCellButtonRect.height),
                string.Empty, !firstFriend.IsSelected ? toggleInactiveStyle : toggleActiveStyle)) firstFriend.IsSelected = !firstFriend.IsSelected;
        }
        if (secondFriend != null) {
            localTransalte.x = localTransalte.width;
            GUI.DrawTexture(localTransalte, cellBGTexture);
            if (secondFriend.Image != null) GUI.DrawTexture(new Rect(mCellBorderRect.x + localTransalte.x, mCellBorderRect.y + localTransalte.y, mCellBorderRect.width, mCellBorderRect.height), secondFriend.Image);
            GUI.DrawTexture(new Rect(mCellBorderRect.x + localTransalte.x, mCellBorderRect.y + localTransalte.y, mCellBorderRect.width, mCellBorderRect.height), borderTexture);
            GUI.Label(new Rect(mCellLabelRect.x +localTransalte.x, mCellLabelRect.y + localTransalte.y, mCellLabelRect.width, mCellLabelRect.height), secondFriend.Name, labelsStyle);
            if (GUI.Button(new Rect(mCellButtonRect.x + localTransalte.x, mCellButtonRect.y + localTransalte.y, mCellButtonRect.width, mCellButtonRect.height),
                string.Empty, !secondFriend.IsSelected ? toggleInactiveStyle : toggleActiveStyle)) secondFriend.IsSelected = !secondFriend.IsSelected;
        }
    }

    /// <summary>
    /// Lets a one-finger drag move the list by changing the scroll position directly.
    /// </summary>
    private void Update() {
        Rect scrollArea = mScrollRect;
        // mScrollRect is relative to the window, so the window position is added to get screen
        // coordinates for the hit test.
        scrollArea.x = scrollArea.x + mWindowRect.x;
        scrollArea.y = scrollArea.y + mWindowRect.y;
        if (Input.touchCount > 0) {
            var t = Input.touches[0];
            // Touch positions have their origin at the bottom-left while GUI rects use the
            // top-left, so y is flipped before the test.
            if (t.phase == TouchPhase.Moved && scrollArea.Contains(new Vector2(t.position.x, Screen.height - t.position.y))) {
                // Adding the drag delta means dragging up (positive delta y) moves further down
                // the list; BeginScrollView picks the value up on the next GUI pass.
                mScrollPosition.y = mScrollPosition.y + t.deltaPosition.y;
            }
        }
    }
}
