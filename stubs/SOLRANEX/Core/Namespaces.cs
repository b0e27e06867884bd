// Replaces the maker's framework (SOLRANEX.Core): namespaces the app only imports. A namespace
// shows in a referenced assembly only through a type, so each holds one internal marker whose
// name no importing file uses.
namespace SOLRANEX.Core.Config.Types { internal static class SolranexNamespace { } }
namespace SOLRANEX.Core.Dependencies { internal static class SolranexNamespace { } }
namespace SOLRANEX.Core.Exception { internal static class SolranexNamespace { } }
namespace SOLRANEX.Core.IO.Loader { internal static class SolranexNamespace { } }
namespace SOLRANEX.Core.Services.AssetLoader { internal static class SolranexNamespace { } }
namespace SOLRANEX.Core.Services.Balance { internal static class SolranexNamespace { } }
namespace SOLRANEX.Core.Services.Connections.Rest { internal static class SolranexNamespace { } }
namespace SOLRANEX.Core.Services.Connections.Rest.Consumer { internal static class SolranexNamespace { } }
namespace SOLRANEX.Core.Services.Connections.Rest.Responses { internal static class SolranexNamespace { } }
namespace SOLRANEX.Core.Services.Data { internal static class SolranexNamespace { } }
namespace SOLRANEX.Core.Services.EnterTracking { internal static class SolranexNamespace { } }
namespace SOLRANEX.Core.Services.Exceptions { internal static class SolranexNamespace { } }
namespace SOLRANEX.Core.Services.InstantWin { internal static class SolranexNamespace { } }
namespace SOLRANEX.Core.Services.Logging { internal static class SolranexNamespace { } }
namespace SOLRANEX.Core.Services.Sound { internal static class SolranexNamespace { } }
namespace SOLRANEX.Core.Services.Store { internal static class SolranexNamespace { } }
namespace SOLRANEX.Core.Static { internal static class SolranexNamespace { } }
