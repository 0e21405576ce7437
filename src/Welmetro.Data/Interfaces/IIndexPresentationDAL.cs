using Welmetro.Entities;

namespace Welmetro.Data.Interfaces
{
    public interface IIndexPresentationDAL
    {
        List<SlidersPresentation> GetSlidersPresentation();
        List<AdvertisingPresentation> GetAdvertisingsPresentation();
        List<MainLeadersPresentation> GetMainLeadersPresentation();
        List<ProductsIndexPresentation> GetProductsIndexPresentation();
    }
}
