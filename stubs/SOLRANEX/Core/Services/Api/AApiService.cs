// Replaces the maker's framework (SOLRANEX.Core): the API client every remote service derives from.
// Requests go over one HttpClient and one cookie jar shared by all services (the server keeps the
// session in a cookie) to PORTAL_API_URL when set, else to the IApplicationService value "ApiUrl".
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using SOLRANEX.Core.IOC;
using SOLRANEX.Core.Services.Application;

namespace SOLRANEX.Core.Services.Api
{
	public abstract class AApiService : AService, IApiService
	{
		private static readonly JsonSerializerSettings _Settings = new JsonSerializerSettings
		{
			ContractResolver = new DefaultContractResolver { NamingStrategy = new SnakeCaseNamingStrategy() },
			DateTimeZoneHandling = DateTimeZoneHandling.Local
		};

		private static HttpClient _Client;
		private static EventHandler<ApiResponse> _ApiResponseRecieved;

		protected AApiService()
		{
		}

		/// <summary>
		/// Raised after every answer from any service, whichever instance it was subscribed on, so
		/// one listener sees every session update.
		/// </summary>
		public event EventHandler<ApiResponse> ApiResponseRecieved
		{
			add { _ApiResponseRecieved += value; }
			remove { _ApiResponseRecieved -= value; }
		}

		private static HttpClient Client => _Client ?? (_Client = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer(), UseCookies = true }));

		internal static void ResetShared()
		{
			_Client?.Dispose();
			_Client = null;
			_ApiResponseRecieved = null;
		}

		protected Task<ApiResponse<T>> GetAsync<T>(string endpoint, Dictionary<string, string> data)
		{
			return SendAsync<T>(HttpMethod.Get, endpoint, data);
		}

		protected Task<ApiResponse<T>> PostAsync<T>(string endpoint, Dictionary<string, string> data = null)
		{
			return SendAsync<T>(HttpMethod.Post, endpoint, data);
		}

		protected async Task<ApiResponse> PostAsync(string endpoint, Dictionary<string, string> data)
		{
			return await SendAsync<object>(HttpMethod.Post, endpoint, data);
		}

		/// <summary>
		/// A call that gets no answer (server down, bad address) returns StatusCode 0, and one whose
		/// answer cannot be read keeps its status; both carry one Error message instead of throwing
		/// and raise no event, since they carry no session.
		/// </summary>
		private async Task<ApiResponse<T>> SendAsync<T>(HttpMethod method, string endpoint, Dictionary<string, string> data)
		{
			var response = new ApiResponse<T>();
			data = data ?? new Dictionary<string, string>();
			try
			{
				var url = BaseUrl() + endpoint;
				if (method == HttpMethod.Get && data.Count > 0)
					url += "?" + string.Join("&", data.Select(p => Uri.EscapeDataString(p.Key) + "=" + Uri.EscapeDataString(p.Value ?? "")));
				var request = new HttpRequestMessage(method, url);
				if (method == HttpMethod.Post)
					request.Content = new FormUrlEncodedContent(data);

				using (var answer = await Client.SendAsync(request))
				{
					response.StatusCode = (int)answer.StatusCode;
					var body = await answer.Content.ReadAsStringAsync();
					var parsed = string.IsNullOrWhiteSpace(body) ? null : JsonConvert.DeserializeObject<ApiResponse<T>>(body, _Settings);
					if (parsed != null)
					{
						parsed.StatusCode = response.StatusCode;
						parsed.Messages = parsed.Messages ?? new List<ApiMessage>();
						response = parsed;
					}
				}
			}
			catch (System.Exception e)
			{
				response.Messages = new List<ApiMessage> { new ApiMessage { Type = "Error", Message = e.Message } };
				return response;
			}

			_ApiResponseRecieved?.Invoke(this, response);
			return response;
		}

		private static string BaseUrl()
		{
			var url = Environment.GetEnvironmentVariable("PORTAL_API_URL");
			if (string.IsNullOrEmpty(url))
				url = Resolver.Resolve<IApplicationService>()?.RetrieveValue<string>("ApiUrl") ?? "";
			return url.EndsWith("/") ? url : url + "/";
		}
	}
}
