/*
 * Builds the list of capture companies a user can see by reading unified groups from Microsoft
 * Graph and checking each one against a resource service. GetCompaniesAsync fetches the groups
 * with a fixed field selection and then runs one task per group. Each task parses company metadata
 * through the metadata reader and asks the resource service whether the user holds the capture
 * role. Only then does it attach the matching resource record and, when that record has no schema,
 * a default schema name taken from the settings. Groups that fail a step drop out as null, and the
 * rest are filtered by IsValidForCapture.
 */
using Microsoft.Graph;
using BraviNor.DataAccess.Remote.Graph;
using BraviNor.DataAccess.Remote.Graph.Interfaces;
using BraviNor.DataAccess.Remote.Interfaces;
using BraviNor.Model;
using BraviNor.Model.Authentication;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace BraviNor.DataAccess.Remote
{
    public class CompanyProvider : ICompanyProvider
    {
        #region Fields
        private readonly IRequestBuilder _graphRequestBuilder;
        private readonly IServiceClientFactory _clientFactory;
        private readonly IGroupMetadataReader _metadataReader;
        private readonly IResourceServiceFacade _resourceService;
        #endregion
        #region Constructors
        /// <summary>
        /// The parameterless constructor wires in the concrete default collaborators; the other
        /// constructor lets callers supply their own and rejects any null.
        /// </summary>
        public CompanyProvider()
            : this(new ServiceClientFactory(), new RequestBuilder(), new GroupMetadataReader(), new ResourceServiceFacade()) { }

        public CompanyProvider(IServiceClientFactory clientFactory, IRequestBuilder graphRequestBuilder, IGroupMetadataReader metadataReader, IResourceServiceFacade resourceService)
        {
            _clientFactory = clientFactory ?? throw new ArgumentNullException(nameof(clientFactory));
            _graphRequestBuilder = graphRequestBuilder ?? throw new ArgumentNullException(nameof(graphRequestBuilder));
            _metadataReader = metadataReader ?? throw new ArgumentNullException(nameof(metadataReader));
            _resourceService = resourceService ?? throw new ArgumentNullException(nameof(resourceService));
        }
        #endregion
        #region Public Methods
        /// <summary>
        /// A failure while building the client, fetching groups or awaiting the per-group tasks is
        /// rethrown as an ApplicationException, with the original as the inner exception. Parsing,
        /// access and resource errors are mostly swallowed inside the helpers, so one bad group
        /// normally just drops out instead of failing the whole call.
        /// </summary>
        public async Task<IEnumerable<Company>> GetCompaniesAsync(AuthenticationContext authContext)
        {
            try
            {
                IGraphServiceClient client = _clientFactory.BuildServiceClient(authContext);

                // The extension property is requested by name so that it appears in AdditionalData
                // for the metadata reader; Description is needed too, because the reader tries it
                // first.
                string[] selections = new string[] { "extlri6wn9h_overdriveCompany", "Id", "CreatedDateTime", "Description", "DisplayName", "GroupTypes" };
                var groups = await _graphRequestBuilder.BuildGetUnifiedGroupsRequest(client, selections).GetAsync();
                // Each group becomes its own task, so resource-service calls for different groups
                // run at the same time; results come back in group order, with null marking a
                // rejected group.
                var tasks = groups.Select(async g =>
                {
                    return await Task.Run(async () =>
                    {
                        bool isValid = TryParseCompany(g, out Company parsedCompany);
                        if (isValid)
                        {
                            // The access check runs before any resource lookup, so a group where
                            // the user lacks the capture role costs only one resource-service
                            // call.
                            isValid = await TryDetermineCompanyIsAccessible(parsedCompany, authContext);
                        }
                        if (isValid)
                        {
                            await AttemptToAppendCompanyResource(parsedCompany, authContext);
                            return parsedCompany;
                        }
                        return null;
                    });
                });

                var companies = await Task.WhenAll(tasks);
                // The returned sequence is a deferred Where over the array, so IsValidForCapture
                // is evaluated only when the caller enumerates it.
                return companies.Where(comp => comp != null && comp.IsValidForCapture);
            }
            catch (Exception ex)
            {
                throw new ApplicationException("Failed to read remote companies", ex);
            }
        }
        #endregion
        #region Private Methods
        /// <summary>
        /// Attempts to find and extract the corresponding capture company from the resource service which corresponds to the company.
        /// </summary>
        /// <param name="company">The company against which a resource record will be attempted.</param>
        /// <param name="context">The authentication context which identifies the user. All requests in the query will use this as authentication.</param>
        private async Task AttemptToAppendCompanyResource(Company company, AuthenticationContext context)
        {
            // Exceptions from context creation, the lookup, record selection or schema retrieval
            // are swallowed here, so the company is still returned, possibly without Resource or
            // DefaultSchemaName.
            try
            {
                ResourceAuthenticationContext resAuthContext = company.CreateResourceContext(context);
                var companies = await _resourceService.GetCompaniesAsync(resAuthContext);
                if (companies != null && companies.Any()) //Resource found:
                {
                    company.Resource = companies.First(comp => comp.HasValidName && comp.HasValidIdentifier);
                    // A default schema is fetched only when the selected record names none, which
                    // gives the company a fallback schema.
                    if (company.Resource != null && string.IsNullOrWhiteSpace(company.Resource.Schema))
                    {
                        await TryAppendDefaultSchemaName(company, resAuthContext);
                    }
                }
            }
            catch (Exception ex) { }
        }

        /// <summary>
        /// Attempts to parse a capture company out of the input group.
        /// </summary>
        /// <param name="group">The provided microsoft group, against which to parse</param>
        /// <param name="company">The company data, if successfully parsed/existed.</param>
        /// <returns>True if parsed successfully, otherwise False.</returns>
        private bool TryParseCompany(Group group, out Company company)
        {
            company = null;
            try
            {
                // A null group, or one without valid dataset metadata, gives false with company
                // null; the version is turned into a string, and missing role flags default to
                // false.
                if (group != null && _metadataReader.TryExtractDatasetMetadata(group, out var datasetMetadata))
                {
                    company = new Company(new Company.MicrosoftGroupIdentifier(group.Id, group.DisplayName))
                    {
                        Dataset = new Company.DatasetMetadata()
                        {
                            Id = datasetMetadata.DatasetIdentifier,
                            Version = datasetMetadata.ApplicationData?.Version?.ToString(),
                            AreRolesApplied = datasetMetadata.ApplicationData?.AreRolesApplied ?? false,
                            IsRolesEnabled = datasetMetadata.ApplicationData?.IsRolesEnabled ?? false,
                        },
                    };
                    return true;
                }
            }
            catch (Exception ex) { ex.ToString(); }
            return false;
        }

        /// <summary>
        /// Attempts to determine if the company is validly accessible by querying the resource service for the capture role.
        /// </summary>
        /// <param name="company">The company to resolve access for.</param>
        /// <param name="authContext">The provided authentication context</param>
        private async Task<bool> TryDetermineCompanyIsAccessible(Company company, AuthenticationContext authContext)
        {
            // These null checks sit outside the try, so they throw instead of returning false; any
            // failure in the resource call itself is reported as no access.
            if (company == null) throw new ArgumentNullException(nameof(company));
            if (authContext == null) throw new ArgumentNullException(nameof(authContext));
            try
            {
                ResourceAuthenticationContext resAuthContext = company.CreateResourceContext(authContext);
                return await _resourceService.HasCaptureRoleAsync(resAuthContext);
            }
            catch (Exception ex) { ex.ToString(); }
            return false;
        }
        /// <summary>
        /// Attempts to retrieve and extract the default schema name from the settings api for the resource service.
        /// </summary>
        private async Task<bool> TryAppendDefaultSchemaName(Company company, ResourceAuthenticationContext context)
        {
            // There is no try here, so exceptions propagate to AttemptToAppendCompanyResource,
            // which swallows them. Only the first setting flagged as contract is consulted; if it
            // is missing or its default schema does not parse, the company is left unchanged and
            // false is returned.
            var settings = await _resourceService.GetSettingsAsync(context);
            if (settings != null && settings.Any())
            {
                BraviNor.Model.Resource.Setting contractSetting = settings.FirstOrDefault(setting => setting.IsContract);
                if (contractSetting != null && contractSetting.TryParseDefaultSchema(out string defaultSchema))
                {
                    company.DefaultSchemaName = defaultSchema;
                    return true;
                }
            }
            return false;
        }
        #endregion
    }
}
