/*
 * Identifies the product to load into the edit form.
 */
namespace Welmetro.Entities.Request
{
    public class RequestGetProductForEdit
    {
        public int ProductId { get; set; }
    }
}
