/*
 * Async cashword contract. GetGame, CheckThrottle and CheckGameNumber wrap their replies in
 * ApiResult, raw JSON for both checks. GetContent returns a bare string for an alias name.
 */
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using SOLRANEX.Core.Services.Api;
using SOLRANEX.Core.Services.Game.InteractiveGames;

namespace DorreVel.Shared.Services.Cashword
{
    /// <summary>
    /// The cashword calls of CashwordService.
    /// </summary>
    public interface ICashwordService
    {
        Task<ApiResult<InteractiveGame>> GetGame(int gid);

        Task<ApiResult<JObject>> CheckThrottle();

        Task<ApiResult<JObject>> CheckGameNumber(string gameNum);

        Task<string> GetContent(string aliasName);
    }
}
