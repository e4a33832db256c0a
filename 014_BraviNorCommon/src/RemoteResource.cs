/*
 * Groups remote-resource constants: a 4,000,000-byte image cap, which ImageProcessor applies to
 * JPEG output, and a verb type string.
 */
namespace BraviNor.Common
{
    public static class RemoteResource
    {
        public static class Image
        {
            public const int MaxByteCount = 4000000;
        }

        public static class VerbType
        {
            public const string PostTransaction = "posttransaction";
        }
    }
}
