/*
 * Contract for reading one member's summary figures, implemented by IndexDataDAL.
 */
using Welmetro.Entities;

namespace Welmetro.Data.Interfaces
{
    public interface IIndexDataDAL
    {
        IndexData GetIndexData(int userId);
    }
}
