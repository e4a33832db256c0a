/*
 * Reports the selected company and its schema name from a state provider, and loads that schema's
 * menu items through a schema provider. Menu lookup needs a selected company, and lookup failures
 * are rewrapped.
 */
using BraviNor.Core.Interfaces;
using BraviNor.Localization;
using BraviNor.Localization.Interfaces;
using BraviNor.Model;
using BraviNor.Model.Exception;
using static BraviNor.Model.Schema.RegionalSchema;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BraviNor.Core
{
    public class ApplicationStateService : IApplicationStateService
    {
        private IApplicationStateProvider _stateProvider;
        private ISchemaProvider _schemaProvider;

        /// <summary>
        /// Uses a new ResourceService as the state provider and a new SchemaProvider.
        /// </summary>
        public ApplicationStateService() : this(new ResourceService(), new SchemaProvider())
        {

        }

        public ApplicationStateService(IApplicationStateProvider stateProvider, ISchemaProvider schemaProvider)
        {
            _stateProvider = stateProvider ?? throw new ArgumentNullException(nameof(stateProvider));
            _schemaProvider = schemaProvider ?? throw new ArgumentNullException(nameof(schemaProvider));
        }

        public Company SelectedCompany => _stateProvider.SelectedCompany;

        /// <summary>
        /// Yields null instead of throwing when no company is selected.
        /// </summary>
        public string CurrentSchema => _stateProvider.SelectedCompany?.SchemaName;

        public async Task<IEnumerable<MenuItem>> GetMenuStateAsync()
        {
            // This throws before the try block, so the catch below never wraps it.
            Company company = SelectedCompany ?? throw new NoCompanySelectedException();

            try
            {
                var schema = await _schemaProvider.GetSchemaAsync(company);
                return schema.MenuItems;
            }
            catch(Exception ex)
            {
                // Any lookup failure surfaces as ApplicationException with the original exception
                // kept as inner.
                throw new ApplicationException("Failed to retrieve menu item state", ex);
            }
        }
    }
}
