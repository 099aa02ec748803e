namespace Telretor.Application
{
    public enum PlateType { TRACK, END_GAME }

    public enum GameMode { NORMAL, ENDLESS }

    /// <summary>
    /// The framework's Math under the game's namespace, for the callers that name it so.
    /// </summary>
    public class Math : Telretor.Math { }
}
