using System.Collections.Generic;

namespace VALTEMEX.Core
{
    /// <summary>
    /// Reads entities of type T by id, or all of them.
    /// </summary>
    public interface IReadOnlyEntityManager<T>
    {
        T GetById(Identifier<T> id);

        IEnumerable<T> GetAll();
    }

    /// <summary>
    /// Reads, saves and deletes entities of type T; Save returns the stored id.
    /// </summary>
    public interface ICrudEntityManager<T> : IReadOnlyEntityManager<T>
    {
        long Save(T entity);

        void Delete(T entity);
    }
}
