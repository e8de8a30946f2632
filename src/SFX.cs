/// <summary>
/// Indexes into SoundFX.sounds; 1, 3 and 4 are the window pop, the level-up and the music, which are
/// played by number.
/// </summary>
public class SFX {
    public const int click = 0;
    public const int ching = 2;
    public const int pop = 5;
    public const int clap = 6;
}
