/// <summary>
/// Two-value enum; MODE_DEFAULT is zero, the default value.
/// </summary>
public enum GameBoardMode
{
    MODE_DEFAULT,
    MODE_ITEM_SELECTING
}
