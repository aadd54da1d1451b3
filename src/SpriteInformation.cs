/// <summary>
/// These static fields hold the sprite details that are currently selected. They are shared by
/// every reader.
/// </summary>
public class SpriteInformation
{
    public static string mSprint;

    public static string mSprintName;

    public static string mSprintExplain;

    public static string mSprintLevel;
}
