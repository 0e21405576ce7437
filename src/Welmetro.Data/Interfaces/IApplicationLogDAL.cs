using Melbera.Entities;

namespace Welmetro.Data.Interfaces
{
    public interface IApplicationLogDAL
    {
        void InsertApplicationLog(ApplicationLog applicationLog);
    }
}
