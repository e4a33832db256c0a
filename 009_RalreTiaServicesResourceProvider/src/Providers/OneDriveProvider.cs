/*
 * Stores and reads artefacts as items in a Microsoft Graph group drive. Files sit in a folder tree
 * made of the artefacts root, the type name of T, the entity id and an optional transaction-type
 * folder. Adding creates any missing folders one level at a time, creates the item from the
 * transformer's output, then uploads its bytes in a second request. Reading lists a folder's
 * children, opens non-empty subfolders one level deep and transforms each entry. Query options are
 * split up: Expand and OrderBy are taken out and applied after the fetch, and Select, filter and
 * other options are rewritten to Graph strings by TransformQueryOptions.
 */
using System;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Graph;
using RalreTia.Extensions;
using RalreTia.Services.Resource.Core;
using RalreTia.Services.Resource.Core.Model;
using System.Linq;
using System.Collections.Generic;
using RalreTia.Services.Resource.Provider.Artefacts;
using System.IO;
using System.Net.Http;

namespace RalreTia.Services.Resource.Provider.Artefacts.Providers
{
    /// <summary>
    /// Provides access to Artefacts using Graph API and OneDrive
    /// </summary>
    /// <remarks>Can be extensibly customised to access Graph API resources, such as Tasks, Docs, etc.</remarks>
    public class OneDriveProvider : BaseArtefactProvider<IArtefactGraphServiceClientFactory>
    {
        /// <summary>
        /// Converts between artefacts and drive items in both directions; it is set once by the
        /// constructor and cannot be null.
        /// </summary>
        private readonly IArtefactTransformer _transformer;

        /// <summary>
        /// Uses the default factory and transformer and passes a null message handler to the base.
        /// </summary>
        public OneDriveProvider() : this(new ArtefactGraphServiceClientFactory(), new ArtefactTransformer(), null)
        {
        }

        public OneDriveProvider(HttpMessageHandler httpMessageHandler) : this(new ArtefactGraphServiceClientFactory(), new ArtefactTransformer(),httpMessageHandler)
        {
        }

        /// <summary>
        /// Create an instance of <see cref="OneDriveProvider"/>
        /// </summary>
        /// <param name="artefactGraphServiceFactory"></param>
        public OneDriveProvider(IArtefactGraphServiceClientFactory artefactGraphServiceFactory, IArtefactTransformer transformer, HttpMessageHandler httpMessageHandler) : base(artefactGraphServiceFactory, httpMessageHandler)
        {
            // Rejects a null transformer at construction, so later calls can use it without a null
            // check.
            _transformer= transformer ?? throw new ArgumentNullException("transformer");
        }

        /// <summary>
        /// Adds the specified <see cref="Artefact"/> to an anonymous target or tenant
        /// </summary>
        /// <param name="artefact">The <see cref="Artefact"/> to add</param>
        /// <param name="entityId">The Id of the entity to add the artefact to</param>
        /// <param name="details">An optional instance of <see cref="RequestDetails"/></param>
        /// <param name="queryOptions">The search query, can be null</param>
        /// <param name="cancellationToken">The cancellation token</param>
        /// <returns>A <see cref="Task"/> that completes when the artefact has been added</returns>
        protected override async Task OnAddAsync<T>(IGraphServiceClient client, Artefact artefact, string entityId, RequestDetails details, QueryOptions queryOptions, CancellationToken cancellationToken)
        {
            // The same segments as GeneratePaths, joined with Path.Combine, so the separator is
            // the platform's own.
            string filepath = CreateFilePath<T>(artefact, entityId);

            IEnumerable<string> folders = GeneratePaths<T>(artefact, entityId);
            // The folders must exist before the item is created, so the whole chain is checked and
            // created in order first.
            await EnsureOrCreateFolderStructureFromPath<T>(client, details.GroupId, folders.ToArray(), cancellationToken);

            IDriveItemChildrenCollectionRequest req = PrepareQueryOptionsForRequest<IDriveItemChildrenCollectionRequest>(() => _artefactGraphServiceFactory.
                CreateDriveItemFolderRequest<T>(client, details.GroupId, filepath),
                queryOptions);

            // Sends the request built for the target folder, so the new item lands inside that
            // folder.
            await CreateOrOverwriteDriveItem(client, details.GroupId, artefact, req, cancellationToken);
        }

        private IEnumerable<string> GeneratePaths<T>(Artefact artefact, string entityId) where T : ModelBase, new()
        {
            // The order matters because each segment is created under the one before it: the
            // artefacts root, the camel-cased name of T, then the entity id.
            List<string> folders = new List<string> {
                   ArtefactConstants.SageArtefactsFolder,
                   typeof(T).Name.ToCamelCase(),
                   entityId};

            // A blank or whitespace transaction type adds no fourth level.
            if (!string.IsNullOrWhiteSpace(artefact.TransactionType)) folders.Add(artefact.TransactionType);

            return folders;
        }

        /// <summary>
        /// Overload of <see cref="GetAllAsync{T}(string, RequestDetails, QueryOptions, CancellationToken)"/>
        /// </summary>
        /// <param name="client">The Graph Client</param>
        /// <param name="entityId">The Id of the entity this anonymous artefact belongs too</param>
        /// <param name="details">A <see cref="RequestDetails"/> instance</param>
        /// <param name="queryOptions">The search query, can be null</param>
        /// <param name="cancellationToken">The cancellation token</param>
        /// <returns>A <see cref="Task"/> wrapped instance of <see cref="IEnumerable{Artefact}"/></returns>
        protected override async Task<IEnumerable<Artefact>> OnGetAllAsync<T>(IGraphServiceClient client, string entityId, RequestDetails details, QueryOptions queryOptions, CancellationToken cancellationToken)
        {
            // Lists the entity folder with no transaction-type subfolder.
            var query = _artefactGraphServiceFactory.
                   CreateDriveItemChildrenRequest<T>(client, details.GroupId, entityId);

            // Removes Expand and OrderBy from queryOptions itself, so the request built next
            // carries neither and they are applied to the results afterwards.
            QueryOptions extracted = ExtractQueryOptions(queryOptions);

            // The factory lambda only hands back the request that was already built;
            // PrepareQueryOptionsForRequest applies the options that are left.
            IDriveItemChildrenCollectionRequest drives = PrepareQueryOptionsForRequest<IDriveItemChildrenCollectionRequest>(() => query, queryOptions);

            var result = await drives.GetAsync(cancellationToken);

            // The sequence is lazy and is read on the next line, after Expand and OrderBy were
            // removed, so only the remaining options are inspected.
            var members = UnSupportedMembers(queryOptions);
            // The result decides whether items found in subfolders get the subfolder name as their
            // transaction type.
            var canFilter=CheckUnsupportedForSelectOptions(members, queryOptions);
            var artefacts = await GetItemsAndExpandFoldersAndTransformAsync<T>(client,details.GroupId, result, entityId, queryOptions, canFilter);

            // The removed Expand and OrderBy options are applied here to the transformed
            // artefacts.
            return RunQueries(artefacts, extracted);
        }

        /// <summary>
        /// Gets the single <see cref="Artefact"/> by its full path for the specified target or tenant
        /// </summary>
        /// <param name="client">The Graph Client</param>
        /// <param name="entityId">The id of the entity this anonymous artefact belongs to</param>
        /// <param name="filepath">The path of the <see cref="Artefact"/> that should be retrieved</param>
        /// <param name="details">An optional request detail</param>
        /// <param name="queryOptions">The search query, can be null</param>
        /// <param name="cancellationToken">The cancellation token</param>
        /// <returns>A <see cref="Task"/> wrapped instance of <see cref="Artefact"/></returns>
        protected override async Task<Artefact> OnGetAsync<T>(IGraphServiceClient client, string entityId, string filepath, RequestDetails details, QueryOptions queryOptions, CancellationToken cancellationToken)
        {
            // Fails with ArgumentException when the path has no file name part.
            var filename = RetrieveFileName(filepath);
            string folder = DoesArtefactHaveTransactionType(filepath, out string foldername) ? foldername : null;

            var members = UnSupportedMembers(queryOptions);
            // This runs before ExtractQueryOptions, so the Select option is still present when it
            // is checked.
            var additional=AddUnSupportedSelectOptions(members, queryOptions, folder);
            QueryOptions extracted = ExtractQueryOptions(queryOptions);

            var query = PrepareQueryOptionsForRequest<IDriveItemChildrenCollectionRequest>(() => _artefactGraphServiceFactory.
                CreateDriveItemChildrenRequest<T>(client, details.GroupId, entityId, folder), queryOptions);

            // Looks up the file by name among the children of the entity folder, or of its
            // transaction-type folder.
            var item = await GetDriveItemAsync(query, filename, cancellationToken);

            // The listing returns metadata only, so content is fetched in a second request, and
            // only when Expand asks for it.
            if(extracted != null && extracted.TryGetValue(QueryType.Expand, out var expandValue))
            {
                if(DoesExpandContainContent(expandValue))
                {
                    // ResponseContentRead buffers the whole body before the call returns.
                    item.Content = await _artefactGraphServiceFactory.CreateItemContentWithItemIdRequest(client, details.GroupId,item.Id).GetAsync(cancellationToken,HttpCompletionOption.ResponseContentRead);
                }
            }           
            
            // The transaction type is the folder name when no Select is given, or when Select asks
            // for TransactionType; otherwise it is null.
            return await _transformer.TransformDriveItemToArtefactAsync(item, additional.TransactionType);
        }
        protected override QueryOptions TransformQueryOptions(QueryOptions queryOptions)
        {
            // A null input stays null. Pairs that cannot be turned into Graph values come back as
            // the default pair and are dropped.
            if (queryOptions == null) return null;

            var transformed = from o in queryOptions
                              select TransformQueryOptionValuesToString(o) into o1
                              where !o1.Equals(default(KeyValuePair<QueryType, object>))
                              select o1;
            
            // Returns null instead of an empty set when nothing survives the conversion.
            if(transformed.Any())return new QueryOptions { transformed };

            return null;
        }

        protected override IEnumerable<MemberExpression> UnSupportedMembers(QueryOptions options)
        {          
            // For each option, gathers the projected members that DriveItem lacks; the nulls from
            // InvalidMember are dropped.
            if (options == null) return Enumerable.Empty<MemberExpression>();
            return from o in options
                      from z in InvalidMember(o)
                      where z != null
                      select z;
        }

        /// <summary>
        /// Projection expressions built as a new anonymous object or as a single member access are
        /// inspected.
        /// </summary>
        private IEnumerable<MemberExpression> InvalidMember(KeyValuePair<QueryType, object> option)
        {
            // A member counts as unsupported when DriveItem has no public property of the same
            // name. For example, a => a.TransactionType yields that member, because DriveItem has
            // no TransactionType property.
            Type drItem = typeof(DriveItem);

            if (option.Value is Expression<Func<Artefact, object>>)
            {
                var computeVal = option.Value as Expression<Func<Artefact, object>>;

                var properties = ProjectedMembers(computeVal);
                return properties.Select(p => 
                {
                    if (p != null && drItem.GetProperty(p.Member.Name) == null) return p; return null;
                });
            }
         
            // String, integer and filter options are never reported as unsupported.
            return Enumerable.Empty<MemberExpression>();
        }

        private bool CheckUnsupportedForSelectOptions(IEnumerable<MemberExpression> unSupportedMembers, QueryOptions options)
        {
            // With no Select, the caller may attach the transaction type.
            if(options != null && options.TryGetValue(QueryType.Select,out var val))
            {
                // With Select and only supported members, the caller adds no transaction type.
                // With Select, the result is true only when TransactionType is among the
                // unsupported members.
                if (!unSupportedMembers.Any())
                    return false;

                var res = unSupportedMembers.FirstOrDefault(m => m.Member.Name.Equals("TransactionType"));

                return res==null ? false:true;
            }

            return true;
        }

        /// <summary>
        /// The members a projection names: the arguments of a new anonymous object, or the single
        /// member it accesses; an entry that is not a plain member access is null.
        /// </summary>
        private static IEnumerable<MemberExpression> ProjectedMembers(Expression<Func<Artefact, object>> projection)
        {
            // A projection to object wraps value-typed members in a Convert node, so that node is
            // unwrapped before the body is inspected.
            var body = projection.Body is UnaryExpression ? ((UnaryExpression)projection.Body).Operand : projection.Body;
            // Arguments that are not plain member accesses, such as method calls, become null. The
            // callers skip these nulls.
            return body is NewExpression ? (body as NewExpression).Arguments.Select(prop => prop as MemberExpression) : new[] { body as MemberExpression };
        }

        private Artefact AddUnSupportedSelectOptions(IEnumerable<MemberExpression> unSupportedMembers, QueryOptions options, string folder)
        {
            // Only TransactionType is filled in; the returned object carries that one value into
            // the transform.
            Artefact additional = new Artefact();

            if (options != null && options.TryGetValue(QueryType.Select, out var val))
            {
                if (!unSupportedMembers.Any())
                {
                    return additional;
                }
                // With Select, the folder name is kept only when the projection names
                // TransactionType, which Graph cannot select itself.
                additional.TransactionType = unSupportedMembers.FirstOrDefault(m => m.Member.Name.Equals("TransactionType"))==null?  null: folder;
                return additional;

            }
            // With no Select, the folder name always becomes the transaction type.
            additional.TransactionType = folder;
            return additional;

        }

        private QueryOptions ExtractQueryOptions(QueryOptions queryOptions)
        {
            // A null input returns null, which the callers test before using the extracted
            // options.
            if (queryOptions == null) return queryOptions;

            QueryOptions extracted = new QueryOptions();
            ExtractOption(QueryType.Expand, queryOptions, extracted);
            ExtractOption(QueryType.OrderBy, queryOptions, extracted);

            return extracted;
        }

        /// <summary>
        /// A string matches the camel-cased "Content", ignoring case. A projection matches when any
        /// of its members is named that way. Any other value, filters included, never matches.
        /// </summary>
        private bool DoesExpandContainContent(object queryOption)
        {
            if(queryOption is string)
            {
                return (queryOption as string).Equals("Content".ToCamelCase(), StringComparison.InvariantCultureIgnoreCase);
            }
            else if (queryOption is Expression<Func<Artefact, object>>)
            {
                var computeVal = queryOption as Expression<Func<Artefact, object>>;

                var properties = ProjectedMembers(computeVal);
                var correctProp = properties.Where(p => p != null && p.Member.Name.Equals("Content".ToCamelCase(), StringComparison.InvariantCultureIgnoreCase)).FirstOrDefault();
                if(correctProp == null)
                {
                    return false;
                }
                else return true;

            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Handles queryoption value and tranforms its value to string if necessary
        /// </summary>
        /// <param name="option"></param>
        /// <returns></returns>
        private KeyValuePair<QueryType, object> TransformQueryOptionValuesToString(KeyValuePair<QueryType, object> option)
        {
            // Integer values, such as paging counts, pass through unchanged. They are checked
            // before IConvertible because int also implements IConvertible.
            if (option.Value is int) return option;
            
            // Allow IConvertibles directly and pass their string values through
            if (option.Value is IConvertible)
            {
                var conVal = option.Value as string;
                // Graph returns only the selected fields, and the transform needs file and folder
                // to tell items apart, so both are appended to any Select.
                if (option.Key == QueryType.Select) EnsureSelectContainsFileAndFolder(ref conVal);

                return new KeyValuePair<QueryType, object>(option.Key, conVal);
            }

            if (option.Value is Expression<Func<Artefact, object>>)
            { 
                // Projections become Graph select strings, and predicates become filter strings,
                // through QueryableExpressionBuilder.
                return TransformExpression<object>(option);
            }

            if (option.Value is Expression<Func<Artefact, bool>>)
            {
                return TransformExpression<bool>(option);
            }

            // Any other kind of value yields the default pair, which TransformQueryOptions drops.
            return default(KeyValuePair<QueryType, object>);
        }

        /// <summary>
        /// Transforms the value of a <see cref="KeyValuePair{QueryType, object}"/> from <see cref="Expression{Func{Artefact, T}}"/> to <see cref="string"/>
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="option"></param>
        /// <returns></returns>
        private KeyValuePair<QueryType, object> TransformExpression<T>(KeyValuePair<QueryType, object> option)
        {
            // Convert to OneDrive DriveItem
            var computeVal = option.Value as Expression<Func<Artefact, T>>;
            var expval = QueryableExpressionBuilder.ConvertArtefactExpression(computeVal);
            // When the conversion fails it returns null; the option is then dropped instead of
            // being sent as a null value.
            if (option.Key == QueryType.Select && expval != null) EnsureSelectContainsFileAndFolder(ref expval);

            if (expval != null)
            {
                return new KeyValuePair<QueryType, object>(option.Key, expval);
            }

            return default(KeyValuePair<QueryType, object>);
        }

        /// <summary>
        /// File and Folder are required fields, ensure they are in the select
        /// </summary>
        /// <param name="value"></param>
        private void EnsureSelectContainsFileAndFolder(ref string value)
        {
            // The check is a substring test. For example, "name,size" becomes
            // "name,size,file,folder", and "name,file" gains only ",folder".
            if (!value.Contains("file"))
            {
                value = value + "," + "file";
            }
            if (!value.Contains("folder"))
            {
                value = value + "," + "folder";
            }
        }

        private async Task<DriveItem> GetDriveItemAsync(IDriveItemChildrenCollectionRequest itemsReq, string filename, CancellationToken cancellationToken)
        {
            // Single quotes are doubled, as OData string literals need. For example, o'brien.pdf
            // becomes name eq 'o''brien.pdf'.
            var filter = $"name eq '{filename?.Replace("'", "''")}'";

            // When several children match, the first one returned is used.
            DriveItem item = (await itemsReq.Filter(filter).GetAsync(cancellationToken))?.FirstOrDefault();
            
            // A missing item, or one without an id, is reported as an ArgumentException that names
            // the file.
            if (item?.Id == null)
            {
                throw new ArgumentException(string.Format(ArtefactConstants.UnableToGetDriveItem, filename));
            }
            return item;
        }

        async private Task<IEnumerable<Artefact>>GetItemsAndExpandFoldersAndTransformAsync<T>(IGraphServiceClient client, string groupId, IDriveItemChildrenCollectionPage results, string entityId, QueryOptions options, bool addTransactionType = true) 
            where T : ModelBase, new()
        {
            // Empty folders are skipped. Only one level of subfolders is opened; anything below
            // that is transformed as returned.
            IEnumerable<DriveItem> artifacts = results.Where(result => (result.Folder != null && result.Folder.ChildCount > 0) || result.File != null);

            IList<Task<Artefact>> tasks = new List<Task<Artefact>>();
            foreach (var item in artifacts)
            {
                if (item.File != null)
                {
                    // Each transform runs on the thread pool. Task.WhenAll returns results in the
                    // order the tasks were added, not in the order they complete.
                    tasks.Add(Task.Run(() => _transformer.TransformDriveItemToArtefactAsync(item)));
                }
                else
                {
                    // The subfolder is addressed by name under the entity folder, using the same
                    // query options as the parent listing.
                    var query = PrepareQueryOptionsForRequest<IDriveItemChildrenCollectionRequest>(() => _artefactGraphServiceFactory.
                                                  CreateDriveItemChildrenRequest<T>(client, groupId, entityId, item.Name), options);

                    var subResult = await query.GetAsync();
                    foreach (var subItem in subResult)
                    {
                        // When the flag is set, the subfolder name becomes the transaction type of
                        // each child. For example, an item in the folder "sale" gets "sale".
                        tasks.Add(Task.Run(() => addTransactionType?_transformer.TransformDriveItemToArtefactAsync(subItem, item.Name): _transformer.TransformDriveItemToArtefactAsync(subItem)));
                    }

                }
            }

            return await Task.WhenAll(tasks.AsEnumerable());
        }
        
        private async Task CreateOrOverwriteDriveItem(IGraphServiceClient client, string groupId, Artefact artefact, IDriveItemChildrenCollectionRequest req, CancellationToken cancellationToken)
        {
            // The bytes are taken off the artefact before it is transformed, so the metadata
            // request does not carry them. The caller's artefact keeps Content set to null
            // afterwards.
            byte[] content = null;
            if (artefact.Content != null)
            {
                content = artefact.Content;
                artefact.Content = null;
            }

            var driveItem = _transformer.TransformArtefactToDriveItem(artefact);
            // The new item's id from this response is the target of the content upload that
            // follows.
            var result = await req.AddAsync(driveItem, cancellationToken);

            if (content != null)
            {
                string itemId = result.Id;
                var contentReq = _artefactGraphServiceFactory.CreateItemContentWithItemIdRequest(client, groupId, itemId);
                using (var stream = new MemoryStream(content))
                {
                    // The content goes into a separate PUT on the created item, read from an
                    // in-memory stream that is disposed once the upload is done.
                    await contentReq.PutAsync<DriveItem>(stream);
                }
            }
        }

        private string CreateFilePath<T>(Artefact artefact, string entityId) where T : ModelBase
        {
            // A null or empty transaction type leaves the path at the entity folder; otherwise the
            // transaction type is appended as one more level.
            if (string.IsNullOrEmpty(artefact.TransactionType))
            {
                return Path.Combine(ArtefactConstants.SageArtefactsFolder, typeof(T).Name.ToCamelCase(), entityId);
            }

            return Path.Combine(ArtefactConstants.SageArtefactsFolder, typeof(T).Name.ToCamelCase(), entityId, artefact.TransactionType);
        }

        private string RetrieveFileName(string filepath)
        {
            // Takes the part after the last separator. For example, "x/y/report.pdf" gives
            // "report.pdf", while "x/y/" gives an empty string and throws.
            var filename = Path.GetFileName(filepath);
            if (string.IsNullOrWhiteSpace(filename))
            {
                throw new ArgumentException(ArtefactConstants.NoFileNameFound);
            }

            return filename;
        }
        /// <summary>
        /// Moves an entry out of options and into extracted, so the caller's QueryOptions loses it.
        /// </summary>
        private void ExtractOption(QueryType type, QueryOptions options, QueryOptions extracted)
        {
            if (options.TryGetValue(type, out var val))
            {              
                extracted.Add(type, val);
                options.Remove(type);
            }
        }

        #region Directories

        private async Task EnsureOrCreateFolderStructureFromPath<T>(IGraphServiceClient client, string groupId, string[] folders, CancellationToken cancellationToken) where T : ModelBase, new()
        {
            // Builds the path up segment by segment: for segments A, B and C it checks A, then A,
            // delimiter, B, then A, delimiter, B, delimiter, C. Each missing level is created
            // under the level before it.
            string currentPath = null;
            string previousPath = null;
            
            for (int idx=0;idx<folders.Length;idx++)
            {
                string folderName = folders[idx];

                if (idx==0)
                {
                    currentPath = currentPath + folderName;
                }
                else currentPath = currentPath + ArtefactConstants.DelimiterBackslash.ToString() + folderName;

                // At the last segment, a path that contains a dot is taken to be a file name and
                // is not created as a folder.
                if ((currentPath.Contains(".") && (folders.Length - 1 == idx))) continue;
                try
                {
                    var req = _artefactGraphServiceFactory.CreateDriveItemFolderRequest<T>(client, groupId, currentPath);
                    // Only the ItemNotFound error leads to creating the folder; every other
                    // service error is rethrown.
                    await req.GetAsync(cancellationToken);
                }
                catch (ServiceException ex)
                {
                    if (!ex.Error.Code.Equals(ArtefactConstants.ItemNotFound, StringComparison.InvariantCultureIgnoreCase))
                    {
                        throw;
                    }

                    // The folder being created takes the last segment as its name.
                    var folder = new DriveItem { Name = folderName, Folder = new Folder() };
                    var driveReq = _artefactGraphServiceFactory.CreateDriveItemRequestBuilder(client, groupId);

                    // Only adds path if previous path exists
                    if (!folderName.Equals(ArtefactConstants.SageArtefactsFolder, StringComparison.InvariantCultureIgnoreCase))
                        driveReq = driveReq.ItemWithPath(previousPath);

                    await driveReq.Children.Request().AddAsync(folder);
                }
                finally
                {
                    // This runs whether the level already existed or was just created, so the next
                    // level always has its parent path set.
                    previousPath = currentPath;
                }
            }
        }
        #endregion
    }
}
