/*
 * A page of wholesale commission movements with a Balance figure and a record count.
 */
namespace Welmetro.Entities
{
    public class GetMovementOfCommitteesWholesalePagination
    {
        public List<DetailMovementOfCommitteesWholesale> MovementOfCommitteesWholesale { get; set; }
        public decimal Balance { get; set; }
        public int TotalRecords { get; set; }
    }
}
