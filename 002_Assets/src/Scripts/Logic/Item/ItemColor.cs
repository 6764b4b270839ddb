/// <summary>
/// The colour of an item (a key, a door, a trigger)
/// </summary>
public enum ItemColor
{
    /// <summary>
    /// NONE_COLOR is the only value, so it is also the default (0).
    /// </summary>
    NONE_COLOR
};
