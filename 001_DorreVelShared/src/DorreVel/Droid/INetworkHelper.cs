/*
 * Internal contract: a read-only connection type and a void network check.
 */
namespace DorreVel.Droid
{
    interface INetworkHelper
    {
        string ConnectionType { get; }

        void CheckNetworkConnection();
    }
}
