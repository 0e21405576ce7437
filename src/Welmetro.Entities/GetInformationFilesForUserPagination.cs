/*
 * A page of information files in user form, with a record count.
 */
namespace Welmetro.Entities
{
    public class GetInformationFilesForUserPagination
    {
        public List<InformationFilesForUser> InformationFiles { get; set; }
        public int TotalRecords { get; set; }
    }
}
