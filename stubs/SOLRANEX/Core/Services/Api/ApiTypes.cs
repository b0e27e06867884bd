// Replaces the maker's framework (SOLRANEX.Core): what an API call answers. The wire form is the
// JSON envelope {"messages", "data", "session"} with the HTTP status as StatusCode.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Newtonsoft.Json;

namespace SOLRANEX.Core.Services.Api
{
	public interface IApiService
	{
	}

	public class ApiMessage
	{
		/// <summary>
		/// "Error", "Success" or "Info".
		/// </summary>
		public string Type { get; set; }

		public string Message { get; set; }
	}

	public class ApiSession
	{
		/// <summary>
		/// Null when no user is signed in.
		/// </summary>
		public int? UserId { get; set; }

		/// <summary>
		/// Local time, as callers compare it with DateTime.Now.
		/// </summary>
		public DateTime ExpiresAt { get; set; }

		/// <summary>
		/// Seconds before ExpiresAt at which the user is warned.
		/// </summary>
		public int ExpireNotification { get; set; }
	}

	public class ApiResponse : EventArgs
	{
		/// <summary>
		/// The HTTP status; 0 when no answer arrived.
		/// </summary>
		[JsonIgnore]
		public int StatusCode { get; set; }

		public List<ApiMessage> Messages { get; set; } = new List<ApiMessage>();

		/// <summary>
		/// Null when the server reports no live session.
		/// </summary>
		public ApiSession Session { get; set; }
	}

	public class ApiResponse<T> : ApiResponse
	{
		public T Data { get; set; }
	}

	public class ApiResult
	{
		public ApiResult(bool success, IList<ApiMessage> messages)
		{
			Success = success;
			Messages = new ReadOnlyCollection<ApiMessage>(messages ?? new List<ApiMessage>());
		}

		public bool Success { get; }

		public IReadOnlyList<ApiMessage> Messages { get; }
	}

	public class ApiResult<T> : ApiResult
	{
		public ApiResult(bool success, IList<ApiMessage> messages, T data) : base(success, messages)
		{
			Data = data;
		}

		public T Data { get; }
	}
}
