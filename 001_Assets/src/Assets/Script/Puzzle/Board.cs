/*
 * Runs a jigsaw puzzle drawn with Unity's immediate-mode GUI. Board loads an episode's JSON
 * metadata and two texture atlases from Resources, then wraps each Piece in its own single-piece
 * Group. StartGame scatters the pieces in a coroutine. After that, each OnUpdate pass draws groups
 * in depth order and turns mouse input into pick, drag and drop. Initialize must succeed before
 * StartGame does anything. A Group moves and layers its pieces together, using its first piece as
 * the anchor for Position and Depth, and Clamp keeps the group inside BoardBound.
 */
using System.Collections;
using System.Linq;

using System.IO;
using System.Collections.Generic;

using UnityEngine;

namespace JigsawPuzzle
{

    public class Board : MonoBehaviour
    {

        /// <summary>
        /// Equal to int.MaxValue. A picked-up group gets this depth so it sorts last, which means
        /// drawShapes draws it on top and a new click picks it first.
        /// </summary>
        private const int maxDepth = 2147483647;
        private const float scatterPause = 0.1f;
        private const float completePause = 1f;
        /// <summary>
        /// Total scatter time, spread evenly over all pieces. For example, a 10x6 grid waits
        /// 0.5/60, about 0.0083 s, before each piece moves.
        /// </summary>
        private const float scatterSpeed = 0.5f;
        /// <summary>
        /// Reference resolution. Start divides the real screen size by it, so a 1920x1080 screen
        /// gives a ScreenScaleFactor of (1.875, 1.40625).
        /// </summary>
        private const int defaultScreenWidth = 1024;
        private const int defaultScreenHeight = 768;

        public string Name = string.Empty;

        public Texture2D Source;
        public int MaxSourceWidth = 1290;
        public int MaxSourceHeight = 810;

        /// <summary>
        /// Overwritten by loadMetaData. The values that matter at runtime are the ones from the
        /// metadata file.
        /// </summary>
        public int NumColumns = 10;
        public int NumRows = 6;
        public int OutlineWidth = 3;
        public float ConnectError = 0.25f;

        /// <summary>
        /// Both rects are in reference-resolution pixels. PuzzleBound is where the assembled image
        /// sits, and BoardBound is the larger area that Clamp keeps groups inside.
        /// </summary>
        public Rect PuzzleBound = new Rect(37f, 152f, 645f, 405f);
        public Rect BoardBound = new Rect(32f,146f,958f,412f);

        /// <summary>
        /// If these are assigned in the inspector, loadAtlas and loadMetaData skip the Resources
        /// lookup and use them as they are.
        /// </summary>
        [SerializeField] private Texture2D atlasNormal;
        [SerializeField] private Texture2D atlasFlash;
        [SerializeField] private TextAsset metaData;

        [SerializeField] private Color backgroundColor = new Color(0.266f, 0.114f, 0.063f);

        /// <summary>
        /// Non-null only while a drag is in progress. onControl uses null versus non-null to tell a
        /// new mouse-down apart from continued dragging.
        /// </summary>
        private Group selectedGroup;

        private bool isGameStarted;
        private bool isInitialized;

        /// <summary>
        /// Both are captured at mouse-down. Each drag frame computes the position from them, so
        /// small errors do not pile up frame after frame.
        /// </summary>
        private Vector2 startShapePosition = Vector2.zero;
        private Vector2 startDragPosition = Vector2.zero;

        /// <summary>
        /// Recomputed on every OnUpdate. getPuzzleBoxRect returns the latest value, which is an
        /// empty rect before the first call.
        /// </summary>
        private Rect puzzleBoxRect;

        public Vector2 ScreenScaleFactor { get; private set; }
        /// <summary>
        /// Maps source-image pixels to reference pixels. For example, a width of 645 over a
        /// SourceWidth of 1290 gives 0.5. SourceWidth is zero until metadata loads.
        /// </summary>
        public Vector2 ImageScaleFactor { get { return new Vector2(PuzzleBound.width / SourceWidth, PuzzleBound.height / SourceHeight); } }
        public Vector2 ScaleFactor { get { return new Vector2((ImageScaleFactor.x * ScreenScaleFactor.x), ImageScaleFactor.y * ScreenScaleFactor.y); } }
        /// <summary>
        /// Uses the smaller screen factor on both axes so pieces keep their aspect ratio. At
        /// 1920x1080 that is 1.40625, so an image factor of 0.5 becomes about 0.703.
        /// </summary>
        public Vector2 ScaleFactorNormalized { get { var sf = Mathf.Min(ScreenScaleFactor.x, ScreenScaleFactor.y); return new Vector2((ImageScaleFactor.x * sf), ImageScaleFactor.y * sf); } }

        public int SourceWidth { get; private set; }
        public int SourceHeight { get; private set; }

        public int PieceWidth { get; private set; }
        public int PieceHeight { get; private set; }

        public int LastColPieceWidth { get; private set; }
        public int LastRowPieceHeight { get; private set; }

        /// <summary>
        /// The offset scales each axis separately, while piece sizes use the uniform factor,
        /// matching how OnUpdate builds puzzleBoxRect.
        /// </summary>
        public int X { get { return (int)(PuzzleBound.x * ScreenScaleFactor.x); } }
        public int Y { get { return (int)(PuzzleBound.y * ScreenScaleFactor.y); } }

        public int ActualPieceWidth { get { return (int)(PieceWidth * ScaleFactorNormalized.x); } }
        public int ActualPieceHeight { get { return (int)(PieceHeight * ScaleFactorNormalized.y); } }

        public int ActualLastColPieceWidth { get { return (int)(LastColPieceWidth * ScaleFactorNormalized.x); } }
        public int ActualLastRowPieceHeight { get { return (int)(LastRowPieceHeight * ScaleFactorNormalized.y); } }

        public List<Piece> Pieces { get; private set; }
        public List<Group> Groups { get; private set; }

        private void Start()
        {
            // Computed once when the component starts, and every later size and position
            // calculation uses this value.
            ScreenScaleFactor = new Vector2(Screen.width / (float)defaultScreenWidth, Screen.height / (float)defaultScreenHeight);
        }

        public void Initialize(int episode)
        {
            // Cleared first so a failed load leaves the board inactive. OnUpdate then draws only
            // the empty box, and StartGame returns at once.
            isInitialized = false;

            // Gives the Resources folder, for example Core/Puzzles/episode_3/meta for episode 3.
            // loadMetaData then replaces Name with the value stored in the JSON.
            Name = string.Format("episode_{0}", episode);

            if (!loadPuzzle())
                return; // ERROR

            isInitialized = true;
        }

        public void StartGame()
        {
            if (!isInitialized)
                return;

            // isGameStarted turns true only when the coroutine ends, so input is ignored while
            // pieces are still flying out.
            StartCoroutine(doScatter());
        }

        public void OnUpdate()
        {
            // These GUI colors are global state, so they are saved here and restored below to
            // leave any later GUI drawing unaffected.
            var oldColor = GUI.color;
            var oldBGColor = GUI.backgroundColor;
            var oldContentColor = GUI.contentColor;
            GUI.backgroundColor = Color.white;
            GUI.color = Color.white;
            GUI.contentColor = backgroundColor;

            var sf = Mathf.Min(ScreenScaleFactor.x, ScreenScaleFactor.y);
            // The box position scales each axis separately, but its size uses the smaller factor
            // so the box keeps the image's aspect ratio.
            puzzleBoxRect = new Rect(PuzzleBound.x * ScreenScaleFactor.x, PuzzleBound.y * ScreenScaleFactor.y, PuzzleBound.width * sf, PuzzleBound.height * sf);
            GUI.Box(puzzleBoxRect, string.Empty);
            GUI.contentColor = oldContentColor;

            // Drawing happens before onControl, so a move made in this pass shows up in the next
            // one.
            if (isInitialized)
                drawShapes();

            GUI.color = oldColor;
            GUI.backgroundColor = oldBGColor;
            GUI.contentColor = oldContentColor;

            if (isGameStarted)
                onControl();
        }

        public Rect getPuzzleBoxRect()
        {
            return puzzleBoxRect;
        }

        private void drawShapes()
        {
            // Sorted ascending and drawn in that order, so higher depths land on top. A group's
            // depth is its first piece's depth.
            var shapes = Groups.OrderBy(item => item.Depth).ToList();
            foreach (var group in shapes)
            {
                foreach (var piece in group.Pieces)
                {
                    GUI.color = Color.white;
                    GUI.DrawTextureWithTexCoords(piece.CurrentRect, atlasNormal, piece.AtlasNormalRect);

                    if (piece.Flashing)
                    {
                        // The overlay's alpha follows a sine over FlashTime, peaking at 0.25 s and
                        // returning to zero at 0.5 s. The flash stops once FlashTime passes 1.
                        GUI.color = new Color(1f, 1f, 1f, Mathf.Sin(piece.FlashTime * 2f * Mathf.PI));
                        GUI.DrawTextureWithTexCoords(piece.CurrentRect, atlasFlash, piece.AtlasFlashRect);
                        piece.FlashTime += Time.deltaTime;
                        if (piece.FlashTime > 1)
                        {
                            piece.Flashing = false;
                            piece.FlashTime = 0;
                        }
                    }
                }
            }
        }

        public Piece GetPiece(int id)
        {
            // Linear search that returns null when no piece has the id. loadMetaData relies on
            // that null to create the piece.
            return Pieces.FirstOrDefault(item => item.ID == id);
        }

        private void onControl()
        {
            // Mouse input is ignored while a modal GUI window is open.
            if (GUIUtility.hasModalWindow)
                return;

            if (Input.GetMouseButton(0))
            {
                if (selectedGroup == null) // EVENT MOUSE DOWN
                {
                    // Pieces already in place cannot be picked up. Among the rest under the
                    // cursor, the one with the highest depth wins, and its whole group is
                    // selected.
                    var piecesUnderMouse = Pieces.Where(item => !item.InPlace && item.CurrentRect.Contains(Event.current.mousePosition));
                    if (piecesUnderMouse.Count() > 0)
                    {
                        selectedGroup = piecesUnderMouse.OrderBy(item => item.Depth).Last().Group;
                        selectedGroup.Depth = maxDepth;
                        startShapePosition = selectedGroup.Position;
                        startDragPosition = Event.current.mousePosition;
                    }
                }
                else // EVENT DRAGGING
                {
                    var diff = Event.current.mousePosition - startDragPosition;

                    // Converts the mouse offset from screen pixels into source-image units before
                    // adding it to the start position. For example, 70 px at a factor of 0.703 is
                    // about 99.6 units.
                    diff = new Vector2(diff.x / ScaleFactorNormalized.x, diff.y / ScaleFactorNormalized.y);
                    diff += startShapePosition;
                    if (selectedGroup != null)
                    {
                        selectedGroup.Position = diff;
                        // Runs after every move so the dragged group never leaves BoardBound.
                        selectedGroup.Clamp();
                    }
                }
            }
            else if(selectedGroup != null) // EVENT MOUSE UP
            { // sự kiện thả chuột
                Group mergeApplicant = null;
                // Merging is tried before snapping into place. MayBeMerge fills mergeApplicant
                // through ref, the selected pieces move into it, and the emptied group is dropped
                // from Groups.
                if (selectedGroup.MayBeMerge(ref mergeApplicant)){ // cho phép gấp hai hình lại với nhau
                    mergeApplicant.Merge(selectedGroup);
                    Groups.Remove(selectedGroup);
                }
                else if(selectedGroup.MayBeSet()){ // kiểm tra có cho phép nhóm này đặt vào đúng vị trí
                    selectedGroup.Set();
                }
                else{
                    // Setting -1 first keeps the group's own maxDepth out of the maximum. The
                    // group then ends just above every other piece, still on top but with a finite
                    // depth.
                    selectedGroup.Depth = -1;
                    selectedGroup.Depth = Pieces.OrderBy(item => item.Depth).Last().Depth + 1;
                }
                selectedGroup = null; // gán group được chọn bằng rỗng

                // Checked after every release. Once complete, no piece can be picked up, so no
                // further release can start doComplete again.
                if (isCompleted())
                {
                    StartCoroutine(doComplete());
                }
            }
        }

        private bool isCompleted()
        {
            // True when no piece is left out of place. An empty Pieces list also counts as
            // complete.
            return Pieces.Where(item => !item.InPlace).Count() == 0;
        }

        private IEnumerator doComplete()
        {
            yield return new WaitForSeconds(completePause);
            // Reuses a window object with this name if one exists and re-enables its component,
            // looked up by type name. Otherwise it instantiates the prefab from Resources.
            var go = GameObject.Find("PazzleFinishWindow");
            if (!go)
            {
                go = Instantiate(Resources.Load("Core/prefabs/UI/PazzleFinishWindow")) as GameObject;
                go.name = "PazzleFinishWindow";
            }
            else
            {
                MonoBehaviour script = go.GetComponent("PazzleFinishWindow") as MonoBehaviour;
                script.enabled = true;
            }
        }

        private bool loadPuzzle()
        {
            isGameStarted = false;

            // New lists on every load so a repeated Initialize starts from no pieces or groups.
            Pieces = new List<Piece>();
            Groups = new List<Group>();

            // Metadata loads first because it can rewrite Name, and loadAtlas builds its resource
            // paths from Name.
            if (!loadMetaData() || !loadAtlas())
                return false;

            return true;
        }

        private bool loadAtlas()
        {
            if (atlasNormal == null)
                atlasNormal = Resources.Load<Texture2D>(string.Format("Core/Puzzles/{0}/{1}_{2}", Name, "atlas", "normal"));
            if (atlasFlash == null)
                atlasFlash = Resources.Load<Texture2D>(string.Format("Core/Puzzles/{0}/{1}_{2}", Name, "atlas", "flash"));

            return atlasNormal != null && atlasFlash != null;
        }

        private IEnumerator doScatter()
        {
            yield return new WaitForSeconds(scatterPause);

            var rnd = new System.Random();
            // Sorting by random keys shuffles the order in which pieces fly out.
            var shuffled = Pieces.OrderBy(item => rnd.Next()).ToList();

            foreach (var piece in shuffled)
            {
                yield return new WaitForSeconds(scatterSpeed / (NumColumns * NumRows));
                // A random point inside the source image's dimensions, in source units, handed to
                // NormalizePosition.
                piece.Position = new Vector2(rnd.Next(SourceWidth), rnd.Next(SourceHeight));
                piece.NormalizePosition();
            }

            isGameStarted = true;
        }

        /// <summary>
        /// Writes the same keys loadMetaData reads, plus each piece's atlas rects. Both arrays are
        /// indexed by piece ID, so they need an entry at every ID. The file goes into the project's
        /// Resources folder under Application.dataPath.
        /// </summary>
        private void saveMetaData(Rect[] atlasNormalRect, Rect[] atlasFlashRect)
        {
            var data = new Hashtable();
            data.Add("Name", Name);
            data.Add("Width", SourceWidth);
            data.Add("Height", SourceHeight);
            data.Add("NumColumns", NumColumns);
            data.Add("NumRows", NumRows);
            data.Add("PieceWidth", PieceWidth);
            data.Add("PieceHeight", PieceHeight);
            data.Add("LastColPieceWidth", LastColPieceWidth);
            data.Add("LastRowPieceHeight", LastRowPieceHeight);

            var pieces = new ArrayList();
            foreach (var item in Pieces)
            {
                var piece = item.ToObject();
                var atn = new Hashtable();
                atn.Add("x", atlasNormalRect[item.ID].x);
                atn.Add("y", atlasNormalRect[item.ID].y);
                atn.Add("w", atlasNormalRect[item.ID].width);
                atn.Add("h", atlasNormalRect[item.ID].height);
                piece.Add("atn", atn);
                var atf = new Hashtable();
                atf.Add("x", atlasFlashRect[item.ID].x);
                atf.Add("y", atlasFlashRect[item.ID].y);
                atf.Add("w", atlasFlashRect[item.ID].width);
                atf.Add("h", atlasFlashRect[item.ID].height);
                piece.Add("atf", atf);

                pieces.Add(piece);
            }
            data.Add("Pieces", pieces);

            var content = MiniJsonExtensions.toJson(data);

            File.WriteAllText(string.Format("{0}/Resources/Core/Puzzles/{1}/meta.json", Application.dataPath, Name), content);
        }

        private bool loadMetaData()
        {
            if (metaData == null)
                metaData = Resources.Load<TextAsset>(string.Format("Core/Puzzles/{0}/meta", Name));

            if (metaData == null)
                return false;

            // An unparsable text leads to a false return here. Keys missing from the table read as
            // null, which Convert.ToInt32 turns into 0.
            var metaObj = MiniJsonExtensions.hashtableFromJson(metaData.text);

            if (metaObj == null)
                return false;

            Name = metaObj["Name"].ToString();
            SourceWidth = System.Convert.ToInt32(metaObj["Width"]);
            SourceHeight = System.Convert.ToInt32(metaObj["Height"]);
            NumColumns = System.Convert.ToInt32(metaObj["NumColumns"]);
            NumRows = System.Convert.ToInt32(metaObj["NumRows"]);
            PieceWidth = System.Convert.ToInt32(metaObj["PieceWidth"]);
            PieceHeight = System.Convert.ToInt32(metaObj["PieceHeight"]);
            LastColPieceWidth = System.Convert.ToInt32(metaObj["LastColPieceWidth"]);
            LastRowPieceHeight = System.Convert.ToInt32(metaObj["LastRowPieceHeight"]);
            if (metaObj["Pieces"] != null)
            {
                var pieces = metaObj["Pieces"] as ArrayList;
                foreach (Hashtable item in pieces)
                {
                    // An existing piece with the same id is reused. New pieces get depth id+1, so
                    // the starting layers follow id order.
                    var id = System.Convert.ToInt32(item["id"]);
                    var piece = GetPiece(id);
                    if (piece == null)
                    {
                        piece = new Piece() { Board = this, ID = id, Depth = id + 1 };
                        Pieces.Add(piece);
                    }
                    piece.FromObject(item);

                    // Every piece starts in a group of its own, and drops and merges combine these
                    // groups later.
                    var group = new Group() { Board = this, Pieces = new List<Piece>() { piece } };
                    piece.Group = group;
                    Groups.Add(group);
                }
            }
            return true;
        }
    }

    /// <summary>
    /// A set of pieces that move and layer together. Pieces[0] is the anchor for Position and
    /// Depth, so the list must never be empty.
    /// </summary>
    public class Group
    {

        public Board Board { get; set; }
        public List<Piece> Pieces { get; set; }

        private static float Min<TSource>(List<TSource> list, System.Func<TSource, float> selector)
        {
            return MinMax<TSource>(list, selector, (float x, float y) => { return x.CompareTo(y); });
        }

        private static float Max<TSource>(List<TSource> list, System.Func<TSource, float> selector)
        {
            return MinMax<TSource>(list, selector, (float x, float y) => { return y.CompareTo(x); });
        }

        /// <summary>
        /// Keeps the current value whenever comparator(best, current) is positive. For Min, the
        /// values 5, 2, 7 give 2. It reads list[0] first, so an empty list throws.
        /// </summary>
        private static float MinMax<TSource>(List<TSource> list, System.Func<TSource, float> selector, System.Comparison<float> comparator)
        {
            float mm = selector(list[0]);
            foreach (TSource src in list)
            {
                float current = selector(src);
                mm = ((comparator(mm, current) > 0) ? current : mm);
            }
            return mm;
        }

        /// <summary>
        /// Bounding rect of all the pieces' Origin rects. xMin is set before xMax so the final
        /// width comes out right. For example, (0,0,100,80) and (100,0,110,80) give (0,0,210,80).
        /// </summary>
        public Rect Origin
        {
            get
            {
                return new Rect() // minX, minY, maxX, maxY
                {
                    xMin = Min(Pieces, item => item.Origin.xMin),
                    yMin = Min(Pieces, item => item.Origin.yMin),
                    xMax = Max(Pieces, item => item.Origin.xMax),
                    yMax = Max(Pieces, item => item.Origin.yMax),
                };
            }
        }

        /// <summary>
        /// Setting moves only the anchor, then updatePosition lines the other pieces up around it.
        /// </summary>
        public Vector2 Position
        {
            get { return Pieces[0].Position; }
            set
            {
                Pieces[0].Position = value;
                updatePosition();
            }
        }

        public int Depth
        {
            get { return Pieces[0].Depth; }
            set
            {
                foreach (var item in Pieces)
                    item.Depth = value;
            }
        }

        private Piece firstOrDefault(List<Piece> listPieces, int id)
        {
            foreach (var piece in listPieces)
                if (piece.ID == id)
                    return piece;
            return null;
        }

        public Piece Get(int id)
        {
            return Pieces.FirstOrDefault(item => item.ID == id);
        }

        /// <summary>
        /// The added piece takes the group's depth and joins the group, then every piece is
        /// realigned to the anchor. A piece already in the list is left alone.
        /// </summary>
        public void Add(Piece piece)
        {
            if (!Pieces.Contains(piece))
            {
                piece.Group = this;
                piece.Depth = Pieces[0].Depth;
                Pieces.Add(piece);
                updatePosition();
            }
        }

        public bool Remove(Piece piece)
        {
            return Pieces.Remove(piece);
        }

        private bool isExist(List<Piece> listPieces, int id)
        {
            bool bRet = false;
            foreach (var item in listPieces)
            {
                if (item.ID == id)
                {
                    bRet = true;
                    break;
                }
            }
            return bRet;
        }

        public bool Contains(int id)
        {
            return Pieces.Exists(item => item.ID == id);
        }

        public void Set()
        {
            foreach (var piece in Pieces)
                piece.Set();
        }

        /// <summary>
        /// Absorbs the other group's pieces, flashes every piece, keeps the result on the board,
        /// and snaps it into place if any one piece qualifies.
        /// </summary>
        public void Merge(Group group)
        {
            foreach (var item in group.Pieces)
                Add(item);

            foreach (var item in Pieces)
                item.Flashing = true;

            Clamp();

            if (MayBeSet())
                Set();
        }

        /// <summary>
        /// One qualifying piece is enough for the whole group to be set.
        /// </summary>
        public bool MayBeSet()
        {
            foreach (var item in Pieces)
                if (item.MayBeSet())
                    return true;
            return false;
        }

        public bool MayBeMerge(ref Group applicant)
        {
            foreach (var item in Pieces)
                if (item.MayBeMerge(ref applicant))
                    return true;
            return false;
        }

        /// <summary>
        /// minX is the anchor's offset from the leftmost piece, so the bounds let that leftmost
        /// edge reach BoardBound. f corrects x for an uneven screen scale. At 1024x768, f is 1 and
        /// boardPosX is -5, so at an image scale of 0.5 the edge can reach -10 units.
        /// </summary>
        public void Clamp() {
            // đặt lại vị trí của toàn miếng ghép
            float minX = Position.x - Min(Pieces, item => item.Position.x);
            float minY = Position.y - Min(Pieces, item => item.Position.y);
            Rect origin = Origin;
            float f = (Board.ScreenScaleFactor.x / Board.ScreenScaleFactor.y);
            float boardPosY = Board.BoardBound.yMin - Board.PuzzleBound.yMin;
            float boardPosX = Board.BoardBound.xMin - Board.PuzzleBound.xMin;
            float minPosX = (minX + boardPosX / Board.ImageScaleFactor.x) * f;
            float minPosY = minY + boardPosY / Board.ImageScaleFactor.y;
            float maxPosX = (Board.BoardBound.width * f) / Board.ImageScaleFactor.x - origin.width + minX * f;
            float maxPosY = Board.BoardBound.height / Board.ImageScaleFactor.y - origin.height + minY;
            Position = new Vector2(Mathf.Clamp(Position.x, minPosX, maxPosX), Mathf.Clamp(Position.y, minPosY, maxPosY));
        }

        /// <summary>
        /// Each piece sits at the anchor's position plus its Origin offset from the anchor. For
        /// example, an origin x of 100 against an anchor at origin 0 and position 300 gives 400.
        /// </summary>
        private void updatePosition()
        {
            foreach (var piece in Pieces)
                piece.Position = new Vector2(Pieces[0].Position.x + (piece.Origin.x - Pieces[0].Origin.x), Pieces[0].Position.y + (piece.Origin.y - Pieces[0].Origin.y));
        }
    }
}
