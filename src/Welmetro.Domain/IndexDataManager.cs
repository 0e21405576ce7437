/*
 * Serves a member's dashboard by passing the user id from the request to IIndexDataDAL, which
 * builds the whole result.
 */
using Welmetro.Data.Interfaces;
using Welmetro.Entities;
using Welmetro.Entities.Request;

namespace Welmetro.Domain
{
    public class IndexDataManager
    {
        private readonly IIndexDataDAL _indexDataDAL;
        private readonly IUserCommissionDAL _userCommissionDAL;

        public IndexDataManager(IIndexDataDAL indexDataDAL, IUserCommissionDAL userCommissionDAL)
        {
            _indexDataDAL = indexDataDAL;
            _userCommissionDAL = userCommissionDAL;
        }

        // The member's dashboard; null when the user is unknown
        public IndexData GetIndexData(RequestIndex request)
        {
            return _indexDataDAL.GetIndexData(request.UserId);
        }
    }
}
