// Replaces the maker's framework (SOLRANEX.Forms): namespaces the app only imports. A namespace
// shows in a referenced assembly only through a type, so each holds one internal marker whose
// name no importing file uses.
namespace SOLRANEX.Forms.Behaviors { internal static class SolranexNamespace { } }
namespace SOLRANEX.Forms.Controllers { internal static class SolranexNamespace { } }
namespace SOLRANEX.Forms.Extensions { internal static class SolranexNamespace { } }
namespace SOLRANEX.Forms.GUI.Core { internal static class SolranexNamespace { } }
namespace SOLRANEX.Forms.MVVM.Events { internal static class SolranexNamespace { } }
namespace SOLRANEX.Forms.MVVM.Models.Menu { internal static class SolranexNamespace { } }
namespace SOLRANEX.Forms.MVVM.Output { internal static class SolranexNamespace { } }
namespace SOLRANEX.Forms.Templates.Forms { internal static class SolranexNamespace { } }
namespace SOLRANEX.Forms.Views { internal static class SolranexNamespace { } }
