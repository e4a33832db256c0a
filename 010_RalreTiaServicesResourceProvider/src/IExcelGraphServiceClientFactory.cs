/*
 * Describes a Graph client factory that builds workbook, table, row, session and drive requests
 * for a model type, and exposes the ExcelTransformer used to map the rows.
 */
using Microsoft.Graph;
using RalreTia.Services.Resource.Provider.Graph;

namespace RalreTia.Services.Resource.Provider.Excel
{
    public interface IExcelGraphServiceClientFactory : IGraphServiceClientFactory
    {
        IWorkbookTableColumnsCollectionRequest GetWorkBookColumnCollectionRequest<T>(IGraphServiceClient client, string groupId, string tableId, bool isSensitive = false);

        IWorkbookWorksheetTablesCollectionRequest GetWorkbookTableCollectionRequest<T>(IGraphServiceClient client, string groupId, bool isSensitive = false);

        /// <summary>
        /// The session id is optional, so row requests can run with or without a workbook session.
        /// </summary>
        IWorkbookTableRowsCollectionRequest GetWorkbookTableRowsCollectionRequest<T>(IGraphServiceClient client, string groupId, string tableId, string sessionId = null, bool isSensitive = false);

        /// <summary>
        /// Changes made in the session are kept unless persistChanges is false.
        /// </summary>
        IWorkbookCreateSessionRequest GetWorkbookCreateSessionRequest<T>(IGraphServiceClient client, string groupId, bool persistChanges = true, bool isSensitive = false);

        IWorkbookCloseSessionRequest GetWorkbookCloseSessionRequest<T>(IGraphServiceClient client, string groupId, string sessionId, bool isSensitive = false);

        IDriveItemRequest GetOneDriveItemRequest<T>(IGraphServiceClient client, string groupId, bool isSensitive = false);

        /// <summary>
        /// Unlike the other request builders, this one takes no model type or sensitivity flag.
        /// </summary>
        IDriveItemChildrenCollectionRequest GetOneDriveSageDataChildrenRequest(IGraphServiceClient client, string groupId);

        ExcelTransformer Transformer { get; }

        /// <summary>
        /// Addresses a single row by its numeric index, optionally within a workbook session.
        /// </summary>
        IWorkbookTableRowItemAtRequest GetWorkbookTableRowRequest<T>(IGraphServiceClient client, string groupId, string tableId, int rowIndex, string sessionId = null, bool isSensitive  = false);
    }
}
