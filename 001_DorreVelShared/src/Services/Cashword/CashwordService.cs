/*
 * Calls the game server for cashword data through the GET and POST helpers inherited from
 * GamesService. Each call wraps the response in an ApiResult whose success flag means status 200.
 * GetGame, CheckThrottle and CheckGameNumber return the parsed data, while GetContent returns only
 * the fetched content string.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DorreVel.Shared.Models;
using DorreVel.Shared.Services.Cashword.Response;
using Newtonsoft.Json.Linq;
using SOLRANEX.Core.Services.Api;
using SOLRANEX.Core.Services.Game;
using SOLRANEX.Core.Services.Game.InteractiveGames;

namespace DorreVel.Shared.Services.Cashword
{
    class CashwordService : GamesService, ICashwordService
    {
        public override Type IService => typeof(ICashwordService);

		public async Task<ApiResult<InteractiveGame>> GetGame(int gid)
		{
			// Sends the game id and a fixed plugin value as request values; for example, gid 42 is
			// sent as gid "42" with plugin "cashword".
			Dictionary<string, string> getData = new Dictionary<string, string>()
			{
                {"gid", gid.ToString() },
			    {
                    "plugin"
                    , "cashword"
                }
			};

            var response = await this.GetAsync<InteractiveGame>("cashword/game", getData);
		    // Unlike the other calls, a non-200 status yields null rather than a failed ApiResult,
		    // so callers must check for null before reading the result.
		    if (response.StatusCode == 200)
		    {
                return new ApiResult<InteractiveGame>(response.StatusCode == 200, response.Messages, response.Data);
		    }

		    return null;
        }

        public async Task<ApiResult<JObject>> CheckThrottle()
        {
            var response = await this.PostAsync<JObject>("utilities/checkthrottle");
            return new ApiResult<JObject>(response.StatusCode == 200, response.Messages, response.Data);
        }

        public async Task<ApiResult<JObject>> CheckGameNumber(string gameNum)
        {
            // The project value is always the fixed string "3", sent alongside the number being
            // checked.
            var postData = new Dictionary<string, string>()
            {
                { "gamenum", gameNum },
                { "project", "3" }
            };

            var response = await this.PostAsync<JObject>("game/isgamevalid", postData);
            return new ApiResult<JObject>(response.StatusCode == 200, response.Messages, response.Data);
        }

        public async Task<string> GetContent(string aliasName)
        {
            var postData = new Dictionary<string, string>()
            {
                { "alias", aliasName },
            };
            
            var response = await this.GetAsync<ContentResponse>("content/fetch", postData);
            // Any status other than 200 gives an empty string instead of a failure result, so
            // callers cannot tell a failure from empty content.
            return (response.StatusCode == 200) ? response.Data.Content : "";
        }
    }
}
