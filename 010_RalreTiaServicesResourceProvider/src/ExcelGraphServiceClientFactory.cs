/*
 * Builds Microsoft Graph request objects that address an Excel workbook stored in a group's drive,
 * without executing them. Each generic method turns the type T into a file path through the
 * Transformer, passing isSensitive along. Where a worksheet is needed, the worksheet name is T's
 * name in camel case. Table-level calls also take a table id. A session id from
 * GetWorkbookCreateSessionRequest can be sent in the workbook-session-id header on row requests,
 * and must be sent to GetWorkbookCloseSessionRequest.
 */
using RalreTia.Components;
using RalreTia.Extensions;
using RalreTia.Services.Resource.Provider.Graph;
using System;
using System.Collections.Generic;

using Microsoft.Graph;

namespace RalreTia.Services.Resource.Provider.Excel
{
    public class ExcelGraphServiceClientFactory : GraphServiceClientFactory, IExcelGraphServiceClientFactory
    {

        /// <summary>
        /// Gets the transformer.
        /// </summary>
        /// <value>
        /// The transformer.
        /// </value>
        public ExcelTransformer Transformer { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExcelGraphServiceClientFactory"/> class.
        /// </summary>
        /// <param name="transformer">The transformer.</param>
        /// <exception cref="ArgumentNullException">transformer
        /// </exception>
        public ExcelGraphServiceClientFactory(ExcelTransformer transformer)
        {
            // A null transformer is rejected here because every generic builder calls
            // Transformer.Transform to get the file path.
            Transformer = transformer ?? throw new ArgumentNullException(nameof(transformer));
        }


        /// <summary>
        /// Targets the column collection of one table in the worksheet named after T.
        /// </summary>
        public IWorkbookTableColumnsCollectionRequest GetWorkBookColumnCollectionRequest<T>(IGraphServiceClient client, string groupId, string tableId, bool isSensitive = false)
        {
            return client.Groups[groupId]
                .Drive
                .Root
                .ItemWithPath(Transformer.Transform<T>(isSensitive)).Workbook.Worksheets[typeof(T).Name.ToCamelCase()]
                .Tables[tableId]
                .Columns
                .Request();
        }

        /// <summary>
        /// Lists every table in T's worksheet and needs no table id.
        /// </summary>
        public IWorkbookWorksheetTablesCollectionRequest GetWorkbookTableCollectionRequest<T>(IGraphServiceClient client, string groupId, bool isSensitive = false)
        {
            return client.Groups[groupId].Drive.Root
                .ItemWithPath(Transformer.Transform<T>(isSensitive)).Workbook.Worksheets[typeof(T).Name.ToCamelCase()].Tables.Request();
        }


        public IWorkbookTableRowsCollectionRequest GetWorkbookTableRowsCollectionRequest<T>(IGraphServiceClient client, string groupId, string tableId, string sessionId = null, bool isSensitive = false)
        {
            var driveRequest = client.Groups[groupId].Drive.Root
              .ItemWithPath(Transformer.Transform<T>(isSensitive))
              .Workbook.Worksheets[typeof(T).Name.ToCamelCase()]
              .Tables[tableId].Rows;

            // A null, empty or whitespace sessionId sends the request without the session header,
            // so Graph handles it outside any workbook session.
            return string.IsNullOrWhiteSpace(sessionId)
                ? driveRequest.Request()
                : driveRequest.Request(new List<Option>()
                { new HeaderOption(Constants.WORKBOOK_SESSION_ID_HEADER, sessionId) });
        }

        /// <summary>
        /// persistChanges is passed to Graph's createSession; false opens a session whose edits are
        /// not saved to the file.
        /// </summary>
        public IWorkbookCreateSessionRequest GetWorkbookCreateSessionRequest<T>(IGraphServiceClient client, string groupId, bool persistChanges = true, bool isSensitive = false)
        {
            return client.Groups[groupId]
                .Drive.Root.ItemWithPath(Transformer.Transform<T>(isSensitive))
                .Workbook.CreateSession(persistChanges).Request();

        }

        public IWorkbookCloseSessionRequest GetWorkbookCloseSessionRequest<T>(IGraphServiceClient client, string groupId, string sessionId, bool isSensitive = false)
        {
            // Unlike the row requests, closing needs a session id, and a whitespace-only id is
            // rejected too, with ArgumentNullException.
            if (string.IsNullOrWhiteSpace(sessionId))
            {
                throw new ArgumentNullException(nameof(sessionId));
            }

            return client.Groups[groupId]
                .Drive.Root
                .ItemWithPath(Transformer.Transform<T>(isSensitive))
                .Workbook.CloseSession().Request(new List<Option>() { new HeaderOption(Constants.WORKBOOK_SESSION_ID_HEADER, sessionId) });
        }



        /// <summary>
        /// Addresses the drive item for the file itself, not its workbook.
        /// </summary>
        public IDriveItemRequest GetOneDriveItemRequest<T>(IGraphServiceClient client, string groupId, bool isSensitive = false)
        {
            return client.Groups[groupId]
                .Drive.Root
                .ItemWithPath(Transformer.Transform<T>(isSensitive))
                .Request();
        }

        public IDriveItemChildrenCollectionRequest GetOneDriveSageDataChildrenRequest(IGraphServiceClient client, string groupId)
        {
            // This path comes from configuration instead of the Transformer, so this builder needs
            // no type parameter.
            var dataFolder = ConfigurationValueResolver.ResolveConfigurationValue<string>(Constants.DATA_FOLDER, Constants.EXCEL_PATH);
            return client.Groups[groupId]
             .Drive.Root.ItemWithPath(dataFolder).Children.Request();


        }

        public IWorkbookTableRowItemAtRequest GetWorkbookTableRowRequest<T>(IGraphServiceClient client, string groupId, string tableId, int rowIndex, string sessionId = null, bool isSensitive = false)
        {

            // Only negative indexes are rejected here; an index past the last row is not checked
            // before the request is built. Graph's itemAt is zero-based, so 0 is the first data
            // row.
            if ( rowIndex < 0 ) {
                throw new ArgumentOutOfRangeException(nameof(rowIndex) , "Row index cannot be less than 0");
            }
            var driveRequest = client.Groups[groupId]
               .Drive.Root.ItemWithPath(Transformer.Transform<T>(isSensitive))
               .Workbook.Worksheets[typeof(T).Name.ToCamelCase()]
               .Tables[tableId].Rows.ItemAt(rowIndex);

            // Uses the same session-header rule as GetWorkbookTableRowsCollectionRequest.
            return string.IsNullOrWhiteSpace(sessionId) ? driveRequest.Request() : driveRequest.Request(new List<Option>() { new HeaderOption(Constants.WORKBOOK_SESSION_ID_HEADER, sessionId) });






        }
    }
}
