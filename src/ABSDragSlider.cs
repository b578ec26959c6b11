/*
 * Binds a UI slider to the shared drag factor on CarDynamicData, optionally through an inverted
 * 0..1 mapping, and switches the global ABS flag from that value. Start seeds the slider from the
 * stored factor before subscribing, so the seeding does not write back through UpdateDrag.
 */
using UnityEngine;
using UnityEngine.UI;

public class ABSDragSlider : MonoBehaviour 
{
	public Text DragValue;
	private Slider TurnDragSlider;
	public bool Inverse = false;
	
	
	void Awake()
	{
		TurnDragSlider = GetComponent<Slider>();
		TurnDragSlider.maxValue = 1.0f;
	}
	
	void Start () 
	{	
		if (CarDynamicData.carDynamicData) 
		{
			if (DragValue) 
			{
				DragValue.text = CarDynamicData.carDynamicData.dragfactor.ToString("F2");
			}

			TurnDragSlider.value = Inverse ? 1.0f - CarDynamicData.carDynamicData.dragfactor : CarDynamicData.carDynamicData.dragfactor;
		}
		
		TurnDragSlider.onValueChanged.AddListener ( ( a )=>{ UpdateDrag();} );
	}
		
	void UpdateDrag()
	{
        if (!Inverse)
			CarDynamicData.carDynamicData.dragfactor = TurnDragSlider.value;
		else 
			CarDynamicData.carDynamicData.dragfactor = 1.0f - TurnDragSlider.value;

		// A factor above 0.98 turns ABS off and anything else turns it on; with Inverse, a slider
		// value of 0.01 gives a factor of 0.99, so ABS goes off.
		if (CarDynamicData.carDynamicData.dragfactor > 0.98F) 
		{
			if (GameManager.gameManager) 
			{
				RALVENIXGameConstants.ABSOn = false;	
			}
		} 
		else 
		{
			if (GameManager.gameManager) 
			{
				RALVENIXGameConstants.ABSOn = true;	
			}	
		}

		if (DragValue) 
		{
			// Shows the slider value, where Start shows the factor; the two differ when Inverse is
			// set.
			DragValue.text = TurnDragSlider.value.ToString("F2");
		}
	}
}
