namespace RalreTia.Services.Resource.Request
{
    using RalreTia.Services.Resource.Core;
    using RalreTia.Services.Resource.Core.Interfaces;
    using RalreTia.Services.Resource.Core.Model.MetaData;
    using System;
    using Model = Core.Model;

    /// <summary>
    /// The request builder for generically accessing entities
    /// </summary>
    public interface IGenericEntityCollectionRequestBuilder
    {
        /// <summary>
        /// Creates a Generic Entity Collection Request
        /// </summary>
        /// <typeparam name="T">The entity type to query</typeparam>
        /// <returns>An entity Collection Request object for the given type</returns>
        IQueryableEntityCollectionRequest<T> Request<T>() where T : Model.ModelBase, new();

        /// <summary>
        /// Creates a Generic Entity Collection Request
        /// </summary>
        /// <typeparam name="T">The entity type to query</typeparam>
        /// <param name="options">The query parameters for the request</param>
        /// <returns>An entity Collection Request object for the given type</returns>
        IQueryableEntityCollectionRequest<T> Request<T>(QueryOptions options) where T : Model.ModelBase, new();

        /// <summary>
        /// Creates a MetaData Request
        /// </summary>
        /// <typeparam name="T">The entity Type to query</typeparam>
        /// <returns>Un entity Metadata Request object for the entity type.</returns>
        IMetaDataRequest<T> MetaData<T>() where T : BaseMetaData, new();
    }
}
