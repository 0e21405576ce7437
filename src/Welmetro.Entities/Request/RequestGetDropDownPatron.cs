/*
 * The search text that UserManager passes to the patron lookup.
 */
namespace Welmetro.Entities.Request
{
    public class RequestGetDropDownPatron
    {
        public string Search { get; set; }
    }
}
