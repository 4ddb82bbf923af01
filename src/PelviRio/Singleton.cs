/*
 * Gives each MonoBehaviour type T one lazily found instance, hosted on a persistent object named
 * GameInstance that is created when first needed; a T component already on that object is reused,
 * otherwise one is added.
 */
using UnityEngine;

namespace PelviRio
{
		public class Singleton <T> : MonoBehaviour where T : MonoBehaviour
		{
			private static T _instance;
			
			protected Singleton ()
			{
				// Constructing any subclass overwrites the cached instance, even before the getter
				// runs.
				_instance = this as T;
			}
			
			public static T Instance
			{
				get
				{
					if (_instance == null)
					{			
						if(GameInstance.gameInstance == null)
						{
							GameInstance.gameInstance = new GameObject();
							GameInstance.gameInstance.name = "GameInstance";			
							DontDestroyOnLoad(GameInstance.gameInstance);
						}
								
						_instance =  GameInstance.gameInstance.GetComponent<T>();
				
						if (_instance == null) 
						{
							_instance = GameInstance.gameInstance.AddComponent<T>();
						}
						else
						{
							Debug.Log("[Singleton] Using instance already created: " + _instance.gameObject.name);
						}
					}
			
					return _instance;
				}
			}
		}
	
}
