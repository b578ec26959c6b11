/*
 * Stores car records that can be renumbered and sorted by number.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

[CreateAssetMenu(menuName = "PapaTrumpData")]
public class PapaTrumpData : ScriptableObject
{
    public List<CarTrumpData> cartrumpdata = new List<CarTrumpData> (50);

    /// <summary>
    /// The record is removed, changed and appended again, so it moves to the end until Sort runs.
    /// An unknown name makes Find return a default record, and a new one carrying the number is
    /// appended.
    /// </summary>
    public void UpdateCarNo(string CarName , int no)
    {
        CarTrumpData carinfo;
        carinfo = cartrumpdata.Find(x => x.CarName == CarName);
        
        cartrumpdata.Remove(carinfo);
        carinfo.CarNo = no;
        Debug.Log("CarNo "+carinfo.CarNo);
        cartrumpdata.Add(carinfo);

    }
    public void Sort()
    {
        Debug.Log("Sorted");
        // OrderBy is stable, so records with equal CarNo keep their relative order.
        cartrumpdata = cartrumpdata.OrderBy(x => x.CarNo).ToList();


    }
    [System.Serializable]
    public struct CarTrumpData
    {
        public string CarName;
        public int CarNo;
        public Vector3 parentPos;
        public Vector3 parentEntryPos;
    }
}
