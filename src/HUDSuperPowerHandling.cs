/*
 * Lays out maxBars superpower markers on an arc, and shows each marker's first child only while
 * its index is below activeBarCount. Start builds the markers, places them and then sets the count
 * to the maximum. Each click on this object while it is active spends one, and Update refreshes
 * the children every frame.
 */
using UnityEngine;

public class HUDSuperPowerHandling : MonoBehaviour
{	
	[SerializeField] private GameObject superPowerActiveCircle;
	[SerializeField] private UIComboManagerNGUI comboManager;
	
	[SerializeField] private int maxBars = 1;
	[SerializeField] private float startDegree = 0.0f;
	[SerializeField] private float endDegree = 90.0f;
	[Range(1,180)]
	[SerializeField] private float minDegree = 20.0f;
	[SerializeField] private float radius = 70.0f;
	[SerializeField] private int offset = 1;
	
	private float degree;
	private float distance;
	private int activeBarCount = 0;
	
	private GameObject[] activeBars;
	
	public int MaxBars
	{
		// Only takes effect before Start, because the marker array is built from maxBars there.
		set {maxBars = value;}
	}
	
	public bool SuperPowerAvailable
	{
		get {return (activeBarCount > 0) ? true : false;}
	}
	
	public void DecrementActiveBarCount()
	{
		if(activeBarCount > 0)
		{
			activeBarCount--;
		}
	}
	
	void Start()
	{
		// Recomputed in InitBarPositions, which guards the single-bar case.
		degree = (endDegree - startDegree) / (float)(maxBars-1);
	    
		activeBars = new GameObject[maxBars];
		
		InstantiateBars();
		InitBarPositions();
		ResetActiveBarCount();		
	}
	
	private void InstantiateBars()
	{
		for(int i=0; i < maxBars; i++)
		{
			activeBars[i] = (GameObject)Instantiate(superPowerActiveCircle);
			activeBars[i].transform.parent = transform;
			activeBars[i].transform.localScale = Vector3.one;
		}
	}
	
	private void InitBarPositions()
	{		
		degree = (maxBars > 1) ? (endDegree - startDegree) / (float)(maxBars-1) : 0.0f;
		if(degree < 0.0f)
			degree = Mathf.Max(-minDegree, degree);
		else
			degree = Mathf.Max(minDegree, degree);
		
		float minPartSize = Mathf.Min(activeBars[0].GetComponent<UISprite>().width, activeBars[0].GetComponent<UISprite>().height);
			
		calculateDistance();
		for(int i = 0; i < maxBars; i++)
		{
			float xPos = radius * Mathf.Cos((startDegree + degree * i) * Mathf.Deg2Rad);
			float yPos = radius * Mathf.Sin((startDegree + degree * i) * Mathf.Deg2Rad);
			
			// Markers shrink when neighbours are closer than a sprite side plus offset. Example:
			// radius 70 and 20 degrees give a chord of about 24.3; with a 30-unit sprite and an
			// offset of 1 the scale is 24.3/31, about 0.78.
			if(distance != -1 && distance < minPartSize+offset)
			{
				float scale = distance/(minPartSize+offset);
				Vector3 adjustScale = activeBars[i].transform.localScale;
				adjustScale.x = scale;
				adjustScale.y = scale;
				activeBars[i].transform.localScale = adjustScale;
			}
			
			activeBars[i].transform.localPosition = new Vector3(xPos, yPos, 0.0f);
			
			if(activeBarCount < i+1) {
				activeBars[i].transform.GetChild(0).gameObject.SetActive(false);
			} else {
			
				activeBars[i].transform.GetChild(0).gameObject.SetActive(true);
			}
		}
	}
	
	void Update()
	{
		for(int i = 0; i < maxBars; i++)
		{
			if(activeBarCount < i+1) {
				activeBars[i].transform.GetChild(0).gameObject.SetActive(false);
			} else {
				activeBars[i].transform.GetChild(0).gameObject.SetActive(true);
			}			
		}
	}
	
	private void calculateDistance()
	{
		if(maxBars > 1)
		{
			float firstPosX = radius * Mathf.Cos((startDegree) * Mathf.Deg2Rad);
			float firstPosY = radius * Mathf.Sin((startDegree) * Mathf.Deg2Rad);
			
			float secondPosX = radius * Mathf.Cos((startDegree + degree) * Mathf.Deg2Rad);
			float secondPosY = radius * Mathf.Sin((startDegree + degree) * Mathf.Deg2Rad);
		
			distance = Vector2.Distance(new Vector2(firstPosX, firstPosY), new Vector2(secondPosX, secondPosY));
		} else {
			// -1 marks a single bar, which has no neighbour and is never rescaled.
			distance = -1.0f;
		}
	}
	
	public void ResetActiveBarCount()
	{
		activeBarCount = maxBars;
	}
	
	public void OnClick()
	{
		// will only be executed if NGUI handles the click event and recognizes this gameobject as clicked. 
		// (not the list handles it, list is the parent )
		if(gameObject.activeSelf)
		{
			DecrementActiveBarCount();
		}
	}
}
