namespace Welmetro.Entities.Request
{
    /// <summary>
    /// Body naming one user_commission row by its id.
    /// </summary>
    public class RequestCommissionId
    {
        public int CommissionId { get; set; }
    }
}
