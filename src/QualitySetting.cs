/// <summary>
/// The player's quality choices.
/// </summary>
public class QualitySetting : SingletonForScripts<QualitySetting>
{
    public bool Blood = true;
}
