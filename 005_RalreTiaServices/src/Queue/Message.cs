/*
 * Base for queue messages: derived types set the raw content bytes and the id, and readers get
 * those bytes directly or decoded as UTF-8 text.
 */
using System.Collections.Generic;
using System.Text;

namespace RalreTia.Services.Queue
{
    public abstract class Message
    {
        #region Fields

            protected byte[] _content;

        #endregion

        #region Properties

            public string Id
            {
                get;
                protected set;
            }
            
            public byte[] AsBytes
            {
                get
                {
                    return _content;
                }
            }

            public string AsString
            {
                get
                {
                    // Decodes afresh on every read, and throws if _content was never set.
                    return Encoding.UTF8.GetString(_content);
                }
            }
        #endregion

        #region Constructors

            protected Message()
            {

            }

        #endregion
    }
}
