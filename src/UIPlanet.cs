/*
 * Drives one cell of the planet list. UpdateInformation receives the cell's position, stores index
 * as that position minus one, hides the two end cells and picks a sprite. Start runs after that
 * call and greys the planet out when it lies too far past the unlocked world. A
 * RemoveGreyScaleEvent carrying the same index clears the grey. ClickPlanet acts only on the
 * centred planet: an unlocked planet plays the cloud transition and opens its world, and a locked
 * planet that matches the current level's planet may open the unlock view instead.
 */
using System;
using System.Collections.Generic;
using PelviRio;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using PelviRio.JsonObject;

public class RemoveGreyScaleEvent : CitrusGameEvent
{
    public int PlanetId;

    public RemoveGreyScaleEvent(int planetId)
    {
        PlanetId = planetId;
    }
}

public class UIPlanet : MonoBehaviour
{
		public List<Sprite> arrayOfPlanets;
		public Image planetImage;
        
		public Material grey;

    	private bool locked = false;
		private int index = -1;

		private void Start()
		{
            int unlockWorldId = UserStatusManager.Instance.GetUnlockWorld();
            if (index < GameLevelManager.Instance.GetPlanetCount())
            {
                int maxLevelInPlanet = GameLevelManager.Instance.MaxWorldOnPlanet(index - 1);
                // The planet is locked when MaxWorldOnPlanet(index - 1) is at least the unlocked
                // world id plus 3; with an unlocked id of 5, a value of 8 locks it and 7 does not.
                locked = maxLevelInPlanet >= (unlockWorldId + 3);
                if (locked)
                {
                    planetImage.material = grey;
                }
            }
        }

		// Update is called once per frame
		void Update () {	
		}
    private void OnEnable()
    {
        CitrusEventManager.instance.AddListener<RemoveGreyScaleEvent>(OnRemoveGreyScaleEvent);
    }

    private void OnDisable()
    {
        CitrusEventManager.instance.RemoveListener<RemoveGreyScaleEvent>(OnRemoveGreyScaleEvent);
    }

    private void OnRemoveGreyScaleEvent(RemoveGreyScaleEvent e)
    {
        if (e.PlanetId == index)
        {
            planetImage.material = null;
            locked = false;
        }
    }
		public void UpdateInformation( int i )
		{
      index = i - 1;
			// Cells 0 and planetCount + 2 are the empty ends of the list; other cells that run
			// past the sprite list reuse its last sprite.
			if ( i == 0 || i == GameLevelManager.Instance.GetPlanetCount() + 2 )
			{
				planetImage.gameObject.SetActive( false );
			}
			else
			{
				planetImage.gameObject.SetActive( true );
				if ( i - 1 < arrayOfPlanets.Count )
				{
					planetImage.sprite = arrayOfPlanets[i - 1];
				}
				else
				{
					planetImage.sprite = arrayOfPlanets[arrayOfPlanets.Count - 1];
				}
				planetImage.SetNativeSize();
			}

		}

		public void ClickPlanet()
		{
			if ( !planetImage.GetComponent<UIUpdateScale>().IsInTheCenter() )
			{
				return;
			}
			if ( index >= GameLevelManager.Instance.GetPlanetCount() )
			{
				return;
			}

			int maxLevelInPlanet = GameLevelManager.Instance.MaxWorldOnPlanet( index - 1 );
			int currentUnlockedLevel = UserStatusManager.Instance.GetClearedLevel();
			// While the cleared level is below the tutorial level count, only index 0 or lower can
			// be entered.
			if ( currentUnlockedLevel < GameLevelManager.Instance.GetTutorLevelCount() && index > 0 )
			{
				return;
			}
			// Go to the world
			if ( !locked )
			{
				// During the tutorial, input is blocked across the 0.6s and 0.4s delays and
				// released just before the world opens.
				if ( GameTutorialManager.Instance.RunTutorial )
				{
					CitrusEventManager.instance.Raise( new BlockUserInput( true ) );
					UnityTimer.Start( GameMenuMain.Instance, 0.6f, () =>
					{
						GameMenuMain.Instance.PlayTransitionCloud();
						UnityTimer.Start( GameMenuMain.Instance, 0.4f, () =>
						{
							CitrusEventManager.instance.Raise( new BlockUserInput( false ) );
							GameMenuMain.Instance.ShowWorldWithIndex( index );
						} );
					} );
				}
				else
				{
					GameMenuMain.Instance.PlayTransitionCloud();
					UnityTimer.Start( GameMenuMain.Instance, 0.4f, () =>
					{
						GameMenuMain.Instance.ShowWorldWithIndex( index );
					} );
				}

				GameTutorialMain.Instance.CheckIsTutorialBtn( GameTutorialMain.eBtnType.common );

			}
			else if (GameMenuMain.Instance.NeedUnlockEnteringMap(currentUnlockedLevel) && index  == GameLevelManager.Instance.ChangeLevelToPlanet( currentUnlockedLevel ))  
			{
        // The unlock view is given MaxWorldOnPlanet(index - 1) minus 2.
        GameMenuMain.Instance.ShowUnlockWorldView(maxLevelInPlanet - 2);
      }
		}
}
