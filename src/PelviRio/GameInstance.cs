/*
 * Holds the shared host object that Singleton components are attached to.
 */
using UnityEngine;
namespace PelviRio
{
		public class GameInstance
		{
			public static GameObject gameInstance;

			public GameInstance ()
			{
			}

		}

}
