namespace VALTEMEX.Core
{
    /// <summary>
    /// A stored entity, known by its numeric id.
    /// </summary>
    public interface IEntity
    {
        long Id { get; }
    }

    /// <summary>
    /// An entity known by a typed identifier.
    /// </summary>
    public interface IEntity<T>
    {
        Identifier<T> EntityId { get; set; }
    }
}
