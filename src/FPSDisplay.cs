using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Updates a Text Field indication the current FPS
/// </summary>
public class FPSDisplay : MonoBehaviour {

    public Text Text;
    float time;
    float counter;

	void Start () {
	}
	
	// Update is called once per frame
	void Update () {

        time += Time.deltaTime;
        counter++;
        
            // Averages over 15 frames, e.g. 15 frames in 0.25 s shows 60.
            if (counter == 15)
            {
                Text.text =  (counter / (time)).ToString();
                counter = 0;
                time = 0;
            }
          
    }
}
