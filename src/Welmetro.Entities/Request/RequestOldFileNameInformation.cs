/*
 * The previous information file name, sent in the lower-case oldFileName property.
 */
namespace Welmetro.Entities.Request
{
    public class RequestOldFileNameInformation
    {
        public string oldFileName { get; set; }
    }
}
