/*
 * Identifies one information file by its id.
 */
namespace Welmetro.Entities.Request
{
    public class RequestInformationFilesId
    {
        public int InformationFilesId { get; set; }
    }
}
