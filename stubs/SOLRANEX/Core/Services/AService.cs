// Replaces the maker's framework (SOLRANEX.Core): the base of every service the Resolver registers.
using System;

namespace SOLRANEX.Core.Services
{
	public abstract class AService
	{
		/// <summary>
		/// The interface this service is registered and resolved under.
		/// </summary>
		public abstract Type IService { get; }
	}
}
