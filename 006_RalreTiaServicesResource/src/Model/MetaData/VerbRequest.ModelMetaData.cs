/*
 * Declares request-side verb metadata with no entries beyond those of VerbBase.
 */
using RalreTia.Services.Resource.Core.Model.MetaData;

namespace RalreTia.Services.Resource.Model.MetaData
{
    public class VerbRequest : VerbBase
    {
   }
}
