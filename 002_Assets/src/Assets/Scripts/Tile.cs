using UnityEngine;

/// <summary>
/// Тайл
/// </summary>
[System.Serializable()]
public class Tile : MonoBehaviour {
	/// <summary>
	/// Тайл пуст
	/// </summary>
	[System.NonSerialized()]
	public const int TILE_TYPE_EMPTY = 0; //empty tile
	
	/// <summary>
	/// Grass
	/// </summary>
	[System.NonSerialized()]
	public const int TILE_TYPE_GRASS = 1;
	
	/// <summary>
	/// Rock
	/// </summary>
	[System.NonSerialized()]
	public const int TILE_TYPE_ROCK = 2;
	
	/// <summary>
	/// Wood
	/// </summary>
	[System.NonSerialized()]
	public const int TILE_TYPE_WOOD = 3;
	/// <summary>
	/// A cost at or above this value makes the tile impassable. Start then destroys such a tile if
	/// it has no children.
	/// </summary>
	[System.NonSerialized()]
	public const uint BLOCKED_TILE = 255;
	[System.NonSerialized()]
	public const uint MIN_COST = 0;
	
	/// <summary>
	/// Right tile
	/// </summary>
	[System.NonSerialized()]
	public const byte RIGHT_TILE = 1;
	
	/// <summary>
	/// Bottom tile
	/// </summary>
	[System.NonSerialized()]
	public const byte BOTTOM_TILE = 2;
	
	/// <summary>
	/// Left tile
	/// </summary>
	[System.NonSerialized()]
	public const byte LEFT_TILE = 4;
	
	/// <summary>
	/// Top tile
	/// </summary>
	[System.NonSerialized()]
	public const byte TOP_TILE = 8;

	/// <summary>
	/// Тип клетки для звука шагов (значения TILE_TYPE_*)
	/// </summary>
	public enum TileType { Grass1 = TILE_TYPE_GRASS, RockTile = TILE_TYPE_ROCK, Platform = TILE_TYPE_WOOD }

	private bool mIsDynamicCollision;
	private bool mIsDynamicTotemCollision;
	[HideInInspector()]
	[SerializeField()]
	private int mTileCost;
	///<summary>
	///Position X
	///</summary>
	[SerializeField()]
	[HideInInspector()]
	private int mLocationX;
	[HideInInspector()]
	[SerializeField()]
	private int mLocationY;
	[SerializeField()]
	private int mInitialAccessibilityMask;
	
	private int mAccessibilityMask;
	private string mCurrentFactory;
	private bool mIsFinish;
	private bool mIsBridge;
	//type tile
	private int mTileType;
	
	//Properties
	
	/// <summary>
	/// Тип тайла для покраски под время
	/// </summary>
	/// <value>
	/// The type of the tile.
	/// </value>
	public virtual int tileType {
	    get {
		    return mTileType;
		}
		set {
		    mTileType = value;
		}
	}
	public virtual int accessibilityMask {
		get {
			return mAccessibilityMask;
		}
		set {
			// Only bits present in the initial mask survive. With initial 15, setting 5 keeps 5.
			// With initial 3, setting 12 gives 0.
			mAccessibilityMask = value & mInitialAccessibilityMask;
		}
	}
	public virtual bool impassable {
		get {
			return mTileCost >= BLOCKED_TILE;
		}
	}
	public virtual uint tileCost {
		get {
			return (uint) mTileCost;
		}
		set {
			mTileCost = (int) value;
		}
	}
	public virtual uint locationX {
		get {
			return (uint) mLocationX;
		}
		set {
			mLocationX = (int) value;
		}
	}
	public virtual uint locationY {
		get {
			return (uint) mLocationY;
		}
		set {
			mLocationY = (int) value;
		}
	}
	/// <summary>
	/// Переключатель динамических столкновений
	/// </summary>
	public virtual bool locked {
		get {
			return mIsDynamicCollision;
		}
		set {
			// The message is sent only on a real change and carries the new value.
			if(value != mIsDynamicCollision) {
				mIsDynamicCollision = value;
				gameObject.SendMessage("onDynamicCollisionChanged", value,
					SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	public virtual bool totemLocked {
		get {
			return mIsDynamicTotemCollision;
		}
		set {
			// This writes both flags. Setting totemLocked therefore also sets locked, and the
			// message fires if either flag differs.
			if(value != mIsDynamicCollision || value != mIsDynamicTotemCollision) {
				mIsDynamicCollision = value;
				mIsDynamicTotemCollision = value;
				gameObject.SendMessage("onDynamicCollisionChanged", value,
					SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	///<summary>
	///Фабрика для установки и снятия объекта с клетки
	///Всправка - ..\Core\Doc\Interactive objects\Tiles\TrapTile.m4p
	///и ...\Core\Doc\Интерактивные объекты\движущиеся объекты\Костер.
	///</summary>
	public virtual string currentFactory {
		get {
			return mCurrentFactory;
		}
		set {
			mCurrentFactory = value;
		}
	}
	///<summary>Помечает клетку как финишную</summary>
	public virtual bool finishTile {
		get {
			return mIsFinish;
		}
		set {
			mIsFinish = value;
		}
	}
	public virtual bool isBridge {
		get {
			return mIsBridge;
		}
		set {
			mIsBridge = value;
		}
	}

	//Constructors
	public Tile() {
		// The default cost is blocked, so a tile whose cost is never lowered and has no children
		// is destroyed in Start.
		mTileCost = (int) BLOCKED_TILE;
		mInitialAccessibilityMask = RIGHT_TILE | BOTTOM_TILE | LEFT_TILE | TOP_TILE;
		mTileType = TILE_TYPE_EMPTY;
	}
	
	public virtual void Awake() {
		// The current mask is copied only here. Later calls to dirtySetupAccessibilityMask change
		// only future sets and isSuccessor.
		mAccessibilityMask = mInitialAccessibilityMask;
	}
	
	//Mono
	public virtual void Start () {
	    deleteEmptyTile();
	}
	
	/***************************/
	/// <summary>
	/// Удаляет тайлы невосприимчивые к обработке
	/// </summary>
	private void deleteEmptyTile(){
	    if(impassable && transform.childCount == 0)	{
		    Destroy(transform.gameObject);
		}
	}
	
	//Methods//
	
	/*************GETTERS/SETTERS_________________*/
	
	/**
     * Проверяет, можно ли двигаться из одной клетки в другую,
     * если на данной клетке есть непроходимая стена, возвращает false.
     */
	public virtual bool isAccessibleTile(Tile tile) {
		// This uses only the current mask. isSuccessor below also counts the initial mask, so a
		// direction closed at runtime still counts as a successor.
		return new MaskValidator(this, mAccessibilityMask).isValid(tile);
	}
	
	public virtual bool isSuccessor(Tile tile) {
		return new MaskValidator(this, mInitialAccessibilityMask | mAccessibilityMask).isValid(tile);
	}
	
	public virtual void dirtySetupAccessibilityMask(int mask) {
		mInitialAccessibilityMask = mask;
	}

}
