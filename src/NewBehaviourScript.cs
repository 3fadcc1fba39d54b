/*
 * On start, adds a click listener to the assigned Button that stores the current game time in a
 * captured local.
 */
using UnityEngine;
using UnityEngine.UI;

public class NewBehaviourScript : MonoBehaviour
{
    public Button Button;

	void Start ()
	{

	    float Timee = 0;


        Button.onClick.AddListener(() =>
        {
            Timee = Time.time;

            });

        
    }

    // Update is called once per frame
    void Update ()
	{
	
	}
}
