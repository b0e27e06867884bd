// Namespaces that the app's files import and that hold none of the types they use.

namespace DorreVel.Shared.Extensions { }
namespace DorreVel.Shared.Models { }
namespace DorreVel.Shared.Multiplatform.Extensions { }
namespace DorreVel.Shared.Popup { }
namespace DorreVel.Shared.Util { }
namespace DorreVel.Shared.ViewModels.Animations { }
