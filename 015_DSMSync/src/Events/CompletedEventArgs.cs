namespace DSMSync.Events
{
    /// <summary>
    /// Raised when a sync process finishes, with its type and whether local data changed.
    /// </summary>
    public class CompletedEventArgs : BaseEventArgs
    {
        public ProcessTypes ProcessType { get; set; }
        public bool ChangesMade { get; set; }

        public CompletedEventArgs(string message, string key, ProcessTypes type, bool changesMade)
            : base(message, key)
        {
            this.ProcessType = type;
            this.ChangesMade = changesMade;
        }
    }
}
