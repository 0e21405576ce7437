namespace Melbera.Entities
{
    /// <summary>
    /// One log entry naming the module and action, with free-text detail.
    /// </summary>
    public class ApplicationLog
    {
        public string Module { get; set; }
        public string Action { get; set; }
        public string Description { get; set; }
    }
}
