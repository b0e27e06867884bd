/*
 * Subclass of Monitor that adds only an empty constructor.
 */
using System;
using System.Threading;
using SOLRANEX.Games.Utilities.States;

namespace SOLRANEX.Games.Monitor
{
	/**
	 * Game Monitor
	 */
	public class GameMonitor<Object> : Monitor<Object>
	{
		public GameMonitor ()
		{
		}
	}
}
