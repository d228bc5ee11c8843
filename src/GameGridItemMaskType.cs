/// <summary>
/// Four-value enum numbered zero to three; NO_MASK is the default.
/// </summary>
public enum GameGridItemMaskType
{
    NO_MASK,
    COVER_MASK,
    WAITING_SELECT_MASK,
    SELECTED_MASK
}
