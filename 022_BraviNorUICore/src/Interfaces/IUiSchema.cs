/*
 * UI schema contract: locale, version and delimiter strings plus an array of capture transactions.
 * Callers look one up by UICaptureTransactionType, list the available ones and track which type is
 * current.
 */
using System;
using BraviNor.Model;
using BraviNor.UI.Core.Extensions;

namespace BraviNor.UI.Core.Interfaces
{
    public interface IUISchema
    {
        string Locale { get; set; }

        string Version { get; set; }

        IUICaptureTransaction[] CaptureTransations { get; set; }

        IUICaptureTransaction GetCaptureTransation(UICaptureTransactionType captureTransaction);

        IUICaptureTransaction[] AvailableTransactions();
 
        UICaptureTransactionType CurrentCaptureTransaction { get; set; }

        string UILocale { get; set; }
        string Delimiter { get; set; }
    }
}
