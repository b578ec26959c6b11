/*
 * Reorders a car's materials so each one follows its paint colour when the palette order changes.
 * Awake gets the Cars component, reads the car's default four-colour palette from the CarData
 * resource and its current palette from CarDynamicData, both matched by carName, and then permutes
 * myMaterials using both palettes.
 */
using UnityEngine;
using SimpleJSON;
using System.Collections.Generic;

public class CarColorMaterialReorder : MonoBehaviour
{
	public Color[] defColorOrder = new Color[4];
	public List<Color> newColorOrder = new List<Color>(4);

	CarData _cardata;
    
	Cars myCar;

	Material[] temp;
    
    void Awake ()
    {
		myCar = GetComponent<Cars>();
		GetDefaultColorOrder ();
		GetUpdatedColorOrder ();
		UpdateCarMaterialOrder ();
	}

	void GetDefaultColorOrderJson ()
	{

		TextAsset carDataAsset = (TextAsset)Resources.Load("Android/car_data_dpt_android_1_1",typeof(TextAsset));
		string jsonstring = carDataAsset.text;
		JSONNode node = JSON.Parse(jsonstring);


		List<string> carnames = new List<string> ();
		for(int i = 1 ; i <node.Count - 1 ; i++)
		{
			carnames.Add( (string)node[i.ToString()]["CarName"]);
		}
		int index = carnames.IndexOf (myCar.carName);

		for(int i=0 ; i<defColorOrder.Length;i++)
		{
			print("Default color " + defColorOrder[i] );
			// carnames[0] came from key "1", so index+1 turns a list position back into the node's
			// key.
			defColorOrder[i] = CarDynamicData.hexToColor((string)node[(index+1).ToString()]["PalleteColor_"+(i+1).ToString()]);
		}
	}

	void GetDefaultColorOrder ()
	{
		_cardata = Resources.Load<CarData>("Car_Data/Car_Data");
		_DynamicCarProperties cardata = _cardata.cardata.Find(x => x._CarName == myCar.carName);

		defColorOrder [0] = cardata._PalleteColor_1;
		defColorOrder [1] = cardata._PalleteColor_2;
		defColorOrder [2] = cardata._PalleteColor_3;
		defColorOrder [3] = cardata._PalleteColor_4;
	}

	void GetUpdatedColorOrder ()
	{
		newColorOrder.Clear ();
		_DynamicCarProperties car = CarDynamicData.carDynamicData.SortedDynamicCars.Find (x => x._CarName == myCar.carName);
		newColorOrder.Add (car._PalleteColor_1);
		newColorOrder.Add (car._PalleteColor_2);
		newColorOrder.Add (car._PalleteColor_3);
		newColorOrder.Add (car._PalleteColor_4);
	}

	void UpdateCarMaterialOrder ()
	{
		// Clone gives a separate array, so writes into temp never change the myMaterials[i] values
		// still being read.
		temp = (Material[])myCar.myMaterials.Clone();

		int index = 0;
		for(int i = 0; i < newColorOrder.Count;i++)
		{
			// Material i, made for default colour i, moves to the slot where that colour now sits.
			// With defaults A,B,C,D and new order C,A,B,D, material 0 goes to slot 1 and material
			// 2 to slot 0. Every default colour must appear in newColorOrder.
			index = newColorOrder.IndexOf(defColorOrder[i]);
			temp[index] = myCar.myMaterials[i];
		}
		myCar.myMaterials = temp;
	}
}
