// An IWSound left at 0 is an effect sound and follows the sound volume.
public enum SoundType
{
    Music = 1
}
