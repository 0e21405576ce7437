/*
 * Supplies the index presentation's four content lists (sliders, advertising, main leaders and
 * products). Each call goes to IIndexPresentationDAL with no parameters and no changes to the
 * result, and the injected DAL is the only state.
 */
using Welmetro.Data.Interfaces;
using Welmetro.Entities;

namespace Welmetro.Domain
{
    public class IndexPresentationManager
    {
        private readonly IIndexPresentationDAL _indexPresentationDAL;

        public IndexPresentationManager(IIndexPresentationDAL indexPresentationDAL)
        {
            _indexPresentationDAL = indexPresentationDAL;
        }

        public List<SlidersPresentation> GetSlidersPresentation()
        {
            return _indexPresentationDAL.GetSlidersPresentation();
        }

        public List<AdvertisingPresentation> GetAdvertisingsPresentation()
        {
            return _indexPresentationDAL.GetAdvertisingsPresentation();
        }

        public List<MainLeadersPresentation> GetMainLeadersPresentation()
        {
            return _indexPresentationDAL.GetMainLeadersPresentation();
        }

        public List<ProductsIndexPresentation> GetProductsIndexPresentation()
        {
            return _indexPresentationDAL.GetProductsIndexPresentation();
        }
    }
}
