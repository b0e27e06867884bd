/*
 * Contract for a registry that subscribes and removes observers and dispatches a named function,
 * with or without parameters.
 */
using System;

namespace SOLRANEX.Games.Monitor
{
    public interface IMonitor
    {
        IDisposable Subscribe(object observer);
        void UnSubscribe(object observer);

        void Dispatch(string function, object[] parameters);
        void Dispatch(string function);
    }
}
