/*
 * Success response shape: an error flag, an untyped object payload and a message.
 */
namespace Welmetro.Entities
{
    public class ResponseSuccessRequest
    {
        public bool Error { get; set; }
        public object Data { get; set; }
        public string Message { get; set; }
    }
}
