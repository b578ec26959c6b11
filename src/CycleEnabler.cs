/*
 * After a won level, shows one end-screen offer button at a time and rotates through the list on
 * each visit. After a loss, it hides them all. Purchased offers are taken out of the list first,
 * so the rotation covers only the remaining buttons. The next index is stored in PlayerPrefs under
 * this object's name.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class CycleEnabler : MonoBehaviour
{
	public List<UnityEngine.UI.Button> _listOfChildObjects;
	void Start ()
	{
		print("Cycle enable " + _listOfChildObjects.Count);
		if(RALVENIXGameConstants.didWinLevel)
		{
			CheckifPurchased();
			EnableIt ();
		}
		else
		{
			DisableObjects();
		}

	}


	void CheckifPurchased()
	{
		// Check all the IAP buttons with the object and remove the purchased ones.
		var objectSorted = _listOfChildObjects.ToArray();
		for(int i = 0 ; i < objectSorted.Length ; i++)
		{
			if(objectSorted[i].GetComponent<IAPButton>() != null )
			{
				if(objectSorted[i].GetComponent<IAPButton>().isPackPurchased())
				{
					objectSorted[i].gameObject.SetActive(false);
					_listOfChildObjects.Remove(objectSorted[i]);
				}
			}

		}
		
		IAPPack pack = (G2WIAPHelper.instance.Store_IAPPacks[2]);

		if(pack.IsPurchased)
		{
			// Find gives null when no button has that name, so index stays below 0 and nothing is
			// removed.
			var adfreepackbutton = _listOfChildObjects.Find(x => x.name == "ad_free_video");
			
			int index = _listOfChildObjects.IndexOf(adfreepackbutton);
			print("Ad Free Video " + index);
			if(index >= 0)
			{
				_listOfChildObjects[index].gameObject.SetActive(false);
				_listOfChildObjects.RemoveAt(index);
			}
		}


	}
	

	void DisableObjects()
	{
		for(int i =0 ; i < _listOfChildObjects.Count; i++)
		{
			_listOfChildObjects[i].gameObject.SetActive(false);
		}
	}
	void EnableIt()
	{
		if(_listOfChildObjects.Count <= 0)
		{
			return;
		}

		int i = PlayerPrefs.GetInt(this.name + "_cycleenableindex",0);
		// Wraps a stored index that runs past a shorter list: a stored 4 with 3 buttons gives 1.
		i = (int)Mathf.Repeat(i,_listOfChildObjects.Count);

		for(int j = 0; j < _listOfChildObjects.Count; j++)
		{
			if(j == i)
			{
				_listOfChildObjects[j].gameObject.SetActive(true);

				GAHelper.LogEvent("end_screen_popupshown", "shown", _listOfChildObjects[j].gameObject.name, 1L);

				if(_listOfChildObjects[j].GetComponent<IAPButton>())
				{
					_listOfChildObjects[j].GetComponent<IAPButton>().UpdateButtonStatus();
				}

				PlayerPrefs.SetInt(this.name + "_cycleenableindex", (int)Mathf.Repeat(j+1,_listOfChildObjects.Count));
			}
			else
			{
				_listOfChildObjects[j].gameObject.SetActive(false);
			}
		}
		


	}
}
