/*
 * Wholesale commission movements as a page with a record count and no balance.
 */
namespace Welmetro.Entities
{
    public class GetMovementOfCommitteesWholesalePaginationForAdmin
    {
        public List<DetailMovementOfCommitteesWholesale> MovementOfCommitteesWholesale { get; set; }
        public int TotalRecords { get; set; }
    }
}
