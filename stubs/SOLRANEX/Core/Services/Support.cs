// Replaces the maker's framework (SOLRANEX.Core): session keep-alive and feedback.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using SOLRANEX.Core.Services.Api;

namespace SOLRANEX.Core.Services.Support
{
	public interface ISessionService
	{
		Task KeepAlive();
	}

	public interface ISupportService
	{
		Task<ApiResult> SubmitFeedback(string name, string email, string subject, string message);
	}

	/// <summary>
	/// KeepAlive extends the server session; its answer carries the new expiry.
	/// </summary>
	public class SessionService : AApiService, ISessionService
	{
		public override Type IService => typeof(ISessionService);

		public Task KeepAlive()
		{
			return PostAsync("user/keepalive", null);
		}
	}

	public class SupportService : AApiService, ISupportService
	{
		public override Type IService => typeof(ISupportService);

		public async Task<ApiResult> SubmitFeedback(string name, string email, string subject, string message)
		{
			var response = await PostAsync("support/feedback", new Dictionary<string, string>
			{
				{ "name", name }, { "email", email }, { "subject", subject }, { "message", message }
			});
			return new ApiResult(response.StatusCode == 200, response.Messages);
		}
	}
}
