/*
 * Wraps a single location id as a request body.
 */
namespace Welmetro.Entities
{
    public class RequestLocation
    {
        public int Id { get; set; }
    }
}
