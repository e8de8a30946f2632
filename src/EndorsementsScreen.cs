/*
 * Creates one EndorsementView per endorsement under the grid in sorted order, and points the
 * tutorial at the first card.
 */
using System.Collections;
using UnityEngine;

public class EndorsementsScreen : MonoBehaviour 
{
    private GameObject[] endorsements;
    
	public GameObject endorsementPrefab;
    public GameObject grid;
    
    public static EndorsementsScreen instance;
	
	private void Start()
	{
		instance = this;
	}

	public void Init()
    {

		endorsements = new GameObject[ BPModel.endorsements.Count ];
		
		ArrayList list = new ArrayList();
		
		for(int i = 0; i < BPModel.endorsements.Count; i++)
		{
			list.Add(BPModel.endorsements[i]);
		}
		
		// ArrayList.Sort uses the default comparer, so EndorsementModel must implement
		// IComparable, and its comparison sets the card order.
		list.Sort();
		
		
		for(int i = 0; i < list.Count; i++)
		{
			endorsements[i] = Instantiate(endorsementPrefab);
        	endorsements[i].transform.SetParent(grid.transform);
			endorsements[i].transform.localScale = Vector3.one;
        	endorsements[i].GetComponent<EndorsementView>().SetModel((EndorsementModel)list[i]);
		}

	}
	
	
	public void ShowTutorial(int state, GameObject box, GameObject arrow)
	{
		box.transform.parent = this.gameObject.transform;
		box.transform.localPosition = new Vector3(0, -800f, 0);
		
		arrow.transform.parent = endorsements[0].transform;
		arrow.transform.localPosition = new Vector3(0f, 0f, 0);
		// Mirrors the arrow horizontally; the state argument is not used.
		arrow.transform.localScale = new Vector3(-1, 1, 1);
		
		Utils.ShowWindowEffect(box, 1f);
	}

}
