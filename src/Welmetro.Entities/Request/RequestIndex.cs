namespace Welmetro.Entities.Request
{
    /// <summary>
    /// Body carrying only the user id that an index query needs.
    /// </summary>
    public class RequestIndex
    {
        public int UserId { get; set; }
    }
}
