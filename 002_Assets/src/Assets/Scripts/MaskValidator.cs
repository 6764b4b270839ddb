/// <summary>
/// Проверяет соседство клетки по маске доступных направлений
/// </summary>
[System.Serializable()]
internal class MaskValidator {

	private int mMask;
	private Tile mTargetTile;
	
	public MaskValidator(Tile target, int mask) {
		mMask = mask;
		mTargetTile = target;
	}
	
	/// <summary>
	/// True only when the offset on one axis equals the expected unit step and that direction's bit
	/// is set in the stored mask. For example, with a mask of 9 (RIGHT_TILE | TOP_TILE), a step of
	/// -1 needs LEFT_TILE, so it fails.
	/// </summary>
	private bool validateMask(int diff, int expected, byte mask) {
		return diff == expected && (mMask & mask) != 0;
	}
	
	public virtual bool isValid(Tile tile) {
		// The coordinates are uint, so 3 - 4 wraps around in the default unchecked context, and
		// the cast to int turns it back into -1.
		int diffX = (int) (tile.locationX - mTargetTile.locationX);
		int diffY = (int) (tile.locationY - mTargetTile.locationY);
		// Only orthogonal neighbours can pass. A diagonal offset fails both the diffY == 0 and the
		// diffX == 0 tests, and so does the target tile itself.
		bool horizontal = diffY == 0
			&& (validateMask(diffX, 1, Tile.RIGHT_TILE) || validateMask(diffX, -1, Tile.LEFT_TILE));
		return horizontal
			|| (diffX == 0
				&& (validateMask(diffY, 1, Tile.TOP_TILE) || validateMask(diffY, -1, Tile.BOTTOM_TILE)));
	}
}
