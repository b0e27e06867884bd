// Replaces the maker's framework (SOLRANEX.Core): the IoC container. AutoLoad finds every concrete
// AService in the loaded assemblies and registers one instance of each under its IService.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using SOLRANEX.Core.Services;
using SOLRANEX.Core.Services.Api;

namespace SOLRANEX.Core.IOC
{
	public static class Resolver
	{
		// Instances by the interface they serve, in registration order; the framework's own come
		// first, so a service of the app's with the same interface wins in Resolve.
		private static readonly Dictionary<Type, List<object>> _Services = new Dictionary<Type, List<object>>();

		public static bool IsSet { get; private set; }

		public static void AutoLoad()
		{
			var own = typeof(AService).Assembly;
			var entry = Assembly.GetEntryAssembly();
			if (entry != null)
			{
				foreach (var name in entry.GetReferencedAssemblies())
				{
					try { Assembly.Load(name); } catch (System.Exception) { }
				}
			}

			var assemblies = AppDomain.CurrentDomain.GetAssemblies()
				.Where(a => a == own || a.GetReferencedAssemblies().Any(n => n.Name == own.GetName().Name))
				.OrderBy(a => a == own ? 0 : 1);

			foreach (var assembly in assemblies)
			{
				Type[] types;
				try { types = assembly.GetTypes(); }
				catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }

				foreach (var type in types.OrderBy(t => t.FullName))
				{
					if (!type.IsClass || type.IsAbstract || type.ContainsGenericParameters || !typeof(AService).IsAssignableFrom(type))
						continue;
					if (type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null)
						continue;

					var service = (AService)Activator.CreateInstance(type, true);
					if (!_Services.TryGetValue(service.IService, out var list))
						_Services[service.IService] = list = new List<object>();
					list.Add(service);
				}
			}

			IsSet = true;
		}

		public static bool IsRegistered<T>() where T : class
		{
			return _Services.ContainsKey(typeof(T));
		}

		/// <summary>
		/// Null when nothing serves T, as the callers' ?. expect.
		/// </summary>
		public static T Resolve<T>() where T : class
		{
			return _Services.TryGetValue(typeof(T), out var list) ? list.Last() as T : null;
		}

		/// <summary>
		/// Every instance serving T, e.g. each analytics service.
		/// </summary>
		public static IEnumerable<T> ResolveAll<T>() where T : class
		{
			return _Services.TryGetValue(typeof(T), out var list) ? list.OfType<T>().ToList() : new List<T>();
		}

		/// <summary>
		/// Forgets every instance, the shared cookie jar and the response listeners, as a fresh
		/// process would.
		/// </summary>
		public static void Reset()
		{
			_Services.Clear();
			IsSet = false;
			AApiService.ResetShared();
		}
	}
}
