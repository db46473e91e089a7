namespace DocGenerator.Core.Model
{
    /// <summary>
    /// Whose signature a signature control captures, as the template's control type names it.
    /// </summary>
    public enum SignatureType
    {
        Technician,
        Customer
    }

    /// <summary>
    /// What the video control asks the player to do.
    /// </summary>
    public enum VideoBehaviour
    {
        Play,
        Pause,
        Stop,
        Rewind,
        Forward
    }
}
