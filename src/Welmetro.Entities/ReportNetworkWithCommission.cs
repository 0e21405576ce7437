/*
 * One row of the network report: member, document number, patron name and total commission.
 */
namespace Welmetro.Entities
{
    public class ReportNetworkWithCommission
    {
        public int UserId { get; set; }
        public string FullName { get; set; }
        public string DocumentNumber { get; set; }
        public string PatronName { get; set; }
        public decimal TotalCommission { get; set; }
    }
}
