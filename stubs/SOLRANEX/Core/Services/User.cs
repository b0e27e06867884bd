// Replaces the maker's framework (SOLRANEX.Core): the signed-in user over user/login and
// user/logout, with a notice when the user signs in or out.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using SOLRANEX.Core.Services.Api;

namespace SOLRANEX.Core.Services.User
{
	public interface IUserService
	{
		bool Authenticated { get; }

		User CurrentUser { get; }

		/// <summary>
		/// Raised after a sign-in or sign-out that asked for it.
		/// </summary>
		event EventHandler AuthenticationChanged;

		Task<ApiResult> Authenticate(string username, string password, bool notify);

		Task UnAuthenticate(bool notify);
	}

	public class User
	{
		public int Id { get; set; }
		public string Email { get; set; }
		public int Activated { get; set; }
		public int Guest { get; set; }
		public int IsAdmin { get; set; }
		public int Games { get; set; }
		public string Activation { get; set; }
		public string LastUpdated { get; set; }
		public string LastVisit { get; set; }
		public string PasswordChanged { get; set; }
		public string PasswordExpiry { get; set; }
		public string Registered { get; set; }
		public Dictionary<string, string> Profile { get; set; } = new Dictionary<string, string>();

		/// <summary>
		/// default(T) when the profile has no such item.
		/// </summary>
		public T GetProfileItem<T>(string key)
		{
			return Profile != null && Profile.TryGetValue(key, out var value) && value != null
				? (T)Convert.ChangeType(value, typeof(T))
				: default(T);
		}
	}

	public class UserService : AApiService, IUserService
	{
		public override Type IService => typeof(IUserService);

		public bool Authenticated => CurrentUser != null;

		public User CurrentUser { get; private set; }

		public event EventHandler AuthenticationChanged;

		/// <summary>
		/// A 200 signs the user in with the returned data; any other answer leaves the current
		/// user as it was.
		/// </summary>
		public async Task<ApiResult> Authenticate(string username, string password, bool notify)
		{
			var response = await PostAsync<User>("user/login", new Dictionary<string, string> { { "username", username }, { "password", password } });
			if (response.StatusCode == 200)
			{
				CurrentUser = response.Data;
				if (notify)
					AuthenticationChanged?.Invoke(this, EventArgs.Empty);
			}

			return new ApiResult(response.StatusCode == 200, response.Messages);
		}

		/// <summary>
		/// The user is signed out here even when the server cannot be reached.
		/// </summary>
		public async Task UnAuthenticate(bool notify)
		{
			await PostAsync("user/logout", null);
			CurrentUser = null;
			if (notify)
				AuthenticationChanged?.Invoke(this, EventArgs.Empty);
		}
	}
}
