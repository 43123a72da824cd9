/*
 * Holds maxDebris stalactite pieces and drops them one at a time. Start spawns them frozen as
 * kinematic bodies near this position. Once SetActive is called, Update releases the next piece
 * every 0.4 to 0.8 seconds by turning physics on, until all are dropped or StopDebris is called.
 */
using UnityEngine;

public class StalagtitScript : MonoBehaviour {
	
	GameObject[] debris;
	int debrisDroped;
	[SerializeField]
	private int maxDebris = 4;
	bool instanceIsActive;
	float timer;
	bool activated;
	
	
	// Use this for initialization
	void Start () {
	
		debris = new GameObject[maxDebris];
		for(int i = 0; i < maxDebris; i++){
			debris[i] = Instantiate(Resources.Load("Prefabs/FX/FX_Objects/FX_Stalagtit")) as GameObject;
			
			debris[i].transform.position = transform.position + Vector3.right * Random.Range(-2.0f, 2.0f);
			debris[i].transform.rotation = Quaternion.AngleAxis(Random.Range(0,359), new Vector3(0f,0f,1f));
			debris[i].GetComponent<Rigidbody2D>().isKinematic = true;
		}
		
	}
	
	// Update is called once per frame
	void Update () {
		if(instanceIsActive){
			timer -= Time.deltaTime;
			if(timer <= 0){
				DropDebris();
				timer = Random.Range(0.4f,0.8f);
			}
		}
	}
	
	void DropDebris(){
		if(debrisDroped < maxDebris){
			// A destroyed piece is skipped but still counted, so the drop order stays fixed.
			if(debris[debrisDroped]){
				debris[debrisDroped].GetComponent<Rigidbody2D>().isKinematic = false;
			}
			debrisDroped++;
		} else {
			instanceIsActive = false;
		}
	}
	
	public void SetActive(){
		if(!activated){
			activated = false;
			instanceIsActive = true;
		}
	}
	
	public void StopDebris(){
		instanceIsActive = false;
	}
	
	
	
}
