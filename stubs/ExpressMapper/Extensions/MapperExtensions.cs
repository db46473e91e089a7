// Stand-in for ExpressMapper's ExpressMapper.Extensions: the Map extension methods over Mapper.Map.
namespace ExpressMapper.Extensions
{
    public static class MapperExtensions
    {
        public static TDest Map<TSrc, TDest>(this TSrc source)
        {
            return Mapper.Map<TSrc, TDest>(source);
        }

        public static TDest Map<TSrc, TDest>(this TSrc source, TDest destination)
        {
            return Mapper.Map(source, destination);
        }
    }
}
