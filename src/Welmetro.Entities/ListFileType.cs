/*
 * A file type as an id and name pair for lists.
 */
namespace Welmetro.Entities
{
    public class ListFileType
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
