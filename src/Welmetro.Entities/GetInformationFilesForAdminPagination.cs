/*
 * A page of information files in admin form, with a record count.
 */
namespace Welmetro.Entities
{
    public class GetInformationFilesForAdminPagination
    {
        public List<InformationFilesForAdmin> InformationFiles { get; set; }
        public int TotalRecords { get; set; }
    }
}
