// Added to build the library: thrown by Monitor when a handler fails.
using System;

namespace SOLRANEX.Games.Monitor
{
	public class MonitorDispatchException : Exception
	{
		public MonitorDispatchException(String message, Exception inner) : base(message, inner)
		{
		}
	}
}
