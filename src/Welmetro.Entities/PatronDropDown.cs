/*
 * A patron option; GetDropDownPatrons returns a list of these for a search text.
 */
namespace Welmetro.Entities
{
    public class PatronDropDown
    {
        public int Id { get; set; }
        public string FullName { get; set; }
    }
}
