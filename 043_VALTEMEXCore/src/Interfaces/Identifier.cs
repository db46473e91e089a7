namespace VALTEMEX.Core
{
    /// <summary>
    /// The id of an entity of type T; ToType carries the same id over to another entity type.
    /// </summary>
    public class Identifier<T>
    {
        public Identifier()
        {
        }

        public Identifier(long id)
        {
            Id = id;
        }

        public long Id { get; set; }

        public Identifier<TOther> ToType<TOther>()
        {
            return new Identifier<TOther>(Id);
        }
    }
}
