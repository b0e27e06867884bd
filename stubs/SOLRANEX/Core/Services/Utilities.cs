// Replaces the maker's framework (SOLRANEX.Core): advertisements (utilities/ad), settings cache,
// JSON serialization, network state, the device's display, and the small helpers the app names.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SOLRANEX.Core.Services.Api;

namespace SOLRANEX.Core.Services.Utilities
{
	public interface IUtilitiesService
	{
		/// <summary>
		/// Null when there is no such ad.
		/// </summary>
		Task<AdInfo> Ad(string name);
	}

	public class AdInfo
	{
		public string Name { get; set; }
		public string Url { get; set; }
		public string UrlAlt { get; set; }
		public string Image { get; set; }
	}

	public class UtilitiesService : AApiService, IUtilitiesService
	{
		public override Type IService => typeof(IUtilitiesService);

		public async Task<AdInfo> Ad(string name)
		{
			var response = await GetAsync<AdInfo>("utilities/ad", new Dictionary<string, string> { { "name", name } });
			return response.StatusCode == 200 ? response.Data : null;
		}
	}
}

namespace SOLRANEX.Core.Services.Caching
{
	public interface ICachingService
	{
		T Get<T>(string key, T defaultValue);

		void Set<T>(string key, T value);
	}

	/// <summary>
	/// Values live in cache.json in the app's personal folder, beside its other data, so they
	/// outlast a restart.
	/// </summary>
	public class CachingService : AService, ICachingService
	{
		private readonly string _Path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal, Environment.SpecialFolderOption.Create), "cache.json");
		private readonly JObject _Values;

		public CachingService()
		{
			_Values = File.Exists(_Path) ? JObject.Parse(File.ReadAllText(_Path)) : new JObject();
		}

		public override Type IService => typeof(ICachingService);

		public T Get<T>(string key, T defaultValue)
		{
			return _Values.TryGetValue(key, out var value) ? value.ToObject<T>() : defaultValue;
		}

		public void Set<T>(string key, T value)
		{
			_Values[key] = value == null ? JValue.CreateNull() : JToken.FromObject(value);
			File.WriteAllText(_Path, _Values.ToString());
		}
	}
}

namespace SOLRANEX.Core.Services.Serialization
{
	public interface IJsonSerializer
	{
		string Serialize(object obj);

		T Deserialize<T>(string json);
	}

	public interface ISerializationService
	{
		IJsonSerializer GetSerializer();
	}

	public class NewtonsoftJsonSerializer : IJsonSerializer
	{
		public string Serialize(object obj) => JsonConvert.SerializeObject(obj);

		public T Deserialize<T>(string json) => JsonConvert.DeserializeObject<T>(json);
	}

	public class SerializationService : AService, ISerializationService
	{
		private readonly IJsonSerializer _Serializer = new NewtonsoftJsonSerializer();

		public override Type IService => typeof(ISerializationService);

		public IJsonSerializer GetSerializer() => _Serializer;
	}
}

namespace SOLRANEX.Core.Services.Network
{
	public enum EConnectionType
	{
		Other
	}

	public interface INetworkService
	{
		bool IsConnected { get; }

		IEnumerable<EConnectionType> ConnectionTypes { get; }
	}

	/// <summary>
	/// Off the device the network is taken as always up, of an unnamed kind.
	/// </summary>
	public class NetworkService : AService, INetworkService
	{
		public override Type IService => typeof(INetworkService);

		public bool IsConnected => true;

		public IEnumerable<EConnectionType> ConnectionTypes => new[] { EConnectionType.Other };
	}
}

namespace SOLRANEX.Core.Services.Device
{
	public class DisplayInfo
	{
		public double Width { get; set; }

		public double Height { get; set; }
	}

	public interface IDeviceService
	{
		DisplayInfo Display { get; }
	}

	/// <summary>
	/// Stand-in for the device: a portrait 1080 by 1920 display.
	/// </summary>
	public class DeviceService : AService, IDeviceService
	{
		public override Type IService => typeof(IDeviceService);

		public DisplayInfo Display { get; } = new DisplayInfo { Width = 1080, Height = 1920 };
	}
}

namespace SOLRANEX.Core.Validation
{
	public static class SOLRANEXContract
	{
		/// <summary>
		/// Throws a TException carrying the message when the condition is false.
		/// </summary>
		public static void Requires<TException>(bool condition, string message) where TException : System.Exception
		{
			if (!condition)
				throw (TException)Activator.CreateInstance(typeof(TException), message);
		}

		/// <summary>
		/// Hands the message to onFailure when the condition is false; returns the condition.
		/// </summary>
		public static bool Validate(bool condition, Action<object> onFailure, string message)
		{
			if (!condition)
				onFailure?.Invoke(message);
			return condition;
		}
	}
}

namespace SOLRANEX.Core.Extensions
{
	public static class DateTimeExtensions
	{
	}
}

namespace SOLRANEX.Core.Services.Login
{
	public static class LoginService
	{
	}
}
