/*
 * An advertising item to show: its image, title and Position.
 */
namespace Welmetro.Entities
{
    public class AdvertisingPresentation
    {
        public int Id { get; set; }
        public string Image { get; set; }
        public string Title { get; set; }
        public int Position { get; set; }
    }
}
