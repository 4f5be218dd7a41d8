/// <summary>
/// The level that the Loading scene is to open.
/// </summary>
public class Globe {
    public static int LevelIndex;
}
