// Stand-in of Android's ConnectivityManager: the active network is Network, wifi unless a test
// sets another (null for none).
namespace Android.Net
{
    public class ConnectivityManager
    {
        public static NetworkInfo Network = new NetworkInfo { Type = ConnectivityType.Wifi };

        public NetworkInfo ActiveNetworkInfo => Network;
    }

    public class NetworkInfo
    {
        public ConnectivityType Type { get; set; }
    }

    public enum ConnectivityType
    {
        Mobile = 0,
        Wifi = 1,
        Wimax = 6,
        Ethernet = 9
    }
}
