/*
 * Holds the single string deleteFile for an image update request.
 */
namespace Welmetro.Entities.Request
{
    public class RequestUpdateImage
    {
        public string deleteFile { get; set; }
    }
}
