// Replaces the maker's framework (SOLRANEX.Core): the app's settings (endpoints, keys, version),
// kept in memory for the life of the process.
using System;
using System.Collections.Generic;

namespace SOLRANEX.Core.Services.Application
{
	public enum ApplicationState
	{
		Released
	}

	public interface IApplicationService
	{
		IApplicationService SetValue(string key, object value);

		T RetrieveValue<T>(string key);

		IApplicationService SetApplicationState(ApplicationState state);
	}

	public class ApplicationService : AService, IApplicationService
	{
		private readonly Dictionary<string, object> _Values = new Dictionary<string, object>();

		public override Type IService => typeof(IApplicationService);

		public ApplicationState State { get; private set; }

		public IApplicationService SetValue(string key, object value)
		{
			_Values[key] = value;
			return this;
		}

		/// <summary>
		/// default(T) for a key never set.
		/// </summary>
		public T RetrieveValue<T>(string key)
		{
			return _Values.TryGetValue(key, out var value) && value is T t ? t : default(T);
		}

		public IApplicationService SetApplicationState(ApplicationState state)
		{
			State = state;
			return this;
		}
	}
}
