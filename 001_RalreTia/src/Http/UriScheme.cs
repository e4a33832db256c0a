/*
 * URI schemes mapped to lowercase scheme names through FriendlyString, e.g. Https gives "https".
 */
namespace RalreTia.Http
{
    using Extensions;

    public enum UriScheme
    {
        [FriendlyString("file")]
        File,

        [FriendlyString("ftp")]
        Ftp,

        [FriendlyString("ftps")]
        Ftps,

        [FriendlyString("sftp")]
        Sftp,

        [FriendlyString("http")]
        Http,

        [FriendlyString("https")]
        Https,

        [FriendlyString("mailto")]
        MailTo,
    }
}
