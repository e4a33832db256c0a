// Namespaces this part's files import although nothing they use lives in them: declared here, empty,
// so that those imports resolve.
namespace BraviNor.DataAccess.Exceptions
{
}

namespace BraviNor.DataAccess.Models
{
}

namespace BraviNor.Model.ValidationModel.Interfaces
{
}

namespace BraviNor.UI.Core.ViewModels.Validation
{
}
