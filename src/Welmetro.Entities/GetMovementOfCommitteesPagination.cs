/*
 * A page of commission movements with a Balance and a record count.
 */
namespace Welmetro.Entities
{
    public class GetMovementOfCommitteesPagination
    {
        public List<DetailMovementOfCommittees> MovementOfCommittees { get; set; }
        public decimal Balance { get; set; }
        public int TotalRecords { get; set; }
    }
}
