/// <summary>
/// Цвет предмета (ключа, двери, триггера)
/// </summary>
public enum ItemColor
{
    NONE_COLOR
};
