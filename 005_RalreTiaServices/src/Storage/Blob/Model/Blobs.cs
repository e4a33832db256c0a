using System;

namespace RalreTia.Services.Storage.Blob.Model
{
    /// <summary>
    /// Discriminate types for an upload
    /// </summary>
    public enum Upload_Type
    {
        /// <summary>
        /// Each value matches one Blob subclass, which sets it in its constructor.
        /// </summary>
        ARRAY,
        FILE,
        STREAM,
        TEXT
    }

    /// <summary>
    /// Discriminate type for a blob
    /// </summary>
    public enum Blob_Type
    {
        /// <summary>
        /// FILE metadata carries a size; DIRECTORY metadata has a null size.
        /// </summary>
        FILE,
        DIRECTORY
    }

    /// <summary>
    /// Abstract  blob object
    /// </summary>
    public abstract class Blob<T>
    {
        #region Properties

        /// <summary>
        /// Reference to where the blob should be stored
        /// </summary>
        public string Reference { get; }

        /// <summary>
        /// Content of the blob
        /// </summary>
        public T Content { get; }

        /// <summary>
        /// Type of blob upload
        /// </summary>
        public Upload_Type BlobType { get; protected set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Constructs a blob object
        /// </summary>
        /// <param name="reference">Directory reference to where the file should be stored (not including filename)</param>
        public Blob(string reference, T content)
        {
            // Reference and Content are read-only after construction; only BlobType may be set,
            // and only by a subclass.
            Reference = reference;
            Content = content;
        }

        #endregion
    }

    /// <summary>
    /// Concrete upload object associated with a path as bytes
    /// </summary>
    public sealed class ArrayBlob : Blob<byte[]>
    {
        /// <summary>
        /// ArrayBlob Constructor
        /// </summary>
        /// <param name="reference"></param>
        /// <param name="content"></param>
        public ArrayBlob(string reference, byte[] content) : base(reference, content)
        {
            BlobType = Upload_Type.ARRAY;
        }
    }

    /// <summary>
    /// Concrete upload object associated with raw text
    /// </summary>
    public sealed class TextBlob : Blob<string>
    {
        /// <summary>
        /// TextBlob Constructor
        /// </summary>
        /// <param name="reference"></param>
        /// <param name="content"></param>
        public TextBlob(string reference, string content) : base(reference, content)
        {
            BlobType = Upload_Type.TEXT;
        }
    }

    /// <summary>
    /// Concrete upload object associated with a file path
    /// </summary>
    public sealed class FileBlob : Blob<string>
    {
        /// <summary>
        /// FileBlob Constructor
        /// </summary>
        /// <param name="reference"></param>
        /// <param name="content"></param>
        public FileBlob(string reference, string content) : base(reference, content)
        {
            // Content holds a file path, not the file's text, even though it has the same string
            // type as TextBlob.
            BlobType = Upload_Type.FILE;
        }
    }

    /// <summary>
    /// Concrete upload object associated with a stream
    /// </summary>
    public sealed class StreamBlob : Blob<System.IO.Stream>
    {
        /// <summary>
        /// StreamBlob Constructor
        /// </summary>
        /// <param name="reference"></param>
        /// <param name="content"></param>
        public StreamBlob(string reference, System.IO.Stream content) : base(reference, content)
        {
            BlobType = Upload_Type.STREAM;
        }
    }

    /// <summary>
    /// The constructor chosen fixes Type: one with a size gives FILE, one without gives DIRECTORY.
    /// </summary>
    public class BlobMetadata
    {
        #region Properties

        /// <summary>
        /// Name of the blob
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// Size of the blob
        /// </summary>
        public long? Size { get; }

        /// <summary>
        /// Type of blob
        /// </summary>
        public Blob_Type Type { get; }

        #endregion
        #region Constructors

        /// <summary>
        /// Constructs a file blob object
        /// </summary>
        /// <param name="name">Directory reference to where the file should be stored (not including filename)</param>
        public BlobMetadata(string name, long size)
        {
            Name = name;
            // Size is nullable only so that directories can have none; a file always has a value,
            // even zero.
            Size = size;

            Type = Blob_Type.FILE;
        }
        /// <summary>
        /// Constructs a directory object
        /// </summary>
        /// <param name="name"></param>
        public BlobMetadata(string name)
        {
            Name = name;
            Size = null;

            Type = Blob_Type.DIRECTORY;
        }
        #endregion
    }
}
