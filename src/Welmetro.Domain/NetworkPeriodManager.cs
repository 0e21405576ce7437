/*
 * Domain layer for network periods. Dropdown lists, the admin page, the detail lookup and the
 * active-period lookup pass straight to the data layer. Creating and updating first check the date
 * range, and updating also checks that a row was changed.
 */
using Welmetro.Data.Interfaces;
using Welmetro.Entities;
using Welmetro.Entities.Request;

namespace Welmetro.Domain
{
    public class NetworkPeriodManager
    {
        private readonly INetworkPeriodDAL _networkPeriodDAL;

        public NetworkPeriodManager(INetworkPeriodDAL networkPeriodDAL)
        {
            _networkPeriodDAL = networkPeriodDAL;
        }

        public List<NetworkPeriodDropDown> GetNetworkPeriodForMLM()
        {
            return _networkPeriodDAL.GetNetworkPeriodForMLM();
        }

        public List<NetworkPeriodDropDown> ListAllNetworkPeriod()
        {
            return _networkPeriodDAL.ListAllNetworkPeriod();
        }

        public GetNetworkPeriodForAdminPagination GetNetworkPeriodForAdmin(RequestNetworkPeriodForAdmin request)
        {
            return _networkPeriodDAL.GetNetworkPeriodForAdmin(request);
        }

        public void CreateNetworkPeriod(RequestCreateNetworkPeriod request)
        {
            // Equal start and end dates pass, so a one-day period is allowed; only an end strictly
            // earlier than the start throws.
            if (request.EndDate < request.StartDate)
            {
                throw new Exception("The end date cannot be before the start date");
            }
            _networkPeriodDAL.CreateNetworkPeriod(request);
        }

        public void UpdateNetworkPeriod(RequestUpdateNetworkPeriod request)
        {
            if (request.EndDate < request.StartDate)
            {
                throw new Exception("The end date cannot be before the start date");
            }
            // The data layer returns the number of affected rows, so 0 means no row was updated
            // and is reported as a missing period.
            if (_networkPeriodDAL.UpdateNetworkPeriod(request) == 0)
            {
                throw new Exception("The network period does not exist");
            }
        }

        public NetworkPeriod GetNetworkPeriodDetailForAdmin(RequestNetworkPeriodId request)
        {
            return _networkPeriodDAL.GetNetworkPeriodDetailForAdmin(request.NetworkPeriodId);
        }

        public NetworkPeriod GetNetworkPeriodActive()
        {
            return _networkPeriodDAL.GetNetworkPeriodActive();
        }
    }
}
