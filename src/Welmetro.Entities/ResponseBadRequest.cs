/*
 * Error response shape: an error flag and a message, with no data.
 */
namespace Welmetro.Entities
{
    public class ResponseBadRequest
    {
        public bool Error { get; set; }
        public string Message { get; set; }
    }
}
