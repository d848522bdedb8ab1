namespace AutoUpdate
{
    /// <summary>
    /// A file the update downloads, with the version the update list gives it.
    /// </summary>
    public class UpdateModel
    {
        public string FileName { get; set; }

        public string Version { get; set; }
    }
}
