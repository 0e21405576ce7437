/*
 * The previous product image name, sent in the lower-case oldImageName property.
 */
namespace Welmetro.Entities.Request
{
    public class RequestOldProductImage
    {
        public string oldImageName { get; set; }
    }
}
