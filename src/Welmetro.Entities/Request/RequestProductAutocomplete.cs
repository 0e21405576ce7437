/*
 * Wraps the search text used for product autocomplete.
 */
namespace Welmetro.Entities.Request
{
    public class RequestProductAutocomplete
    {
        public string Search { get; set; }
    }
}
