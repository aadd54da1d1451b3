/// <summary>
/// Four static strings, shared by all code, with no instance state.
/// </summary>
public class SpriteInformation
{
    public static string mSprite;

    public static string mSpriteName;

    public static string mSpriteExplain;

    public static string mSpriteLevel;
}
