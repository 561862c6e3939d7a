/*
 * Extension that copies an object into another type by matching member names. It builds a fresh
 * AutoMapper configuration on every call.
 */
namespace SERP.Framework.Common {
    using AutoMapper;

    public static class AutoMapperUtils {
        public static IMapper GetMapper<TSource, TDestination>() =>
            new MapperConfiguration(c => c.CreateMap<TSource, TDestination>()).CreateMapper();

        public static TDestination AutoMap<TSource, TDestination>(this TSource source) =>
            GetMapper<TSource, TDestination>().Map<TDestination>(source);
    }
}
