namespace BraroMex.Entities
{
    /// <summary>
    /// Outcome of saving a user. Message is sent to the caller when Status is false.
    /// </summary>
    public class ResponseSaveUser
    {
        public bool Status { get; set; }
        public string Message { get; set; }
        public int UserId { get; set; }
    }
}
