/*
 * Builds an image artefact file name from a transaction: its created time, a space, a transaction
 * code and a .jpg extension. The constructor computes both parts once, and ToString joins them.
 */
using BraviNor.Model.Transaction;
using System;
using System.Linq;

namespace BraviNor.DataAccess.Remote
{
    public class ImageArtefactFilenameBuilder
    {
        /// <summary>
        /// Puts a hyphen between hour and minute in place of a colon and uses a 24-hour clock.
        /// </summary>
        private const string _ArtefactSchemaCreatedFormat = "yyyy-MM-dd HH-mm";
        private const string _ArtefactSchemaSeparation = " ";
        private const string _ArtefactSchemaExtension = "jpg";

        public ImageArtefactFilenameBuilder(TransactionBase transaction)
        {
            if(transaction == null) throw new ArgumentNullException(nameof(transaction));
            Created = transaction.Created.ToString(_ArtefactSchemaCreatedFormat);
            Code = GetArtefactFileCode(transaction);
        }

        public string Created { get; private set; }
        public string Code { get; private set; }

        public string Separation { get { return _ArtefactSchemaSeparation; } }
        public string Extension { get { return _ArtefactSchemaExtension; } }

        public override string ToString()
        {
            // For example, the code INV42 gives the created text, a space, then INV42.jpg.
            return Created + Separation + Code + "." + Extension;
        }

        private string GetArtefactFileCode(TransactionBase transaction)
        {
            // Ledger transactions use Ref, and image-only transactions use their resource context;
            // any other type, or a blank code, throws, so no name is built without a code.
            string code = transaction is LedgerTransaction ? (transaction as LedgerTransaction).Ref : 
                transaction is ImageOnlyTransaction ? GetImageOnlyArtefactFileCode(transaction as ImageOnlyTransaction) : null;
            if (string.IsNullOrWhiteSpace(code))
            {
                throw new ApplicationException("Could not determine schema artefact code from transaction");
            }
            return code;
        }

        private string GetImageOnlyArtefactFileCode(ImageOnlyTransaction transaction)
        {
            var resContext = transaction?.GetResourceContext();
            // Code is preferred; a blank Code falls back to the context Id, which the caller still
            // rejects if it is blank.
            if (string.IsNullOrWhiteSpace(resContext?.Code))
            {
                return resContext?.Id;
            }
            return resContext.Code;
        }
    }
}
