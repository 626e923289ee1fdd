/// <summary>
/// Scenes loaded by build index; each value is the scene's index in the build settings.
/// </summary>
public enum SceneNames
{
    Main = 3
}
