/*
 * The same movements page, without a balance, for the admin listing.
 */
namespace Welmetro.Entities
{
    public class GetMovementOfCommitteesPaginationForAdmin
    {
        public List<DetailMovementOfCommittees> MovementOfCommittees { get; set; }
        public int TotalRecords { get; set; }
    }
}
