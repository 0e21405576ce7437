namespace Welmetro.Entities.Request
{
    /// <summary>
    /// Body naming the user whose profile is read.
    /// </summary>
    public class RequestGetUserProfile
    {
        public int UserId { get; set; }
    }
}
