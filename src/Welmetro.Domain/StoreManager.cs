/*
 * Domain layer for stores. It covers the shopping and admin store lists, a wholesale store's home
 * and profile information, the admin page and detail, and creating and updating stores. Every call
 * goes to the store data layer, and only UpdateStore adds a check of its own.
 */
using Welmetro.Data.Interfaces;
using Welmetro.Entities;
using Welmetro.Entities.Request;

namespace Welmetro.Domain
{
    public class StoreManager
    {
        private readonly IStoreDAL _storeDAL;

        public StoreManager(IStoreDAL storeDAL)
        {
            _storeDAL = storeDAL;
        }

        public List<StoresForShopping> GetStoresForShopping()
        {
            return _storeDAL.GetStoresForShopping();
        }

        public List<StoresForShopping> GetStoresForAdmin()
        {
            return _storeDAL.GetStoresForAdmin();
        }

        public InformationWholesale GetIndexInformationWholesale(RequestStoreId request)
        {
            return _storeDAL.GetIndexInformationWholesale(request.StoreId);
        }

        public InformationWholesaleProfile GetInformationWholesaleProfile(RequestStoreId request)
        {
            return _storeDAL.GetInformationWholesaleProfile(request.StoreId);
        }

        // False when the store is unknown
        public bool UpdateInformationWholesaleProfile(RequestInformationWholesaleProfile request)
        {
            // The data layer's flag is returned as is; unlike UpdateStore, nothing is thrown.
            return _storeDAL.UpdateInformationWholesaleProfile(request);
        }

        public GetStoreForAdminPagination GetStoreForAdmin(RequestStoreForAdmin request)
        {
            return _storeDAL.GetStoreForAdmin(request);
        }

        public void SaveStore(RequestSaveStore request)
        {
            // No existence or duplicate check is made here before saving.
            _storeDAL.SaveStore(request);
        }

        public void UpdateStore(RequestUpdateStore request)
        {
            // A false from the data layer is turned into an exception, so callers get no return
            // value to test.
            if (!_storeDAL.UpdateStore(request))
            {
                throw new Exception("The store does not exist");
            }
        }

        public StoreDetailForAdmin DetailStoreForAdmin(RequestStoreId request)
        {
            return _storeDAL.DetailStoreForAdmin(request.StoreId);
        }
    }
}
