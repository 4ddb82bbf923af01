/*
 * A click on the attached Button passes the serialized node value to the UIPuzzlePallete found
 * above its parent.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class UIPalleteElement : MonoBehaviour
{
	[SerializeField]
	PuzzleNodeInstance.NodeValue Value;

	void Awake()
	{
		GetComponent<Button>().onClick.AddListener(() => { transform.parent.GetComponentInParent<UIPuzzlePallete>().OnColorPicked(Value); });
	}
}
