/*
 * Builds the planet list at Start. It creates planetCount + 3 cells and passes each its position,
 * so the first and last cells stay hidden. Every planet image is registered as a map locator
 * before the centring helper is initialised.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPlanetIndexView : MonoBehaviour
{

    public Transform planetGrid;
    public GameObject planetPrefab;
    public CenterOnChild centerFunc;

		// Use this for initialization
		void Start()
		{
			for ( int i = 0; i < GameLevelManager.Instance.GetPlanetCount() + 3; ++i )
			{
				GameObject planetObj = GameObject.Instantiate( planetPrefab );
				planetObj.transform.SetParent( planetGrid, false );
				UIPlanet planetUI = planetObj.GetComponent<UIPlanet>();
				planetUI.UpdateInformation( i );

				GameMenuMain.Instance.mapHud.locators.Add( planetUI.planetImage.GetComponent<RectTransform>() );
			}
			centerFunc.Init();
		}

		// Update is called once per frame
		void Update()
		{
		}
}
