/// <summary>
/// Indexes into SoundManager's clips, for SoundManager.playsound.
/// </summary>
public static class SoundTyep
{
    public const int Btn_Click = 0;
}
