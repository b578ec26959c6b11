/*
 * Keeps a list of car settings that it loads from and writes back to a JSON text asset. LoadValues
 * parses the text, fills the list and sorts it by category and then by garage number. After that,
 * the list is the working copy that the inspector, CopyValues and GetVehicleIndexinCategory read
 * or change. UpdateValues parses the text again and rewrites each numbered entry from the list, so
 * the JSON follows the list's current order. The parsed node is kept in carDynamic_Data and is
 * only changed in memory; this code never writes it back to the asset.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using SimpleJSON;

[CreateAssetMenu(menuName = "CarData")]
public class CarData : ScriptableObject
{
    /// <summary>
    /// Source asset for CopyValues, which matches its cars to this list by name; it must be
    /// assigned before CopyValues runs.
    /// </summary>
    [SerializeField]private CarData CopyCarData;
    [SeparatorAttribute]
    [Header("Warnings")]
    public string[] firstDamageText;
    public string[] lastDamageText;
    public string[] speedLimitWarnings;
    public string[] outOfFuelWarnings;
    

    public List<_DynamicCarProperties> cardata = new List<_DynamicCarProperties>(50);

    public bool isGaragePreview;
    public TextAsset txtCD;
    [HideInInspector]
    public JSONNode carDynamic_Data;
    public void LoadValues()
    {
        // Clearing first means a reload replaces the list rather than adding to it.
        cardata.Clear();
       string content = txtCD.text;
        carDynamic_Data = JSON.Parse(content);
        // Entries are looked up by string keys "1", "2" and so on, and i stops below Count-1. For
        // example, a root with 10 entries yields keys "1" through "8".
        for(int i=1; i< carDynamic_Data.Count-1;i++){
            _DynamicCarProperties newCarProp;
            newCarProp=new _DynamicCarProperties();
            newCarProp._CarName=(string)carDynamic_Data[i.ToString()]["CarName"];
            newCarProp._CarAssetName=(string)carDynamic_Data[i.ToString()]["CarAssetName"];

            newCarProp._CarNumbInGarage = carDynamic_Data[i.ToString()]["CarNumbInGarage"].AsInt;

            newCarProp._Health =carDynamic_Data[i.ToString()]["Health"].AsInt;

            newCarProp._Speed=carDynamic_Data[i.ToString()]["Speed"].AsInt;

            newCarProp._GarageCamMargin=carDynamic_Data[i.ToString()]["GarageCamMargin"].AsFloat;

            newCarProp._heightOffset=carDynamic_Data[i.ToString()]["HeightOffset"].AsFloat;

            newCarProp._CarType = EnumHelper.ToEnum((string)carDynamic_Data[i.ToString()]["CarType"], VehicleTypes.CAR);
            
            newCarProp._ColorOption = EnumHelper.ToEnum((string)carDynamic_Data[i.ToString()]["ColorOption"], VehicleColorTypes.ALL_COLOR);


            newCarProp._PalleteColor_1=CarDynamicData.hexToColor((string)carDynamic_Data[i.ToString()]["PalleteColor_1"]);
            newCarProp._PalleteColor_2=CarDynamicData.hexToColor((string)carDynamic_Data[i.ToString()]["PalleteColor_2"]);
            newCarProp._PalleteColor_3=CarDynamicData.hexToColor((string)carDynamic_Data[i.ToString()]["PalleteColor_3"]);
            newCarProp._PalleteColor_4=CarDynamicData.hexToColor((string)carDynamic_Data[i.ToString()]["PalleteColor_4"]);
            newCarProp._SelectedColor=carDynamic_Data[i.ToString()]["SelectedColor"].AsInt;
            newCarProp._IsCarUnlocked = carDynamic_Data[i.ToString()]["IsCarUnlocked"].AsBool;
            

            newCarProp._UnlockByCoin = carDynamic_Data[i.ToString()]["UnlockByCoin"].AsBool;
            newCarProp._UnlockByIAP=carDynamic_Data[i.ToString()]["UnlockByIAP"].AsBool;
            newCarProp._UnlockByXP = carDynamic_Data[i.ToString()]["UnlockByXP"].AsBool;
            newCarProp._IAP_id =(string)carDynamic_Data[i.ToString()]["IAP_id"];
            newCarProp._IAPValue=(string)carDynamic_Data[i.ToString()]["IAPValue"];
            newCarProp._CoinValue=carDynamic_Data[i.ToString()]["CoinValue"].AsInt;
            newCarProp._XPValue=carDynamic_Data[i.ToString()]["XPValue"].AsInt;
            
            newCarProp._IsAssetBundle=carDynamic_Data[i.ToString()]["IsAssetBundle"].AsBool;
            newCarProp._CarCategory = EnumHelper.ToEnum((string)carDynamic_Data[i.ToString()]["CarCategory"], VehicleCategory.Vehicle_Cat_1);
            newCarProp._CarFuel=carDynamic_Data[i.ToString()]["CarFuel"].AsInt;
            newCarProp._CarBonus=carDynamic_Data[i.ToString()]["CarBonus"].AsInt;
            newCarProp._ChapterAssigned=carDynamic_Data[i.ToString()]["ChapterAssigned"].AsInt;
            cardata.Add(newCarProp);
        }
        // Sorting changes the list order from the JSON key order, so a later UpdateValues numbers
        // the entries by this sorted order.
        cardata = cardata.OrderBy(x => x._CarCategory).ThenBy(x => x._CarNumbInGarage).ToList();
    }
    /// <summary>
    /// Returns the car's 1-based position within its category, ranked by garage number. For
    /// example, if a category holds garage numbers 3, 5 and 9, the car with 5 returns 2. An unknown
    /// name searches Vehicle_Cat_1, gets index -1 from FindIndex and so returns 0.
    /// </summary>
    public int GetVehicleIndexinCategory(string carName)
    {
        VehicleCategory carCat = VehicleCategory.Vehicle_Cat_1;
        if (cardata.Exists(x => x._CarName == carName))
        {
            carCat = cardata.Find(x => x._CarName == carName)._CarCategory;
        }
        int indexinCat = 0;
        indexinCat = cardata.Where(x => x._CarCategory == carCat).OrderBy(x => x._CarNumbInGarage).ToList().FindIndex(x => x._CarName == carName);
        return indexinCat+1;
    }
    public void UpdateValues(){
        string content = txtCD.text;
        carDynamic_Data = JSON.Parse(content);
        // Drops keys above the list length, counting down. For example, with 12 JSON entries and
        // 10 cars, keys "12" and "11" are removed.
        if(carDynamic_Data.Count>cardata.Count){
            for(int i=carDynamic_Data.Count;i>cardata.Count;i--){
                carDynamic_Data.Remove(i.ToString());
            }
        }
        // Only logs duplicates; the rewrite below runs whatever it finds.
        CheckDuplicates();
        for(int i=1; i<=cardata.Count;i++){

            _DynamicCarProperties carProp=cardata[i-1];
            // The asset name is always rebuilt from the car name plus "_v1_0", which overwrites
            // any value loaded from JSON.
            carProp._CarAssetName=cardata[i-1]._CarName+"_v1_0";
            // Writing the element back keeps the change if the element type is a value type.
            cardata[i-1]=carProp;
            carDynamic_Data[i.ToString()]["CarName"]=cardata[i-1]._CarName;
            carDynamic_Data[i.ToString()]["CarAssetName"]=cardata[i-1]._CarAssetName;
            carDynamic_Data[i.ToString()]["CarNumbInGarage"].AsInt=cardata[i-1]._CarNumbInGarage;
            carDynamic_Data[i.ToString()]["Health"].AsInt=cardata[i-1]._Health;
            carDynamic_Data[i.ToString()]["Speed"].AsInt=cardata[i-1]._Speed;
            // Floats are stored as two-decimal strings; for example, 1.236 becomes "1.24".
            carDynamic_Data[i.ToString()]["GarageCamMargin"]=cardata[i-1]._GarageCamMargin.ToString("F2");
            carDynamic_Data[i.ToString()]["HeightOffset"]=cardata[i-1]._heightOffset.ToString("F2");
            carDynamic_Data[i.ToString()]["CarType"]=cardata[i-1]._CarType.ToString();
            carDynamic_Data[i.ToString()]["ColorOption"]=cardata[i-1]._ColorOption.ToString();
            // Colours are stored as RRGGBBAA hex text with no leading '#'.
            carDynamic_Data[i.ToString()]["PalleteColor_1"]=ColorUtility.ToHtmlStringRGBA(cardata[i-1]._PalleteColor_1);
            carDynamic_Data[i.ToString()]["PalleteColor_2"]=ColorUtility.ToHtmlStringRGBA(cardata[i-1]._PalleteColor_2);
            carDynamic_Data[i.ToString()]["PalleteColor_3"]=ColorUtility.ToHtmlStringRGBA(cardata[i-1]._PalleteColor_3);
            carDynamic_Data[i.ToString()]["PalleteColor_4"]=ColorUtility.ToHtmlStringRGBA(cardata[i-1]._PalleteColor_4);
            carDynamic_Data[i.ToString()]["SelectedColor"].AsInt=cardata[i-1]._SelectedColor;
            // Booleans are stored as the strings "True" or "False".
            carDynamic_Data[i.ToString()]["IsCarUnlocked"]=cardata[i-1]._IsCarUnlocked.ToString();
            carDynamic_Data[i.ToString()]["UnlockByCoin"] = cardata[i - 1]._UnlockByCoin.ToString();
            carDynamic_Data[i.ToString()]["UnlockByIAP"] = cardata[i - 1]._UnlockByIAP.ToString();
            carDynamic_Data[i.ToString()]["UnlockByXP"] = cardata[i - 1]._UnlockByXP.ToString();
            carDynamic_Data[i.ToString()]["IAP_id"] = cardata[i - 1]._IAP_id;
            carDynamic_Data[i.ToString()]["IAPValue"] = cardata[i-1]._IAPValue;
            carDynamic_Data[i.ToString()]["CoinValue"].AsInt = cardata[i-1]._CoinValue;
            carDynamic_Data[i.ToString()]["XPValue"].AsInt = cardata[i-1]._XPValue;
            carDynamic_Data[i.ToString()]["IsAssetBundle"]=cardata[i-1]._IsAssetBundle.ToString();
            carDynamic_Data[i.ToString()]["CarCategory"]=cardata[i-1]._CarCategory.ToString();
            carDynamic_Data[i.ToString()]["CarFuel"].AsInt=cardata[i-1]._CarFuel;
            carDynamic_Data[i.ToString()]["CarBonus"].AsInt=cardata[i-1]._CarBonus;
            carDynamic_Data[i.ToString()]["ChapterAssigned"].AsInt=cardata[i-1]._ChapterAssigned;
        }
    }
    /// <summary>
    /// Compares every pair in both directions, so each duplicate name is logged from both
    /// positions. The method stops entirely at the first duplicated empty name, and pairs after it
    /// are not checked.
    /// </summary>
    void CheckDuplicates(){
        for(int i = 0; i < cardata.Count; i++)
        {
            for(int j = 0; j < cardata.Count; j++)
            {
                if(cardata[i]._CarName==cardata[j]._CarName&&i!=j)
                {
                    if(cardata[i]._CarName==string.Empty){
                        
                        return;
                    }
                    
                    Debug.Log("Duplicate Value at "+i+" of " +cardata[i]._CarName);
                }
            }
        }
    }
    /// <summary>
    /// For each car found by name in CopyCarData, copies category, garage number, colour settings
    /// and health. The first match wins, and other fields stay as they are.
    /// </summary>
    public void CopyValues(){
        for (int i = 0; i < cardata.Count; i++)
        {
            if(CopyCarData.cardata.Exists(x => x._CarName==cardata[i]._CarName)){
                _DynamicCarProperties copyCarDetail=CopyCarData.cardata.Find(x => x._CarName==cardata[i]._CarName);
                _DynamicCarProperties carDetail=cardata[i];
                carDetail._CarCategory=copyCarDetail._CarCategory;
                carDetail._CarNumbInGarage=copyCarDetail._CarNumbInGarage;
                carDetail._ColorOption=copyCarDetail._ColorOption;
                carDetail._PalleteColor_1=copyCarDetail._PalleteColor_1;
                carDetail._PalleteColor_2=copyCarDetail._PalleteColor_2;
                carDetail._PalleteColor_3=copyCarDetail._PalleteColor_3;
                carDetail._PalleteColor_4=copyCarDetail._PalleteColor_4;
                carDetail._Health=copyCarDetail._Health;

                carDetail._SelectedColor=copyCarDetail._SelectedColor;                

                cardata[i]=carDetail;
            }
        }
    }

    /// <summary>
    /// Unity calls this whenever the asset is loaded or edited in the editor, so the preview flag
    /// never stays set across edits.
    /// </summary>
    private void OnValidate(){
        isGaragePreview=false;
    }
}
