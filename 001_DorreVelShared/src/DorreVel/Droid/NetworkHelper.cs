/*
 * Reports the current Android connection type as a lowercase string: "cellular", "wifi", "wimax"
 * or "other". The value is stored in ConnectionType, which stays null until CheckNetworkConnection
 * has been called.
 */
using System;
using Android.App;
using Android.Content;
using Android.Net;
using SOLRANEX.Core.Services.Connections.Rest;
using SOLRANEX.Core.Services.Connections.Rest.Responses;
using SOLRANEX.Core.IOC;
using SOLRANEX.Core.Services.Application;
using SOLRANEX.Core.Services.Connections.Rest.Consumer;
using System.Net.NetworkInformation;
using DorreVel.Shared.Helpers;

namespace DorreVel.Droid
{
    class NetworkHelper : INetworkHelper
    {
        public string ConnectionType { get; private set; }

        public void CheckNetworkConnection()
        {
            var connectivityManager =
                (ConnectivityManager)Android.App.Application.Context.GetSystemService(Android.Content.Context.ConnectivityService);

            // ActiveNetworkInfo is null when no network is active; that case is reported as
            // "other", the same label used for unlisted types such as ethernet.
            var activeConnection = connectivityManager.ActiveNetworkInfo;
            if (activeConnection != null)
            {
                if (activeConnection.Type == ConnectivityType.Mobile)
                {
                    ConnectionType = "cellular";
                }
                else if (activeConnection.Type == ConnectivityType.Wifi)
                {
                    ConnectionType = "wifi";
                }
                else if (activeConnection.Type == ConnectivityType.Wimax)
                {
                    ConnectionType = "wimax";
                }
                else
                {
                    ConnectionType = "other";
                }
            }
            else
            {
                ConnectionType = "other";
            }
        }
    }
}
