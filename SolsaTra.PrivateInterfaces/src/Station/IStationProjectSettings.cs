namespace SolsaTra.PrivateInterfaces.Station
{
    public interface IStationProjectSettings
    {
        /// <summary>
        /// Adds a note to the project's root settings to record a release comment
        /// as a history item.
        /// </summary>
        /// <param name="note">Description of the release</param>
        /// <param name="user">User who released the FS Station project.</param>
        void AddNote(string note, string user);
    }
}
