/*
 * Runs create, read, update, delete and batch operations for one entity class T against the store
 * of an ODataConnection, using an ODataToEntityMap<T> built once in the constructor to copy values
 * between T and OData entities. Writes take two steps: CreateEntity or CreateEntities build unsent
 * OData entities, CreateRelation can attach children to them, and SendDataToSMP or
 * SendBatchDataToSMP then schedule them. Reads pass string filters through FormatFilter, and set
 * reads go through CollectEntitiesFromSource, which maps each result in parallel and then fills
 * child properties by recursive reflection. Update and delete first read the target entity, then
 * act on that read result.
 */
using SAP.Data.OData;
using SAP.Data.OData.Store;
using SAP.Data.OData.Online.Store;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

namespace ODataIntegration
{
    public class ODataCommand<T> : IDisposable where T : BaseODataEntity, new()
    {
        /// <summary>
        /// Built from T's attributes once per command and shared by every call, including the
        /// parallel mapping in CollectEntitiesFromSource; its own state is only read there.
        /// </summary>
        private readonly ODataToEntityMap<T> Mapper;
        private ODataConnection _oDataConnection;

        public ODataCommand(ODataConnection oDataConnection)
        {
            _oDataConnection = oDataConnection;
            Mapper = new ODataToEntityMap<T>();
        }
        /// <summary>
        /// Nulls the connection and clears the mapper, so any later call on this instance fails.
        /// </summary>
        public void Dispose()
        {
            _oDataConnection = null;
            Mapper.Dispose();
        }
        /// <summary>
        /// Replaces the content of the parent's navigation property with a new set holding all
        /// given children, creating a child-type navigation property when the parent has none;
        /// existing content is not merged. T0 and T2 are independent of T, so any OData entities
        /// can be linked.
        /// </summary>
        public void CreateRelation<T0, T2>(T0 parentOData, List<T2> childOData, string setName, string navigationPropertyName = "")
            where T0 : IODataEntity
            where T2 : IODataEntity
        {
            // An empty name means the navigation property is named like the child set, e.g.
            // setName "Items" gives navigation property "Items".
            if (navigationPropertyName == "")
                navigationPropertyName = setName;
            var navigationProperty = parentOData.GetNavigationProperty(navigationPropertyName) ?? new ODataNavigationProperty(true, NavigationPropertyType.Child);
            {
                var oDataEntitySet = new ODataEntitySet();
                foreach (var entity in childOData)
                    oDataEntitySet.Add(entity);
                navigationProperty.NavigationContent = oDataEntitySet;
            }
            // Setting it back attaches a newly created navigation property; for an existing one it
            // reassigns the same object.
            parentOData.SetNavigationProperty(navigationPropertyName, navigationProperty);
        }
        /// <summary>
        /// Builds an OData entity of the type named by Mapper.ODataEntityTypeName, with key and
        /// properties preallocated from the type definition so the mapper has properties to match,
        /// then copies entity's values in. Nothing is sent here; the result goes to SendDataToSMP.
        /// </summary>
        public IODataEntity CreateEntity(T entity, bool allocateNavProperties = false)
        {
            var entityType = _oDataConnection.Store.DetermineEntityType(Mapper.ODataEntityTypeName);
            var oDataTemp = _oDataConnection.Store.AllocateProperties(
                new ODataEntity(entityType),
                PropertyCreationMode.TypeDefinition | PropertyCreationMode.KeyPredefined | PropertyCreationMode.PropertyPredefined);

            if (allocateNavProperties)
                _oDataConnection.Store.AllocateNavigationProperties(oDataTemp);

            Mapper.MapEntityToOData(oDataTemp, entity);
            return oDataTemp;
        }
        /// <summary>
        /// Does the same as CreateEntity for each item, in input order, looking the entity type up
        /// again on every iteration; an empty list gives an empty result.
        /// </summary>
        public IList<IODataEntity> CreateEntities(List<T> entities, bool allocateNavProperties = false)
        {
            var retval = new List<IODataEntity>();
            foreach (var e in entities)
            {
                var entityType = _oDataConnection.Store.DetermineEntityType(Mapper.ODataEntityTypeName);
                var oDataTemp = _oDataConnection.Store.AllocateProperties(
                    new ODataEntity(entityType),
                    PropertyCreationMode.TypeDefinition | PropertyCreationMode.KeyPredefined | PropertyCreationMode.PropertyPredefined);

                if (allocateNavProperties)
                    _oDataConnection.Store.AllocateNavigationProperties(oDataTemp);

                Mapper.MapEntityToOData(oDataTemp, e);
                retval.Add(oDataTemp);
            }            
            return retval;
        }
        /// <summary>
        /// Schedules a create in the collection named by Mapper.ODataEntityTypeName and waits for
        /// the response, then copies oDataEntity's values back into entity.
        /// </summary>
        public async Task SendDataToSMP(T entity, IODataEntity oDataEntity)
        {
            await _oDataConnection.Store.ScheduleCreateEntity(oDataEntity, Mapper.ODataEntityTypeName, null).Response;
            Mapper.MapODataToEntity(oDataEntity, entity);
        }
        /// <summary>
        /// Puts one create request per entity into a single change set inside one batch, so all
        /// creates go in one request; the raw batch response is returned with nothing mapped back
        /// to T.
        /// </summary>
        public async Task<IODataResponse> SendBatchDataToSMP(IList<IODataEntity> oDataEntities)
        {
            var body = new ODataRequestParametersBatch();
            var changeSet = new ODataRequestChangeSet();
            foreach(var entity in oDataEntities) {
                var rq = new ODataRequestParametersSingle(
                    Mapper.ODataEntityTypeName,
                    RequestMode.Create,
                    entity
                );
                changeSet.Add(rq);
            }            
            body.Add(changeSet);            
            return await _oDataConnection.Store.ScheduleRequest(body).Response;
        }
        /// <summary>
        /// Takes two round trips: the entity matching the filter is read first, and that read
        /// result is what gets deleted. The filter goes through FormatFilter, so for type Orders
        /// both "Orders('42')" and a "$" query work.
        /// </summary>
        public async Task DeleteEntity(string selectionFilter)
        {
            var entityResult = (IODataEntity)((IODataResponseSingle)(await _oDataConnection.Store.ScheduleReadEntity(FormatFilter(selectionFilter)).Response))
                                            .Payload;

            await _oDataConnection.Store.ScheduleDeleteEntity(entityResult).Response;
        }

        public async Task<IList<T>> GetEntities()
        {
            // Reads the whole collection without a filter.
            var execution = _oDataConnection.Store.ScheduleReadEntitySet(Mapper.ODataEntityTypeName);
            return await CollectEntitiesFromSource(execution);
        }

        public async Task<IList<T>> GetEntities(string selectionFilter)
        {
            // FormatFilter turns the filter into a resource path, which is sent as a plain read
            // request.
            var execution = _oDataConnection.Store.ScheduleRequest(new ODataRequestParameters(FormatFilter(selectionFilter), RequestMode.Read));
            return await CollectEntitiesFromSource(execution);
        }

        /// <summary>
        /// Returns the entity addressed by keyFilter, or default(T), which is null as T is a class,
        /// when the response names an empty key.
        /// </summary>
        public async Task<T> GetSingleEntity(string keyFilter)
        {
            if (String.IsNullOrWhiteSpace(keyFilter))
                throw new ArgumentException("Parameter cannot be null nor empty", nameof(keyFilter));

            // A bare key is wrapped into a resource path: for type Orders, keyFilter "'42'"
            // becomes "Orders('42')", which FormatFilter then leaves unchanged.
            if (!keyFilter.StartsWith(Mapper.ODataEntityTypeName))
                keyFilter = String.Format("{0}({1})", Mapper.ODataEntityTypeName, keyFilter);


            var eResponse = (IODataEntity)((IODataResponseSingle)(await _oDataConnection.Store.ScheduleReadEntity(FormatFilter(keyFilter)).Response)).Payload;

            // Example: for type Orders, a payload whose resource path is "Orders('')" is treated
            // as not found.
            if (eResponse.ResourcePath == Mapper.ODataEntityTypeName + "('')")
                return default(T);

            var entity = new T();
            Mapper.MapODataToEntity(eResponse, entity);
            return entity;
        }

        /// <summary>
        /// Reads the current entity, overwrites its mapped properties with entity's values and
        /// sends it as a PATCH; T properties with no counterpart on the read entity are not copied.
        /// </summary>
        public async Task UpdateEntity(string selectionFilter, T entity)
        {
            var oDataEntity = (IODataEntity)((IODataResponseSingle)(await _oDataConnection.Store.ScheduleReadEntity(FormatFilter(selectionFilter)).Response))
                                        .Payload;
            Mapper.MapEntityToOData(oDataEntity, entity);
            await _oDataConnection.Store.SchedulePatchEntity(oDataEntity).Response;
        }

        /// <summary>
        /// Awaits the read, expects a single response whose payload is an entity set, and maps each
        /// member into a new T. Every result gets the set's delta path as DeltaToken and its own
        /// copy of the deleted-entity list.
        /// </summary>
        private async Task<IList<T>> CollectEntitiesFromSource(IODataRequestExecution execution)
        {
            try
            {
                var result = await execution.Response;
                var entityFromSource = (IODataEntitySet)((IODataResponseSingle)result).Payload;

                var deltaToken = entityFromSource.DeltaPath;
                var deletedEntities = entityFromSource.DeletedEntities;
                // A ConcurrentBag is used because Parallel.ForEach adds from several threads, so
                // the returned list is not in server order.
                var retval = new ConcurrentBag<T>();
                // -1 leaves the degree of parallelism unlimited.
                var options = new ParallelOptions
                {
                    MaxDegreeOfParallelism = -1
                };
                Parallel.ForEach(entityFromSource, options, (oDataEntity) =>
                {
                    T ourEntity = new T()
                    {
                        DeltaToken = deltaToken
                    };

                    if (deletedEntities != null)
                        ourEntity.DeletedEntities = deletedEntities.ToList();

                    Mapper.MapODataToEntity(oDataEntity, ourEntity);
                    // Scalar and complex values are mapped first, then the children marked with
                    // ODataChildrenMapppingAttribute.
                    MapEntityFromOData(ourEntity, oDataEntity);
                    retval.Add(ourEntity);
                });
                return retval.ToList();
            }
            catch (TaskCanceledException taskCanceledException)
            {
                var isCanceled = taskCanceledException.CancellationToken.IsCancellationRequested;
                throw;
            }
            catch (Exception exception)
            {
                var errorMessage = exception.Message;
                throw;
            }
        }

        /// <summary>
        /// Fills each property marked with ODataChildrenMapppingAttribute from the navigation
        /// property it names, mapping every child with a new ODataToEntityMap of the child's type
        /// and recursing so grandchildren are filled too. That navigation property must exist on
        /// oDataEntity, and its content must be an entity set.
        /// </summary>
        private void MapEntityFromOData<T0>(T0 entity, IODataEntity oDataEntity)
        {
            var navPropsInEntity = entity.GetType().GetProperties().Where(p => p.GetCustomAttributes(typeof(ODataChildrenMapppingAttribute), true).Any(x => true)).ToList();
            foreach (var navPropInEntity in navPropsInEntity)
            {
                var navPropAttr = (ODataChildrenMapppingAttribute)Attribute.GetCustomAttribute(navPropInEntity, typeof(ODataChildrenMapppingAttribute));
                var navProp = oDataEntity.GetNavigationProperty(navPropAttr.NavigationPropertyName).NavigationContent as ODataEntitySet;
                var prop = entity.GetType().GetProperty(navPropInEntity.Name);
                if (prop != null)
                {
                    var propType = prop.PropertyType;
                    var propValue = prop.GetValue(entity, null);
                    if (propType.IsGenericType && (propType.GetGenericTypeDefinition() == typeof(List<>)))
                    {
                        // list
                        var listGenericType = propType.GetGenericArguments()[0];
                        // A List<X> property must already hold an instance: each child is mapped
                        // into a new X, which needs a parameterless constructor, and added after
                        // any items the list already holds.
                        foreach (var oDataChildObject in navProp)
                        {
                            var listType = typeof(ODataToEntityMap<>).MakeGenericType(listGenericType);
                            var mapper = Activator.CreateInstance(listType);
                            var childEntityInstance = Activator.CreateInstance(listGenericType);
                            // MapODataToEntity is fetched by name because the child type is only
                            // known at run time.
                            var mapodatatoentity = listType.GetMethod("MapODataToEntity");
                            if (mapodatatoentity != null)
                            {
                                mapodatatoentity.Invoke(mapper, new object[] { oDataChildObject, childEntityInstance });
                            }
                            var addMethod = propValue.GetType().GetMethod("Add");
                            if (addMethod != null)
                            {
                                addMethod.Invoke(propValue, new object[] { childEntityInstance });
                            }
                            MapEntityFromOData(childEntityInstance, oDataChildObject);
                        }
                    }
                    else
                    {
                        // single child object
                        var entityType = typeof(ODataToEntityMap<>).MakeGenericType(propType);
                        var mapper = Activator.CreateInstance(entityType);
                        var childEntityInstance = Activator.CreateInstance(propType);
                        var mapodatatoentity = entityType.GetMethod("MapODataToEntity");
                        if (mapodatatoentity != null)
                        {
                            // Only the first member of the set is used, and an empty set makes
                            // First throw.
                            mapodatatoentity.Invoke(mapper, new object[] { navProp.First(), childEntityInstance });
                        }
                        MapEntityFromOData(childEntityInstance, navProp.First());
                        prop.SetValue(entity, childEntityInstance);
                    }
                }
            }
        }

        /// <summary>
        /// Turns a filter into a resource path, shown here for type Orders: blank gives "Orders()",
        /// text starting with the type name is kept, and a "$" query is appended, so "$top=5"
        /// becomes "Orders()?$top=5". Anything else is returned unchanged.
        /// </summary>
        private string FormatFilter(string filter)
        {
            if (String.IsNullOrWhiteSpace(filter))
                return Mapper.ODataEntityTypeName + "()";

            if (filter.StartsWith(Mapper.ODataEntityTypeName))
                return filter;

            if (filter.StartsWith("$"))
                filter = Mapper.ODataEntityTypeName + "()?" + filter;

            return filter;
        }
    }
}
