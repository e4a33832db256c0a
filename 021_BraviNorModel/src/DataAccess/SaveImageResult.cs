/*
 * Immutable outcome of an image save: a success flag plus the file name used to read the image
 * back.
 */
using System;

namespace BraviNor.Model.DataAccess
{
    public class SaveImageResult
    {
        public SaveImageResult(bool success, string fileName)
        {
            Success = success;
            // The file name check runs even when Success is false, so a failed result still needs
            // a non-blank name or construction throws.
            if(string.IsNullOrWhiteSpace(fileName))
            {
                throw new ArgumentNullException(nameof(fileName));
            }
            FileName = fileName;
        }
        
        public bool Success { get; private set; }

        public string FileName { get; private set; }
    }
}
