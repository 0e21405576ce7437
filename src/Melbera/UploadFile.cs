namespace Melbera.CrossCutting
{
    // The extensions an upload may keep, so that no page or script is stored in the served StaticFiles folder
    public static class UploadFile
    {
        /// <summary>
        /// Entries are lowercase with a leading dot, matching what HasExtension compares against.
        /// </summary>
        public static readonly string[] Images = { ".jpg", ".jpeg", ".png", ".gif", ".webp" };

        // Information files are documents, videos or images
        public static readonly string[] InformationFiles = Images.Concat(new[] { ".pdf", ".doc", ".docx", ".xls", ".xlsx", ".ppt", ".pptx", ".txt", ".mp4", ".webm", ".mov" }).ToArray();

        /// <summary>
        /// Only the last extension counts, ignoring case: "Photo.JPG" matches Images, but
        /// "a.jpg.txt" does not.
        /// </summary>
        public static bool HasExtension(string fileName, string[] extensions)
        {
            return extensions.Contains(Path.GetExtension(fileName).ToLowerInvariant());
        }
    }
}
