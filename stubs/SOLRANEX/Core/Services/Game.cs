// Replaces the maker's framework (SOLRANEX.Core): games (unplayed count, code entry, history, fun
// games, game results) over the games/* endpoints, and the models they answer with.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using SOLRANEX.Core.Collections;
using SOLRANEX.Core.Services.Api;
using SOLRANEX.Core.Services.Entries;
using SOLRANEX.Core.Services.Game.History;
using SOLRANEX.Core.Services.Game.InteractiveGames;

namespace SOLRANEX.Core.Services.Game
{
	public interface IGamesService
	{
		Task<ApiResult<UnplayedGames>> Unplayed(string plugin);

		Task<ApiResult<GameEntry>> SubmitEntry(string plugin, string gameNumber, string code1, string code2, string code3, string code4);

		Task<ApiResult<Pager<GameHistoryData>>> GetHistory(int page, int limit, int projectId);

		Task<ApiResult<InteractiveGame>> GetFunGame(string plugin, List<string> gameNumbers);

		Task<ApiResult> UpdateGame(string plugin, int gameId, bool skipped, bool complete);
	}

	public class UnplayedGames
	{
		public int Count { get; set; }

		/// <summary>
		/// Id of the oldest unplayed game, 0 when there is none.
		/// </summary>
		public int Oldest { get; set; }
	}

	public class GameInfo
	{
		public int Id { get; set; }

		/// <summary>
		/// Set once the game has been played.
		/// </summary>
		public DateTime? End { get; set; }
	}

	public class GameEntry
	{
		public GameInfo Game { get; set; }

		public DateTime Entered { get; set; }

		public List<Prize> PrizeInfo { get; set; }
	}

	public class GamesService : AApiService, IGamesService
	{
		public override Type IService => typeof(IGamesService);

		public async Task<ApiResult<UnplayedGames>> Unplayed(string plugin)
		{
			var response = await GetAsync<UnplayedGames>("games/unplayed", new Dictionary<string, string> { { "plugin", plugin } });
			return new ApiResult<UnplayedGames>(response.StatusCode == 200, response.Messages, response.Data);
		}

		/// <summary>
		/// The code sent is the first of the code arguments that is not null.
		/// </summary>
		public async Task<ApiResult<GameEntry>> SubmitEntry(string plugin, string gameNumber, string code1, string code2, string code3, string code4)
		{
			var response = await PostAsync<GameEntry>("games/entry", new Dictionary<string, string>
			{
				{ "plugin", plugin }, { "gamenum", gameNumber }, { "code", code1 ?? code2 ?? code3 ?? code4 }
			});
			return new ApiResult<GameEntry>(response.StatusCode == 200, response.Messages, response.Data);
		}

		public async Task<ApiResult<Pager<GameHistoryData>>> GetHistory(int page, int limit, int projectId)
		{
			var response = await GetAsync<Pager<GameHistoryData>>("games/history", new Dictionary<string, string>
			{
				{ "page", page.ToString() }, { "limit", limit.ToString() }, { "project", projectId.ToString() }
			});
			return new ApiResult<Pager<GameHistoryData>>(response.StatusCode == 200, response.Messages, response.Data);
		}

		public async Task<ApiResult<InteractiveGame>> GetFunGame(string plugin, List<string> gameNumbers)
		{
			var response = await GetAsync<InteractiveGame>("games/fun", new Dictionary<string, string>
			{
				{ "plugin", plugin }, { "configs", string.Join(",", gameNumbers ?? new List<string>()) }
			});
			return new ApiResult<InteractiveGame>(response.StatusCode == 200, response.Messages, response.Data);
		}

		public async Task<ApiResult> UpdateGame(string plugin, int gameId, bool skipped, bool complete)
		{
			var response = await PostAsync("games/update", new Dictionary<string, string>
			{
				{ "plugin", plugin }, { "id", gameId.ToString() }, { "skipped", skipped ? "true" : "false" }, { "complete", complete ? "true" : "false" }
			});
			return new ApiResult(response.StatusCode == 200, response.Messages);
		}
	}
}

namespace SOLRANEX.Core.Services.Game.History
{
	public class GameHistoryData
	{
		public string Code { get; set; }

		public SOLRANEX.Core.Services.Game.GameEntry Entry { get; set; }
	}
}

namespace SOLRANEX.Core.Services.Game.InteractiveGames
{
	public class InteractiveGame
	{
		public int Id { get; set; }

		/// <summary>
		/// The raw game object (a JObject once read from JSON).
		/// </summary>
		public object Data { get; set; }
	}

	/// <summary>
	/// A game's texts: title, message and the named chunks of the end-of-game dialog.
	/// </summary>
	public class Messages : SOLRANEX.Forms.AbstractGameMessage
	{
		public string Title { get; set; }

		public string Message { get; set; }
	}
}

namespace SOLRANEX.Core.Services.Entries
{
	public class Prize
	{
		public int EntryId { get; set; }
		public decimal? Value { get; set; }
		public string HumandReadable { get; set; }
		public int TypeId { get; set; }
		public string FullDescription { get; set; }
	}
}

namespace SOLRANEX.Core.Collections
{
	/// <summary>
	/// One page of items and the number of pages.
	/// </summary>
	public class Pager<T>
	{
		public List<T> Data { get; set; }

		public int Pages { get; set; }
	}
}
